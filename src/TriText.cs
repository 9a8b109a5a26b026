using UnityEngine;

/// <summary>
/// A text drawn by several TextMeshes (its layers); all show the same text.
/// </summary>
public class TriText : MonoBehaviour
{
	public void ChangeText(string text)
	{
		foreach (TextMesh mesh in GetComponentsInChildren<TextMesh>())
		{
			mesh.text = text;
		}
	}
}
