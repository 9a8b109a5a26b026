/*
 * Checks that the buttons are pressed in the order of buttonsInOrder. A correct press plays a
 * sound and moves progress on by one, and the last correct press reports ticket 4 to the ticket
 * manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonOrderPuzzle : MonoBehaviour
{
    private int currentProgressIndex = 0;
    public List<GenericButton> buttonsInOrder = new List<GenericButton>();

    void OnButtonPress(GameObject button)
    {
        GenericButton buttonScript = button.GetComponent<GenericButton>();
        // IndexOf returns -1 for a button not in the list, so it counts as wrong. Any wrong press
        // restarts the sequence at the first button and flashes the screen.
        if (currentProgressIndex == buttonsInOrder.IndexOf(buttonScript))
        {
            AudioController.Instance.PlaySound("var_up");
            currentProgressIndex += 1;
            if (currentProgressIndex >= buttonsInOrder.Count)
            {
                OnSuccess();
            }
        }
        else
        {
            currentProgressIndex = 0;
            ScreenEffects.instance.Flash();
        }
    }

    void OnSuccess()
    {
        TicketManager.instance.CheckFindTicket(4);
    }
}
