/*
 * Loads the listed sound effects and music asynchronously and shows the progress on a loading bar.
 * At full progress it swaps the loading UI for a continue prompt and starts loading the main menu
 * scene, held back from activation. A left mouse click then hides this scene's objects and lets
 * the menu scene activate.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForewordScene : MonoBehaviour 
{
    public List<string> sfxNames;
    public List<string> bgmNames;
	
    [SerializeField] private LoadBar loadingBar;
	[SerializeField] private TextMesh loadingText;
	[SerializeField] private TextMesh continueText;
	
	[SerializeField] private GameObject sceneObjects;
	
	private AsyncOperation loadingOp;
	private bool loadingComplete;
	
	// Use this for initialization
	void Start ()
	{
	    // The callback is passed by its string name, so renaming OnLoadingProgressed without
	    // changing this string stops the progress updates.
	    StartCoroutine(AudioController.Instance.LoadSoundAsync(gameObject, "OnLoadingProgressed", sfxNames, bgmNames));
	}

	private void OnLoadingProgressed(float amountComplete)
	{
		loadingBar.ShowPercent(amountComplete);
		
		if(amountComplete >= 1.0f)
		{
			loadingBar.gameObject.SetActive(false);
			loadingText.gameObject.SetActive(false);
			continueText.gameObject.SetActive(true);
			
			loadingComplete = true;
			
			loadingOp = Application.LoadLevelAsync("main_menu");
			
			// Holding back activation keeps this scene on screen after the load finishes, until
			// Update sees a click.
			loadingOp.allowSceneActivation = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The loadingComplete check keeps the click from touching loadingOp before it has been
		// assigned.
		if(Input.GetMouseButtonDown(0) && loadingComplete)
		{
			sceneObjects.SetActive(false);
			loadingOp.allowSceneActivation = true;
		}
	}
}
