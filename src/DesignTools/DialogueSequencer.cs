/*
 * Plays dialogue sequences by ID as coroutines. For each entry it sends the message to the
 * sequence's receiver, has the speaker type the line and waits until typing ends, then waits the
 * entry's pause. A run that finishes unstopped sends OnSequenceComplete to this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DesignTools
{
public class DialogueSequencer : MonoBehaviour
{
	public List<DialogueSequence> sequences = new List<DialogueSequence>();

	private DialogueSequence currentSequence;
	// Each run is numbered; StopCurrentSequence ends every run started before it.
	private int lastRun;
	private int stoppedRun;

	/// <summary>
	/// The index only supplies an ID, so when IDs repeat, the last sequence with that ID plays.
	/// </summary>
	public IEnumerator DoSequence(int index)
	{
		yield return StartCoroutine(DoSequence(sequences[index].sequenceID));
	}

	public IEnumerator DoSequence(string ID)
	{
		DialogueSequence sequence = sequences.FindLast(seq => seq.sequenceID == ID);
		if (sequence == null)
		{
			yield break;
		}
		currentSequence = sequence;
		// Stop sets stoppedRun to the newest run number. For example, runs 1 and 2 both end at
		// their next entry, while a run 3 started afterwards plays on.
		int run = ++lastRun;

		foreach (DialogueEntry entry in sequence.sequence)
		{
			if (run <= stoppedRun)
			{
				yield break;
			}
			if (!string.IsNullOrEmpty(entry.messageID))
			{
				sequence.messageReceiver.SendMessage(entry.messageID);
			}
			if (entry.speaker)
			{
				entry.speaker.TypeMessage(entry.line, entry.sfxName);
				while (entry.speaker.typing)
				{
					yield return null;
				}
			}
			yield return new WaitForSeconds(entry.waitTimeAfter);
		}

		// A run stopped during its last wait reaches this point but sends no completion.
		if (run > stoppedRun)
		{
			SendMessage("OnSequenceComplete", ID, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Clears the running sequence's speakers at once; the run itself ends at its next step.
	/// </summary>
	public void StopCurrentSequence()
	{
		stoppedRun = lastRun;
		if (currentSequence != null)
		{
			foreach (DialogueEntry entry in currentSequence.sequence)
			{
				if (entry.speaker) entry.speaker.Clear();
			}
		}
	}
}
}
