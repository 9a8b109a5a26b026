/*
 * On start, fades the music and plays the ending dialogue chosen by ticket completion or
 * playthrough count; when the sequence completes it either loads the final boss or quits.
 */
using UnityEngine;
using DesignTools;

public class EndDialogueScene : MonoBehaviour 
{
	void Start()
	{
		AudioController.Instance.FadeOutLoop();
		
		//final ending
		if (TicketManager.instance.AllTicketsFound())
		{
			DoDialogue("AllTicketsFound");
            return;
		}
		
		int playthroughs = SaveManager.GetNumPlaythroughs();

        // A count of 0 is treated as the first playthrough.
        if (playthroughs <= 1)
            DoDialogue("FirstPlaythrough");
        else if (playthroughs == 2)
            DoDialogue("SecondPlaythrough");
        else if (playthroughs == 3)
            DoDialogue("ThirdPlaythrough");
        else if (playthroughs > 3)
            DoDialogue("NthPlaythrough");
	}
	
	/// <summary>
	/// The sequence ID is ignored; the ticket check is repeated to choose the next step.
	/// </summary>
	void OnSequenceComplete(string ID)
	{
		//final ending
		if (TicketManager.instance.AllTicketsFound())
		{
            ScreenSwitcher.loadedStartScreen = "Phase1";
			Application.LoadLevel("game_FINALBOSS");
            return;
		}
		
		Application.Quit();
	}
	
	private void DoDialogue(string ID)
	{
		StartCoroutine(GetComponent<DialogueSequencer>().DoSequence(ID));
	}
}
