/*
 * Preloads the next scene on start but holds activation until OnAnimComplete, also recording a
 * finished playthrough.
 */
using UnityEngine;

public class FinalArcadeScene : MonoBehaviour 
{
	private AsyncOperation loadingOp;
	
	void Start()
	{
		loadingOp = Application.LoadLevelAsync("game_PART13");
		loadingOp.allowSceneActivation = false;
		
		MainMenuCredits.enteringFromFinale = true;
		SaveManager.AddPlaythrough();
	}

	void OnAnimComplete()
	{
		loadingOp.allowSceneActivation = true;
	}
}
