/*
 * Runs the title menu. It picks the normal or the game-beaten button set from the playthrough
 * count, labels the start button, and once the logo ends shows the menu, then the close button,
 * and then the act-select button if that is earned or keyed in. OnButtonPress receives the pressed
 * object and dispatches by object name to credits, options, quit, act select, or a scene choice
 * followed by the exit sequence. Update lets Space, Return or Escape skip the logo and hides the
 * three main buttons while the pause menu is up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
	public GameObject menu;
	public GameObject gameBeatMenu;
	public Animator endAnim;

	[SerializeField] private GameObject gamesLogo;
	[SerializeField] private Animation fadeScreen;

	[SerializeField, Header ("StartButton")]
	private Sprite continueGame;
	[SerializeField]
	private Sprite newGame;

	[SerializeField, Header ("Buttons")]
	private GameObject startGameButton;
	[SerializeField]
	private TextMesh startGameText;
	[SerializeField]
	private GameObject optionsButton;
	[SerializeField]
	private GameObject creditsButton;
	[SerializeField]
	private GameObject closeButton;
	[SerializeField]
	private GameObject actSelectButton;

	[SerializeField, Header ("GameBeatButtons")]
	private GameObject gameBeatStartButton;
	[SerializeField]
	private TextMesh gameBeatStartGameText;
	[SerializeField]
	private GameObject gameBeatOptionsButton;
	[SerializeField]
	private GameObject gameBeatCreditsButton;

	// Debug
	[SerializeField, Header ("Debug")]
	private bool skipIntro		= false;
	[SerializeField]
	private string startScene	= null;
	[SerializeField]
	private string forceLoadScene = null;
	[SerializeField]
	private string forceLoadScreen = null;

	/// <summary>
	/// Becomes true once the logo is skipped or finishes, so the skip check in Update runs LogoDone
	/// at most once.
	/// </summary>
	private bool logoSkipped = false;

	// If the player pref with this key is nonzero, switching scenes loads the secret level instead
	public const string SECRET_PLAYERPREF = "DO NOT SET TO 1!!!";

	private void Awake()
	{
		// The default start scene is overridden only when startScene is filled in the inspector.
		if(!string.IsNullOrEmpty(startScene))
		{
			SaveManager.defaultStartScene = startScene; 
		}
		
		UnityEngine.Cursor.visible = true;
	}


	// Use this for initialization
	void Start ()
	{
		// Start on a "game-beaten" menu instead after the game is completed
		if(SaveManager.GetNumPlaythroughs() > 0)
		{
			// Reassigning these fields makes every later use, including Update's toggling and the
			// credits sequence, act on the game-beaten set. closeButton and actSelectButton stay
			// shared between both sets.
			menu = gameBeatMenu;
			startGameButton = gameBeatStartButton;
			startGameText = gameBeatStartGameText;
			optionsButton = gameBeatOptionsButton;
			creditsButton = gameBeatCreditsButton;

		}

		// Localize "NEW GAME" or "CONTINUE" text depending on whether there is any progress.
		if(!SaveManager.SaveDataExists())
		{
			// The English label is set first so that UpdateLocalization translates from that
			// source text.
			startGameText.text = "NEW GAME";
			startGameText.GetComponent<LocalizeText>().UpdateLocalization();
		}
		else
		{
			startGameText.text = "CONTINUE";
			startGameText.GetComponent<LocalizeText>().UpdateLocalization();
		}

		AudioController.Instance.CrossFadeLoop("cheer", 1.0f, 0.5f, 1.0f);
	}

	/// <summary>
	/// Shows the menu, then starts the one-second wait before the close and act-select buttons
	/// appear.
	/// </summary>
	private void LogoDone()
	{
		logoSkipped = true;
		menu.SetActive(true);

		StartCoroutine(WaitThenEnableCloseButton());
	}

	// Give user one second to realize that close button isn't foreboding
	private IEnumerator WaitThenEnableCloseButton()
	{
		yield return new WaitForSeconds(1.0f);
		closeButton.SetActive(true);

		if(ShowActSelectButton())
		{
			AudioController.Instance.PlaySound("glitch");
			actSelectButton.SetActive(true);
			
		}
	}

	// Only show act select if player has beaten the game or opens it using the hidden code
	private bool ShowActSelectButton()
	{
		// The keys are checked only at that one moment, one second after the logo ends, so
		// LeftShift, A and S must all be held down then.
		return SaveManager.GetNumPlaythroughs() > 0 || 
                (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.S));
	}

	private void OnPromptAppear()
	{
	}

	// For debugging
	private void SwitchScenes()
	{
		// Hidden secret handling!
		if(PlayerPrefs.GetInt(SECRET_PLAYERPREF) != 0)
		{
			Application.LoadLevel("game_SECRET");
		}
		else
		{
			// Any nonzero value under SECRET_PLAYERPREF sends this straight to game_SECRET.
			// Otherwise the save is loaded, and a forced scene, if one is set, is switched to
			// after that.
			SaveManager.LoadGame();
			if(!string.IsNullOrEmpty(forceLoadScene))
			{
				// With a forced scene, the start screen is Intro unless forceLoadScreen names
				// another, for example WorldMap set by the ActII(WorldMap) button.
				SaveManager.DoSceneSwitch(forceLoadScene);

				// if there's a forceLoadScreen, load that screen first.
				// otherwise, load Intro.
				ScreenSwitcher.loadedStartScreen = string.IsNullOrEmpty(forceLoadScreen)? "Intro" : forceLoadScreen;
			}
		}
	}

	private void OnButtonPress(GameObject button)
	{
		// Dispatch goes by GameObject name, so renaming a button in the scene silently moves it
		// into the final else branch.
		if(button.name == "Credits")
		{
			StartCoroutine(CreditsButtonSequence());
		}
		else if(button.name == "Options")
		{
			PauseMenu.instance.EnableFromStartScreen();
		}
		else if(button.name == "CloseApp")
		{
			Application.Quit();
		}
		else if(button.name == "ActSelect")
		{
			ActButtons act = GetComponentInChildren<ActButtons>();
			if(act != null)
			{
				act.EnableButtons();
			}

			// After revealing the act buttons, the ActSelect button hides itself.
			actSelectButton.SetActive(false);
		}
		else
		{
			// animate if it's not an actselect button
			button.GetComponent<Animator>().SetTrigger("pressed");

			// Each act name clears impermanent data and records forceLoadScene, which only
			// SwitchScenes reads. Names not matched here, such as the start button, only animate
			// and then exit.
			switch(button.name)
			{
				case "Intro":
					SaveManager.ClearImpermanentGameData();
					forceLoadScene = "game_PART1";
					break;
				
				case "ActI":
					SaveManager.ClearImpermanentGameData();
					forceLoadScene = "game_PART2";
					break;
				
				case "ActI(Boss)":
					SaveManager.ClearImpermanentGameData();
					forceLoadScene = "game_PART3";
					break;
				
				case "ActII":
					SaveManager.ClearImpermanentGameData();
					forceLoadScene = "game_PART4";
					break;
				
				case "ActII(WorldMap)":
					SaveManager.ClearImpermanentGameData();
					forceLoadScreen = "WorldMap";
					forceLoadScene = "game_PART5";
					break;
				
				case "ActII(Boss)":
					SaveManager.ClearImpermanentGameData();
					forceLoadScene = "game_PART6";
					break;
				
				case "ActIII":
					SaveManager.ClearImpermanentGameData();
					forceLoadScene = "game_PART8";
					break;
				
				case "ActIII(Desktop)":
					SaveManager.ClearImpermanentGameData();
					forceLoadScene = "game_PART9";
					break;
				
				case "ActIII(Boss)":
					SaveManager.ClearImpermanentGameData();
					forceLoadScene = "game_PART10";
					break;
				
				case "Finale":
					SaveManager.ClearImpermanentGameData();
					forceLoadScene = "game_PART11";
					break;
				}
			// The exit sequence runs for every name that reaches this branch, whether or not it
			// matched a case.
			OnMenuExit();			
		}
	}

	private IEnumerator CreditsButtonSequence()
	{
		// Disabling the colliders keeps the other main buttons from firing during the 1.5-second
		// white fade.
		startGameButton.GetComponent<BoxCollider2D>().enabled = false;
		optionsButton.GetComponent<BoxCollider2D>().enabled = false;
		creditsButton.GetComponent<BoxCollider2D>().enabled = false;

		AudioController.Instance.FadeOutLoop();

		fadeScreen.Play("purewhite_fadein");
		yield return new WaitForSeconds(1.5f);

		Application.LoadLevel("credits");
	}

	/// <summary>
	/// Hides the close and act-select buttons, plays the end and menu-exit animations, crossfades
	/// to the hum loop, and sends the act buttons out.
	/// </summary>
	private void OnMenuExit()
	{
		actSelectButton.SetActive(false);

		closeButton.SetActive(false);
		endAnim.SetTrigger("end");
		menu.GetComponent<Animation>().Play("menu_exit");
		
		AudioController.Instance.CrossFadeLoop("hum", 1.0f, 0.01f, 1.0f);
		
		// Disabling this component stops Update, which also ends the pause-menu toggling of the
		// buttons.
		enabled = false;

		ActButtons actButtons = GetComponentInChildren<ActButtons>();
		if(actButtons != null)
		{
			actButtons.DisableButtons();
		}
	}

	void Update()
	{
		// The debug skip runs SwitchScenes once, then disables this component.
		if(PIDebug.SkipCommandPressed())
		{
			SwitchScenes();
			enabled = false;
		}

		// Skip intro
		if(!logoSkipped)
		{
			// A skip does the same as a normal logo end and also hides the logo at once.
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape))
			{
				logoSkipped = true;
				LogoDone();
				gamesLogo.SetActive(false);
			}
		}

		// Toggle buttons on and off if the pause menu is showing
		startGameButton.SetActive(!PauseMenu.paused);
		// This runs every frame, so the main buttons come back as soon as PauseMenu.paused clears.
		optionsButton.SetActive(!PauseMenu.paused);
		creditsButton.SetActive(!PauseMenu.paused);


	}
}
