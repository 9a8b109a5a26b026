/*
 * Feeds a fixed list of lines into the sibling ChatBox one at a time, with a short random pause
 * before each line, and can repeat the whole list. It reports each finished pass and the end of
 * the run to another object by message name. A run starts from OnEnable when runOnEnable is set,
 * or from StartScroll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(ChatBox))]
public class AutoScrollChatBox : MonoBehaviour
{
    [SerializeField]
    private GameObject messageReceiver;

    [SerializeField]
    private bool runOnEnable;

    [SerializeField]
    private bool clearOnComplete;

    [SerializeField]
    private int minTimeBetweenLines = 1;

    [SerializeField]
    private int maxTimeBetweenLines = 10;

    [SerializeField]
    private List<string> lines = new List<string>();

    [SerializeField]
    private int repeatCount = 1;

    void OnEnable()
    {
        if (runOnEnable)
        {
            StartScroll();
        }
    }

    /// <summary>
    /// Each call starts its own coroutine, so calling it again before a run finishes interleaves
    /// two runs in the same chat box.
    /// </summary>
    public void StartScroll()
    {
        StartCoroutine(DoScroll());
    }

    private IEnumerator DoScroll()
    {
        List<string> repeatedLines = new List<string>();

        for (int repeated = 0; repeated < repeatCount; repeated++)
        {
            repeatedLines.AddRange(lines);
        }

        for (int i = 0; i < repeatedLines.Count; i++)
        {
            if (!PIDebug.SkipCommandPressed())
            {
                // Random.Range with ints excludes the maximum, so the defaults 1 and 10 give a
                // wait of 1 to 9 hundredths of a second.
                yield return new WaitForSeconds(Random.Range(minTimeBetweenLines, maxTimeBetweenLines) * 0.01f);
            }
            GetComponent<ChatBox>().AddMessage(repeatedLines[i], false);

            // Fires after each complete pass. With 3 lines, i = 5 ends pass 1. An empty list
            // leaves repeatedLines empty, so this modulo is never reached.
            if ((i + 1) % lines.Count == 0 && messageReceiver != null)
            {
                messageReceiver.SendMessage("OnAutoScrollIteration", i / lines.Count, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (clearOnComplete)
        {
            GetComponent<ChatBox>().Clear();
        }

        if (messageReceiver != null)
        {
            messageReceiver.SendMessage("OnAutoScrollComplete", SendMessageOptions.DontRequireReceiver);
        }   
    }
}
