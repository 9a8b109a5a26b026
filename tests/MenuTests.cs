/*
 * Exercises the foreword loader and the main menu scene. It covers load progress and the click to
 * continue, skipping the logo, the start button's text and saves, the hidden act select, the act
 * buttons, credits, quitting and options. Open loads the menu and presses a key to skip the logo.
 * Save writes the two prefs the menu continues from. OpenActs holds Left Shift, A and S through
 * the one-second wait, releases them, then clicks the act-select button at (-4, 4).
 */
using UnityEngine;
using Xunit;

public class MenuTests : World
{
	[Fact]
	public void ForewordLoadsSoundsThenAClickOpensTheMainMenu()
	{
		Application.LoadLevel("pre_menu");
		Transform bar = GameObject.Find("Bar").transform;
		Engine.Step();
		Engine.Step();
		// After two frames the bar shows two clips loaded out of all foreword sounds and music,
		// e.g. 0.25 with eight clips in all.
		Assert.Equal(2f / (Scenes.ForewordSounds.Length + Scenes.ForewordMusic.Length), bar.localScale.x, 3);

		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("LoadBar"));
		Assert.Null(GameObject.Find("LoadingText"));
		Assert.NotNull(GameObject.Find("ContinueText"));
		Assert.Equal("pre_menu", Application.loadedLevelName);

		// The click only counts once loading has ended; an earlier click is ignored.
		Click(Vector2.zero);
		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	[Fact]
	public void ForewordIgnoresAClickBeforeLoadingEnds()
	{
		Application.LoadLevel("pre_menu");
		Click(Vector2.zero);
		Engine.Run(0.2f);
		Assert.NotNull(GameObject.Find("ContinueText"));
		Assert.Equal("pre_menu", Application.loadedLevelName);
	}

	/// <summary>
	/// Transform.Find also reaches inactive children, so hidden parts of the menu can be checked
	/// with activeSelf.
	/// </summary>
	static GameObject Get(string path) => GameObject.Find("MainMenu").transform.Find(path).gameObject;
	static string Text(string button) => Get(button + "/Text").GetComponent<TextMesh>().text;
	static string Loop() => AudioController.Instance.GetComponent<AudioSource>().clip.name;

	static void Open(KeyCode skip = KeyCode.Space)
	{
		Application.LoadLevel("main_menu");
		Press(skip);
	}

	static void Save(string scene, string screen)
	{
		PlayerPrefs.SetString("savedScene", scene);
		PlayerPrefs.SetString("savedScreen", screen);
	}

	static void HoldActKeys(bool held, KeyCode except = KeyCode.None)
	{
		foreach (KeyCode key in new[] { KeyCode.LeftShift, KeyCode.A, KeyCode.S })
			if (key != except) Input.SetKey(key, held);
	}

	[Theory]
	[InlineData(KeyCode.Space)]
	[InlineData(KeyCode.Return)]
	[InlineData(KeyCode.Escape)]
	public void MainMenuKeySkipsTheLogoAndTheCloseButtonComesASecondLater(KeyCode key)
	{
		// Any of the three keys skips the logo straight to the menu with the "cheer" loop; the
		// close button appears between 0.9 and 1.1 seconds.
		Open(key);
		Assert.False(Get("Logo").activeSelf);
		Assert.True(Get("Menu").activeSelf);
		Assert.False(Get("GameBeatMenu").activeSelf);
		Assert.Equal("NEW GAME", Text("Menu/StartGame"));
		Assert.Equal("cheer", Loop());

		Engine.Run(0.9f);
		Assert.False(Get("CloseApp").activeSelf);
		Engine.Run(0.2f);
		Assert.True(Get("CloseApp").activeSelf);
		Assert.False(Get("ActSelect").activeSelf);
	}

	[Theory]
	[InlineData(true, "CONTINUAR")]
	[InlineData(false, "NUEVA PARTIDA")]
	public void StartButtonReadsLocalizedNewGameOrContinueWithASave(bool saved, string shown)
	{
		if (saved) Save("game_PART2", "");
		Localization.CurrentLanguage = Localization.Language.Spanish;
		Application.LoadLevel("main_menu");
		Get("Menu").SetActive(true); // its texts wake before the menu's Start
		Engine.Step();
		Assert.Equal(shown, Text("Menu/StartGame"));
	}

	[Fact]
	public void AfterAPlaythroughTheGameBeatMenuAndActSelectShow()
	{
		// One recorded playthrough swaps in the game-beaten menu, and the act select shows after
		// the wait with a glitch sound.
		PlayerPrefs.SetInt("playthroughs", 1);
		Open();
		Assert.True(Get("GameBeatMenu").activeSelf);
		Assert.False(Get("Menu").activeSelf);
		Assert.Equal("NEW GAME", Text("GameBeatMenu/StartGame"));

		Engine.Run(1.1f);
		Assert.True(Get("ActSelect").activeSelf);
		Assert.Contains("glitch", PlayedSounds());

		// The swapped references drive the game-beaten buttons.
		Click(new Vector2(10f, 0f));
		Assert.True(PauseMenu.paused);
		Assert.False(Get("GameBeatMenu/StartGame").activeSelf);
	}

	static void OpenActs(int progress)
	{
		PlayerPrefs.SetInt("actProgress", progress);
		HoldActKeys(true);
		Open();
		Engine.Run(1.1f);
		HoldActKeys(false);
		Click(new Vector2(-4f, 4f));
		Engine.Run(1.5f);
	}

	[Fact]
	public void ActSelectShowsTheSavedActsSideBySide()
	{
		OpenActs(3);
		Assert.False(Get("ActSelect").activeSelf);
		// With actProgress 3 only the first three buttons show, spaced 2.1 apart around zero: x
		// -2.1, 0 and 2.1.
		for (int i = 0; i < Scenes.ActButtonNames.Length; i++)
		{
			GameObject act = Get("ActButtons/" + Scenes.ActButtonNames[i]);
			Assert.Equal(i < 3, act.activeSelf);
			if (i < 3) Assert.Equal((i - 1) * 2.1f, act.transform.localPosition.x, 3);
		}
	}

	[Theory]
	[InlineData(KeyCode.LeftShift)]
	[InlineData(KeyCode.A)]
	[InlineData(KeyCode.S)]
	public void ActSelectNeedsAllThreeKeysHeldAfterTheWait(KeyCode missing)
	{
		// Missing any one key after the wait leaves only the close button.
		HoldActKeys(true, missing);
		Open();
		Engine.Run(1.1f);
		Assert.True(Get("CloseApp").activeSelf);
		Assert.False(Get("ActSelect").activeSelf);
	}

	[Fact]
	public void ActSelectKeysReleasedBeforeTheWaitDoNothing()
	{
		// Releasing the keys before the wait ends also keeps the act select hidden.
		HoldActKeys(true);
		Open();
		HoldActKeys(false);
		Engine.Run(1.1f);
		Assert.False(Get("ActSelect").activeSelf);
	}

	[Theory]
	[InlineData(0, "game_PART1", "Intro")]
	[InlineData(4, "game_PART5", "WorldMap")]
	[InlineData(9, "game_PART11", "Intro")]
	public void ActButtonClearsTheSaveAndLoadsItsAct(int index, string scene, string screen)
	{
		Save("game_PART3", "Town");
		OpenActs(10);
		GameObject act = Get("ActButtons/" + Scenes.ActButtonNames[index]);
		// With all ten acts shown, index 4.5 is the centre and buttons are 2.1 apart, e.g. index 0
		// at x -9.45 and index 9 at 9.45, at y -4.
		Click(new Vector2((index - 4.5f) * 2.1f, -4f));

		// Choosing an act deletes the save at once, disables the button, starts the exit and
		// switches the loop to "hum" within 0.1 seconds.
		Assert.False(SaveManager.SaveDataExists());
		Assert.Contains("pressed", act.GetComponent<Animator>().triggers);
		Assert.Contains("end", GameObject.Find("MainMenu").GetComponent<Animator>().triggers);
		Assert.True(Get("Menu").GetComponent<Animation>().IsPlaying("menu_exit"));
		Assert.False(Get("CloseApp").activeSelf);
		Assert.False(act.GetComponent<BoxCollider2D>().enabled);
		Engine.Run(0.1f);
		Assert.Equal("hum", Loop());

		// Sending SwitchScenes directly performs the load; the act's scene becomes both the loaded
		// level and the new savedScene.
		GameObject.Find("MainMenu").SendMessage("SwitchScenes");
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(screen, ScreenSwitcher.loadedStartScreen);
		Assert.Equal(scene, PlayerPrefs.GetString("savedScene"));
	}

	[Theory]
	[InlineData(null, null, "game_PART1")]
	[InlineData("game_PART4", "Town", "game_PART4")]
	public void StartButtonThenSwitchScenesLoadsTheSave(string savedScene, string savedScreen, string scene)
	{
		// Without a save, Part 1 loads with an empty start screen.
		if (savedScene != null) Save(savedScene, savedScreen);
		Open();
		Click(new Vector2(0f, 2f));
		Assert.Contains("pressed", Get("Menu/StartGame").GetComponent<Animator>().triggers);
		Assert.Contains("end", GameObject.Find("MainMenu").GetComponent<Animator>().triggers);

		GameObject.Find("MainMenu").SendMessage("SwitchScenes");
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(savedScreen ?? "", ScreenSwitcher.loadedStartScreen);
	}

	[Fact]
	public void SecretPlayerPrefLoadsTheSecretLevel()
	{
		Save("game_PART4", "Town");
		// The secret pref takes priority over the saved Part 4.
		PlayerPrefs.SetInt(MainMenu.SECRET_PLAYERPREF, 1);
		Open();
		GameObject.Find("MainMenu").SendMessage("SwitchScenes");
		Assert.Equal("game_SECRET", Application.loadedLevelName);
	}

	[Fact]
	public void CreditsButtonFadesThenLoadsCredits()
	{
		Open();
		// The credits click disables all three menu buttons and starts the white fade. The music
		// is stopped by 1.3 seconds, and credits loads between 1.3 and 1.6 seconds.
		Click(new Vector2(0f, -2f));
		foreach (string button in new[] { "StartGame", "Options", "Credits" })
			Assert.False(Get("Menu/" + button).GetComponent<BoxCollider2D>().enabled);
		Assert.True(Get("FadeScreen").GetComponent<Animation>().IsPlaying("purewhite_fadein"));

		Engine.Run(1.3f);
		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.False(AudioController.Instance.GetComponent<AudioSource>().isPlaying);
		Engine.Run(0.3f);
		Assert.Equal("credits", Application.loadedLevelName);
	}

	[Fact]
	public void CloseButtonQuits()
	{
		Open();
		Engine.Run(1.1f);
		// The close button only exists after the wait, so the click comes after 1.1 seconds.
		Click(new Vector2(4f, 4f));
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void OptionsButtonOpensThePauseMenuFromTheStartScreen()
	{
		Open();
		// On the start screen the centre click opens the pause menu without its main-menu button
		// and hides the menu buttons behind it.
		Click(Vector2.zero);
		Assert.True(PauseMenu.paused);
		Transform pause = GameObject.Find("PauseMenu").transform;
		Assert.True(pause.Find("UICanvas").gameObject.activeSelf);
		Assert.False(pause.Find("UICanvas/MainMenuButton").gameObject.activeSelf);
		Assert.Equal("< BACK", pause.Find("UICanvas/CloseMenuButton/Text").GetComponent<UnityEngine.UI.Text>().text);
		Assert.False(Get("Menu/StartGame").activeSelf);
		Assert.False(Get("Menu/Credits").activeSelf);
	}
}
