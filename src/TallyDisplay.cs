/*
 * Shows a count as tally groups of up to five. This object shows one of its five prepared objects,
 * and any remainder beyond five goes to a clone placed one spacing step further along, repeating
 * as needed. For example, 12 gives 5 here, 5 in the next clone and 2 in a third.
 */
using System.Collections.Generic;
using UnityEngine;

public class TallyDisplay : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> tallyObjects;

    [SerializeField]
    private Vector2 tallySpacing;

    public void DisplayTally(int count)
    {
        // Needs at least five tally objects. A count of zero or less leaves them all hidden.
        for (int i = 0; i < 5; i++)
        {
            tallyObjects[i].SetActive(false);
        }

        if (count > 0)
        {
            tallyObjects[Mathf.Min(count - 1, 4)].SetActive(true);
        }

        if (count > 5)
        {
            var tempTallyObj = Instantiate(gameObject);

            tempTallyObj.transform.parent = transform.parent;

            tempTallyObj.transform.localPosition = (Vector3)((Vector2)transform.localPosition + tallySpacing);

            var tallyDisp = tempTallyObj.GetComponent<TallyDisplay>();

            tallyDisp.DisplayTally(count - 5);
        }
    }
}
