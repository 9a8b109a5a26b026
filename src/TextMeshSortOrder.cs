/*
 * Stores a sorting order number on an object that must carry a TextMesh.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TextMeshSortOrder : MonoBehaviour 
{
	public int sortingOrder;
}
