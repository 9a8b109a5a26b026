/*
 * Draws a small red sphere at this transform and lines to each direct child, also while editing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VisualizeJoint : MonoBehaviour {

	void Start()
	{

	}
	
	void Update()
	{
		if (PauseMenu.paused) return;
	}

	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		
		Gizmos.DrawSphere (transform.position, 0.01f);
		
		foreach (Transform child in transform)
		{
			Gizmos.DrawLine(transform.position, child.position);
		}
	}
}
