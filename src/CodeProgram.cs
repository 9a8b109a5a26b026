using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A code puzzle: each direct child holding CodeLines is a thread, its lines in child order.
/// </summary>
public class CodeProgram : MonoBehaviour
{
	public GameObject pointer;
	[HideInInspector] public List<List<CodeLine>> threads = new List<List<CodeLine>>();
	[HideInInspector] public List<CodePointer> pointers = new List<CodePointer>();

	void Awake()
	{
		foreach (Transform child in transform)
		{
			CodeLine[] lines = child.GetComponentsInChildren<CodeLine>(true);
			if (lines.Length > 0)
			{
				threads.Add(new List<CodeLine>(lines));
			}
			foreach (CodeLine line in lines)
			{
				line.program = this;
			}
		}
		foreach (CodeBlock block in GetComponentsInChildren<CodeBlock>(true))
		{
			block.program = this;
		}
		pointers.Add(new CodePointer(pointer.transform, false, pointer.GetComponent<LerpPosition>() != null));
	}

	/// <summary>
	/// The nearest BlockSlot line of any thread (only those holding no block when emptyOnly), or
	/// null.
	/// </summary>
	public CodeLine GetClosestBlockSlotLine(Vector2 position, bool emptyOnly)
	{
		CodeLine closest = null;
		float closestDist = float.MaxValue;
		foreach (List<CodeLine> thread in threads)
		{
			foreach (CodeLine line in thread)
			{
				float dist = Vector2.Distance(line.transform.position, position);
				if (line.type == CodeLine.LineType.BlockSlot && (!emptyOnly || line.currentBlock == null) && dist < closestDist)
				{
					closest = line;
					closestDist = dist;
				}
			}
		}
		return closest;
	}
}
