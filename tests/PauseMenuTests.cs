/*
 * Drives the pause menu through its buttons, keys and options controls, then checks the time
 * scale, which panels show, the texts and the saved preferences. Menu builds the menu, attaches
 * four button handlers and then loads a scene. The path helpers reach child objects from
 * PauseMenu.instance, so every lookup goes through whichever menu is current. Press and Click step
 * the engine, so each assertion sees the frame after the input. Preferences set before Menu act as
 * the save that the menu finds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class PauseMenuTests : World
{
	/// <summary>
	/// Transform.Find returns null for a path that does not exist, so a misspelled path fails here
	/// with a NullReferenceException rather than with an assertion.
	/// </summary>
	static T Get<T>(string path) where T : Component => PauseMenu.instance.transform.Find(path).GetComponent<T>();
	/// <summary>
	/// activeSelf reads the object's own flag, so a child counts as shown even when its canvas is
	/// hidden.
	/// </summary>
	static bool Shown(string path) => Get<Transform>(path).gameObject.activeSelf;
	/// <summary>
	/// Invokes the click event directly, which bypasses raycasts and the button's interactable
	/// state; only buttons under UICanvas can be reached this way.
	/// </summary>
	static void Tap(string button) => Get<Button>("UICanvas/" + button).onClick.Invoke();

	/// <summary>The pause menu, its buttons wired as the scene wires them, then the scene loaded.</summary>
	static PauseMenu Menu(string scene)
	{
		PauseMenu p = Scenes.PauseMenuObject(true);
		// Only these four buttons get listeners; the tests below call the other handlers directly
		// on the menu.
		foreach (var (name, call) in new (string, UnityAction)[] { ("MainMenuButton", p.OnMenuClicked), ("CloseMenuButton", p.OnContinueClicked), ("FreeTicketButton", p.OnFreeTicketClicked), ("ClearDataButton", p.OnClearDataClicked) })
			Get<Button>("UICanvas/" + name).onClick.AddListener(call);
		Application.LoadLevel(scene);
		return p;
	}

	[Fact]
	public void EscapeInAGamePausesWithTheTicketCountAndAgainResumes()
	{
		// Two saved ticket ids, which the counter below is expected to show as 2 of 24.
		PlayerPrefs.SetString(SaveManager.TICKETS_KEY, "2,7");
		Menu("game_PART2");
		// The manager is made after the scene load, so it is not part of the loaded scene.
		Scenes.Make("Tickets").AddComponent<TicketManager>();
		Press(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("UICanvas"));
		Assert.Equal("2/24 TICKETS FOUND", Get<Text>("UICanvas/TicketText").text);
		Assert.Equal("CONTINUE", Get<Text>("UICanvas/CloseMenuButton/Text").text);
		Assert.True(Shown("UICanvas/FreeTicketButton"));
		// A second Escape while paused resumes: the time scale goes back to 1, the canvas hides
		// and the static paused flag is cleared.
		Press(KeyCode.Escape);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("UICanvas"));
		Assert.False(PauseMenu.paused);
	}

	[Theory]
	[InlineData("game_PART5", true)]
	[InlineData("main_menu", false)]
	[InlineData("credits", false)]
	[InlineData("pre_menu", false)]
	[InlineData("game_PART12", false)]
	[InlineData("game_PART13", false)]
	[InlineData("game_SECRET", false)]
	[InlineData("game_ENDDIALOGUE", false)]
	[InlineData("game_FINALBOSS", false)]
	public void EscapePausesOutsideTheListedScenesCountingSavedTicketsWithoutATicketManager(string scene, bool pauses)
	{
		// Registers an empty builder so the scene name can load with nothing in it; only the name
		// then decides whether Escape pauses.
		Engine.scenes[scene] = () => { };
		PlayerPrefs.SetString(SaveManager.TICKETS_KEY, "1,5,9");
		Menu(scene);
		Press(KeyCode.Escape);
		Assert.Equal(pauses, PauseMenu.paused);
		// Three saved ids give 3/24 even though no TicketManager exists; where Escape does not
		// pause, the text stays empty.
		Assert.Equal(pauses ? "3/24 TICKETS FOUND" : "", Get<Text>("UICanvas/TicketText").text);
	}

	[Fact]
	public void OptionsSlidersAndToggleWriteShowAndApplyTheirSettings()
	{
		PauseMenu menu = Menu("game_PART2");
		Press(KeyCode.Escape);
		Get<Slider>("UICanvas/SFXSlider").value = 0.25f;
		Assert.Equal(0.25f, AudioListener.volume);
		menu.OnGraphicsClicked();
		Assert.True(Shown("GraphicsCanvas"));
		Assert.False(Get<Image>("GraphicsCanvas/ApplyChanges").enabled);
		// A quality slider value of 3 is saved as level 2 and labelled High, so the slider runs
		// one above the stored level; the resolution value 4 is saved unchanged.
		Get<Slider>("GraphicsCanvas/QualitySlider").value = 3;
		Get<Slider>("GraphicsCanvas/ResolutionSlider").value = 4;
		Get<Toggle>("GraphicsCanvas/FullscreenToggle").isOn = true;
		Assert.Equal(2, PlayerPrefs.GetInt(PauseMenu.GRAPHICS_PREFSID));
		Assert.Equal("High", Get<Text>("GraphicsCanvas/QualityText").text);
		Assert.Equal(4, PlayerPrefs.GetInt(PauseMenu.RESOLUTION_PREFSID));
		Assert.Equal("resolution4", Get<Image>("GraphicsCanvas/ResolutionImage").sprite.name);
		Assert.True(Get<Image>("GraphicsCanvas/ApplyChanges").enabled);
		// Fullscreen takes effect at once, but the width stays 1280 until Back applies resolution
		// index 4 as 1920.
		Assert.True(Screen.fullScreen);
		Assert.Equal(1280, Screen.width);
		menu.OnBackClicked();
		Assert.True(Shown("UICanvas"));
		Assert.Equal(1920, Screen.width);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
	}

	[Theory]
	[InlineData(1920, 4)]
	[InlineData(1000, 0)]
	public void FirstLaunchSavesTheScreensOptions(int width, int index)
	{
		// A width of 1920 maps to resolution index 4; for 1000 the test expects index 0.
		Screen.SetResolution(width, 1080, true);
		QualitySettings.SetQualityLevel(2);
		Scenes.PauseMenuObject(true);
		Assert.Equal(index, PlayerPrefs.GetInt(PauseMenu.RESOLUTION_PREFSID));
		Assert.Equal(2, PlayerPrefs.GetInt(PauseMenu.GRAPHICS_PREFSID));
		Assert.Equal(1, PlayerPrefs.GetInt(PauseMenu.FULLSCREEN_PREFSID));
		Assert.Equal("resolution" + index, Get<Image>("GraphicsCanvas/ResolutionImage").sprite.name);
	}

	[Fact]
	public void ALaterLaunchAppliesTheSavedOptions()
	{
		Screen.fullScreen = true;
		// A playthrough count of 1 marks a later launch, so the saved options are applied;
		// resolution index 2 becomes 1360 wide.
		PlayerPrefs.SetInt("playthroughs", 1);
		PlayerPrefs.SetInt(PauseMenu.RESOLUTION_PREFSID, 2);
		Scenes.PauseMenuObject(true);
		Assert.Equal(1360, Screen.width);
		// With the quality and fullscreen keys unset, the test expects level 0, labelled Low, and
		// windowed mode even though the screen started fullscreen.
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal("Low", Get<Text>("GraphicsCanvas/QualityText").text);
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void MainMenuButtonSavesTheGameAndLoadsTheMainMenuAndExitQuits()
	{
		PauseMenu menu = Menu("game_PART2");
		Press(KeyCode.Escape);
		// Leaving for the main menu is expected to write a save, restore the time scale and hide
		// the canvas.
		Tap("MainMenuButton");
		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.True(SaveManager.SaveDataExists());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("UICanvas"));
		menu.OnExitClicked();
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void FreeTicketFindsTicket24AndThenHides()
	{
		Menu("game_PART2");
		Scenes.Make("Tickets").AddComponent<TicketManager>();
		Press(KeyCode.Escape);
		// The free ticket closes the menu and records one ticket; when the menu is reopened it
		// shows the new count and no longer offers the button.
		Tap("FreeTicketButton");
		Assert.False(PauseMenu.paused);
		Assert.Equal(1, SaveManager.GetNumTickets());
		Press(KeyCode.Escape);
		Assert.False(Shown("UICanvas/FreeTicketButton"));
		Assert.Equal("1/24 TICKETS FOUND", Get<Text>("UICanvas/TicketText").text);
	}

	[Fact]
	public void ClearDataAsksThenYesForgetsAllButTheOptionsAndReloadsTheMainMenu()
	{
		PlayerPrefs.SetString(SaveManager.TICKETS_KEY, "3");
		PlayerPrefs.SetInt("playthroughs", 1);
		PlayerPrefs.SetInt(PauseMenu.GRAPHICS_PREFSID, 2);
		PauseMenu menu = Menu("main_menu");
		GameObject mainMenu = GameObject.Find("MainMenu");
		// In the main menu scene, a Space press and a click at (10, 0) open the menu in its
		// main-menu form: Close reads < BACK and the main-menu button is hidden.
		Press(KeyCode.Space);
		Click(new Vector2(10f, 0f));
		Assert.Equal("< BACK", Get<Text>("UICanvas/CloseMenuButton/Text").text);
		Assert.False(Shown("UICanvas/MainMenuButton"));
		Tap("ClearDataButton");
		Assert.True(Shown("UICanvas/ClearDataDialog"));
		// No closes the dialog and keeps the data, which the playthrough count still at 1 shows.
		menu.OnClearNoClicked();
		Assert.False(Shown("UICanvas/ClearDataDialog"));
		Assert.Equal(1, SaveManager.GetNumPlaythroughs());
		Tap("ClearDataButton");
		menu.OnClearYesClicked();
		Assert.Equal(0, SaveManager.GetNumPlaythroughs());
		Assert.Equal(0, SaveManager.GetNumTickets());
		// The graphics preference survives the clear, while playthroughs and tickets drop to 0.
		Assert.Equal(2, PlayerPrefs.GetInt(PauseMenu.GRAPHICS_PREFSID));
		Assert.False(PauseMenu.paused);
		// Unity's overloaded == reports a destroyed object as null, so this proves the old main
		// menu was destroyed and a new one exists after the reload; Assert.Null would fail on the
		// still-live C# reference.
		Assert.True(mainMenu == null);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	[Fact]
	public void LanguageButtonSwitchesAndSavesTheLanguageAndTheMainMenuShowsIt()
	{
		PauseMenu old = Menu("game_PART2");
		// Saving first leaves a game to continue, so the start label read below is the continue
		// label.
		SaveManager.SaveGame();
		Press(KeyCode.Escape);
		old.OnLanguageClicked();
		Engine.Step();
		Get<Button>("LanguageCanvas/French").onClick.Invoke();
		// The language is stored as its enum's int value and is made current before main_menu
		// loads.
		Assert.Equal((int)Localization.Language.French, PlayerPrefs.GetInt(PauseMenu.LANGUAGE_PREFSID));
		Assert.Equal(Localization.Language.French, Localization.CurrentLanguage);
		Assert.Equal("main_menu", Application.loadedLevelName);
		Engine.Step();
		// The menu that handled the click is gone after the next frame, so later lookups reach the
		// new instance.
		Assert.True(old == null);
		Transform mainMenu = GameObject.Find("MainMenu").transform;
		Assert.Equal("CONTINUER", mainMenu.Find("Menu/StartGame/Text").GetComponent<TextMesh>().text);
		Press(KeyCode.Space);
		Click(Vector2.zero);
		Assert.Equal("< RETOUR", Get<Text>("UICanvas/CloseMenuButton/Text").text);
	}
}
