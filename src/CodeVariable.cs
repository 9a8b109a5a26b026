using UnityEngine;

/// <summary>
/// A program variable; its object's name is the name the code lines show.
/// </summary>
public class CodeVariable : MonoBehaviour
{
	public int value;
}
