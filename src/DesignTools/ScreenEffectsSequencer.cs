/*
 * Plays named lists of screen effects as Unity coroutines. For each entry in order, it may send a
 * message to the sequence's receiver, then fires the matching call on the shared ScreenEffects
 * instance and pauses. Other code reaches it through the static instance and starts a sequence by
 * ID or index. Debug number keys can start sequences too, and several can run at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DesignTools
{
	public enum ScreenEffectType
	{
		QuickFlash, TimeStop, StaticFlash, CamShake, ScreenFlip, ScreenShake, Glitch, ScreenMelt, Wait,
		/// <summary>
		/// Count member equal to the number of members before it. The switch has no case for it, so
		/// such an entry only sends its message and waits.
		/// </summary>
		NUM_SCREEN_EFFECTS
	}

public class ScreenEffectsSequencer : MonoBehaviour 
{
	public static ScreenEffectsSequencer instance;

	public List<ScreenEffectSequence> sequences = new List<ScreenEffectSequence>();

	public bool debugKeysEnabled = false;
	/// <summary>
	/// Alpha1 through Alpha9 are consecutive KeyCode values, so adding i gives the key for digit
	/// i+1.
	/// </summary>
	private const int ALPHA_KEYS_START_INDEX = (int)KeyCode.Alpha1;

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		if (!debugKeysEnabled) return;

		// Key 1 starts the first sequence, key 2 the second, up to key 9.
		for (int i = 0; i < sequences.Count && i < 9; i++)
		{
			if (Input.GetKeyDown((KeyCode)(ALPHA_KEYS_START_INDEX + i)))
			{
				// Each press starts a separate coroutine, so pressing a key twice runs two
				// overlapping copies.
				StartCoroutine(DoSequence(i));
			}
		}
	}

	public IEnumerator DoSequence(int index)
	{
		// Turns the index into its ID and runs by ID, so when IDs repeat the last sequence with
		// that ID plays, which may not be the one at this index.
		yield return StartCoroutine(DoSequence(sequences[index].sequenceID));
	}

    public IEnumerator DoSequence(string ID)
    {
        ScreenEffectSequence sequence = null;
        foreach (ScreenEffectSequence seq in sequences)
        {
            if (seq.sequenceID == ID)
            {
                sequence = seq;
            }
        }

        // An unknown ID ends the coroutine at once with no effects.
        if (sequence != null)
        {
            foreach (ScreenEffectEntry entry in sequence.sequence)
            {
                if (!string.IsNullOrEmpty(entry.messageID))
                {
                    sequence.messageReceiver.SendMessage(entry.messageID);
                }

                switch (entry.type)
                {
                    case ScreenEffectType.QuickFlash:
                        ScreenEffects.instance.QuickFlash();
                        break;
                    case ScreenEffectType.TimeStop:
                        ScreenEffects.instance.TimeStop();
                        break;
                    case ScreenEffectType.StaticFlash:
                        ScreenEffects.instance.Flash();
                        break;
                    case ScreenEffectType.CamShake:
                        ScreenEffects.instance.ScreenShake(entry.length);
                        break;
                    case ScreenEffectType.ScreenFlip:
                        ScreenEffects.instance.ScreenFlip(entry.length);
                        break;
                    case ScreenEffectType.ScreenShake:
                        // startEffect wins if both flags are set; with neither, the shake lasts
                        // entry.length.
                        if (entry.startEffect)
                        {
                            ScreenEffects.instance.StartScreenShake();
                        }
                        else if (entry.stopEffect)
                        {
                            ScreenEffects.instance.EndScreenShake();
                        }
                        else
                        {
                            ScreenEffects.instance.ScreenShake(entry.length);
                        }
                        break;
                    case ScreenEffectType.Glitch:
                        ScreenEffects.instance.Glitch(entry.length, true);
                        break;
                    case ScreenEffectType.ScreenMelt:
                        // Always passes 1, whatever the entry's length.
                        ScreenEffects.instance.ScreenMelt(1f);
                        break;
                    case ScreenEffectType.Wait:
                        yield return new WaitForSeconds(entry.length);
                        break;
                }


                // Runs after every entry, so a Wait entry pauses for its length plus
                // waitTimeAfter.
                yield return new WaitForSeconds(entry.waitTimeAfter);
            }
        }
    }
}
}
