/*
 * Plays a heartbeat loop; Return switches back from the flashback and, when a console exists,
 * queues its questions.
 */
using UnityEngine;
using DesignTools;

public class FlashbackScene : MonoBehaviour 
{
	void Start ()
	{
		AudioController.Instance.CrossFadeLoop("heartbeat", 1, .5f, 1);
	}
	
	void Return()
	{
		ScreenSwitcher.instance.ReturnFromFlashback();
        if (ConsoleScreen.instance) ConsoleScreen.instance.OnFlashbackReturn();
	}
}
