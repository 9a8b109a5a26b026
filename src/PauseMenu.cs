using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {
	public const string RESOLUTION_PREFSID = "optionsResolution";
	public const string GRAPHICS_PREFSID = "optionsGraphics";
	public const string FULLSCREEN_PREFSID = "optionsFullscreen";
	public const string LANGUAGE_PREFSID = "optionsLanguage";
	private const string PREFAB_PATH = "Prefabs/MainMenu/PauseMenu";
	public static PauseMenu instance;
	public static bool paused;
	public static bool pauseEnabled = true;
	public static bool clearDataDisabled;
	[HideInInspector]
	public bool pauseGameWhenActivated = true; // Stop time, or enable game paused mode (custom)?

	// All 3 canvases.
	[SerializeField]
	private GameObject UICanvas;
	[SerializeField]
	private GameObject graphicsCanvas;
	[SerializeField]
	private GameObject languageCanvas;

	// BASE SETTINGS
	[SerializeField][Header("Base Settings")]
	private UnityEngine.UI.Button mainMenuButton;
	[SerializeField]
	private Button continueButton;
	[SerializeField]
	private Slider SFXSlider;
	[SerializeField]
	private Text ticketText;

	// GRAPHICS SETTINGS
	[SerializeField][Header("Graphics Settings")]
	private Slider qualitySlider;
	[SerializeField]
	private List<string> qualityTexts;
	[SerializeField]
	private Text qualityText;
	[SerializeField]
	private Slider resolutionSlider;
	[SerializeField]
	private Image resolutionImage;
	[SerializeField]
	private List<Sprite> resolutionImages;
	[SerializeField]
	private Image applyChanges;
	private readonly List<Vector2> SUPPORTED_RESOLUTIONS = new List<Vector2> {
		new Vector2(848, 480),
		new Vector2(1280, 720),
		new Vector2(1360, 768),
		new Vector2(1600, 900),
		new Vector2(1920, 1080),
		new Vector2(2560, 1440)
	};
	[SerializeField]
	private Toggle fullscreenToggle;

	// MAIN MENU / IN GAME ONLY
	[SerializeField][Header("Main Menu / In Game")]
	private Button closeMenuButton;
	[SerializeField]
	private Button freeTicketButton;
	[SerializeField]
	private Button clearDataButton;
	[SerializeField]
	private GameObject clearDataDialog;

	private bool isMainMenu;

	private void Reinstantiate() {
		// The EventSystem child is removed immediately so the fresh prefab's one is not doubled
		// before the old object goes away.
		DestroyImmediate(transform.FindChild("EventSystem").gameObject);
		Instantiate(Resources.Load(PREFAB_PATH) as GameObject);
	}

	private void Awake() {
		// A new pause menu replaces any earlier one; the old object is destroyed and this one
		// survives scene loads.
		if (instance != null) {
			Destroy(instance.gameObject);
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		// Add listeners to each slider/toggle.
		SFXSlider.onValueChanged.AddListener(OnSFXSliderUpdate);
		qualitySlider.onValueChanged.AddListener(OnQualitySliderUpdate);
		resolutionSlider.onValueChanged.AddListener(OnResolutionSliderUpdate);
		fullscreenToggle.onValueChanged.AddListener(OnFullscreenToggleChanged);

		// Save default graphics settings if this is the first time the game is launching.
		if (!SaveManager.SaveDataExists() && SaveManager.GetNumPlaythroughs() == 0) {
			SaveDefaultGraphics();
		}

		DisplayResolution();
		DisplayQualityLevel();
		DisplayFullScreen();

		// Applied after the display calls, whose slider assignments may fire listeners that write
		// the prefs and mark changes.
		ApplySavedGraphics();
	}

	private void Update() {
		// Pause? Only during game, and only if pausing is enabled.
		if (pauseEnabled && Application.loadedLevelName != "main_menu" && Application.loadedLevelName != "credits" && Application.loadedLevelName != "pre_menu"
				&& Application.loadedLevelName != "game_PART12" && Application.loadedLevelName != "game_PART13"
				&& Application.loadedLevelName != "game_SECRET" && Application.loadedLevelName != "game_ENDDIALOGUE" && Application.loadedLevelName != "game_FINALBOSS" && Input.GetKeyDown(KeyCode.Escape)) {
			if (!paused) {
				EnableMenu();
			} else {
				DisableMenu();
			}
		}
	}

	/// <summary>
	/// Enables the pause menu from the start screen.
	/// </summary>
	public void EnableFromStartScreen() {
		EnableMenu();
		isMainMenu = true;
		mainMenuButton.gameObject.SetActive(false);
		closeMenuButton.GetComponentInChildren<Text>().text = "< " + Localization.LocalizeText("BACK").ToUpper();
		freeTicketButton.gameObject.SetActive(false);
		if (!clearDataDisabled) {
			clearDataButton.gameObject.SetActive(true);
		}
	}

	private void EnableMenu() {
		// Stop time visually.
		if (pauseGameWhenActivated) {
			Time.timeScale = 0f;
		}
		if (ScreenSwitcher.instance && ScreenSwitcher.instance.GetCurrentScreen() == "Finale") {
			AudioController.Instance.PauseLoop();
		}
		isMainMenu = false;
		UnityEngine.Cursor.visible = true;
		UICanvas.SetActive(true);
		paused = true;
		SFXSlider.value = AudioListener.volume;

		if (TicketManager.instance != null) {
			// Ticket count shows live data in game and saved data elsewhere, out of 24.
			ticketText.text = TicketManager.foundTickets.Count + "/24 " + Localization.LocalizeText("TICKETS FOUND");
		} else {
			ticketText.text = SaveManager.GetNumTickets() + "/24 " + Localization.LocalizeText("TICKETS FOUND");
		}

		// Main menu button only available outside of start and outro screens
		mainMenuButton.gameObject.SetActive(true);
		closeMenuButton.GetComponentInChildren<Text>().text = Localization.LocalizeText("CONTINUE").ToUpper();
		if (TicketManager.instance) {
			// The free ticket button shows only while ticket 24 is not yet found.
			freeTicketButton.gameObject.SetActive(!TicketManager.instance.IsTicketFound(24));
		}
		clearDataButton.gameObject.SetActive(false);
	}

	private void DisableMenu() {
		Time.timeScale = 1f;
		if (!isMainMenu) {
			UnityEngine.Cursor.visible = false;
		}
		if (ScreenSwitcher.instance && ScreenSwitcher.instance.GetCurrentScreen() == "Finale") {
			AudioController.Instance.ResumeLoop();
		}
		UICanvas.SetActive(false);
		graphicsCanvas.SetActive(false);
		languageCanvas.SetActive(false);
		paused = false;
	}

	/// <summary>
	/// Displays the textual name of the quality level the user has chosen, and updates the slider if choice was made elsewhere.
	/// </summary>
	private void DisplayQualityLevel() {
		// The stored quality level indexes qualityTexts directly, while the slider runs one
		// higher; e.g. level 1 shows qualityTexts[1] with slider 2.
		qualityText.text = Localization.LocalizeText(qualityTexts[PlayerPrefs.GetInt(GRAPHICS_PREFSID)]);
		qualitySlider.value = PlayerPrefs.GetInt(GRAPHICS_PREFSID) + 1;
	}

	private void DisplayResolution() {
		// The stored resolution index must stay within resolutionImages and SUPPORTED_RESOLUTIONS.
		resolutionImage.sprite = resolutionImages[PlayerPrefs.GetInt(RESOLUTION_PREFSID)];
		resolutionSlider.value = PlayerPrefs.GetInt(RESOLUTION_PREFSID);
	}

	private void DisplayFullScreen() {
		fullscreenToggle.isOn = PlayerPrefs.GetInt(FULLSCREEN_PREFSID) == 1;
	}

	/// <summary>
	/// Called when graphics settings were changed, but the user has not confirmed their changes yet.
	/// </summary>
	private void OnChangesMade() {
		// Enable applying graphics.
		applyChanges.enabled = true;
	}

	public void OnContinueClicked() {
		DisableMenu();
	}

	public void OnMenuClicked() {
		DisableMenu();
		SaveManager.SaveGame();
		UnityEngine.Cursor.visible = true;
		Application.LoadLevel("main_menu");
	}

	public void OnExitClicked() {
		Application.Quit();
	}

	public void OnGraphicsClicked() {
		graphicsCanvas.SetActive(true);
		UICanvas.SetActive(false);
		applyChanges.enabled = false;
	}

	public void OnLanguageClicked() {
		languageCanvas.SetActive(true);
		UICanvas.SetActive(false);
	}

	public void OnBackClicked() {
		languageCanvas.SetActive(false);
		graphicsCanvas.SetActive(false);
		UICanvas.SetActive(true);
		// Returning discards nothing; it applies whatever is stored in prefs, which slider changes
		// have already written.
		ApplySavedGraphics();
	}

	/// <summary>
	/// SFX slider updated.
	/// </summary>
	public void OnSFXSliderUpdate(float sliderVal) {
		AudioListener.volume = sliderVal;
	}

	/// <summary>
	/// Quality slider updated.
	/// A value of 2 means normal graphics.
	/// </summary>
	public void OnQualitySliderUpdate(float sliderVal) {
		// Slider value minus one is stored, matching the +1 in DisplayQualityLevel.
		PlayerPrefs.SetInt(GRAPHICS_PREFSID, (int)sliderVal - 1);
		OnChangesMade();
		DisplayQualityLevel();
	}

	/// <summary>
	/// Resolution slider updated.
	/// </summary>
	public void OnResolutionSliderUpdate(float sliderVal) {
		PlayerPrefs.SetInt(RESOLUTION_PREFSID, (int)sliderVal);
		OnChangesMade();
		DisplayResolution();
	}

	public void OnFullscreenToggleChanged(bool toggleVal) {
		PlayerPrefs.SetInt(FULLSCREEN_PREFSID, toggleVal ? 1 : 0);
		// Fullscreen applies at once, unlike quality and resolution which wait for
		// ApplySavedGraphics.
		Screen.fullScreen = PlayerPrefs.GetInt(FULLSCREEN_PREFSID) == 1;
	}

	public void OnFreeTicketClicked() {
		DisableMenu();
		TicketManager.instance.CheckFindTicket(24);
	}

	public void OnClearDataClicked() {
		clearDataDialog.SetActive(true);
	}

	public void OnClearNoClicked() {
		clearDataDialog.SetActive(false);
	}

	public void OnClearYesClicked() {
		SaveManager.ClearAllGameData();
		clearDataDialog.SetActive(false);
		DisableMenu();
		Application.LoadLevel("main_menu");
	}

	/// <summary>
	/// Selects a new language to play the game in.
	/// </summary>
	/// <param name="language">Language.</param>
	public void OnLanguageSelected(Localization.Language language) {
		PlayerPrefs.SetInt(LANGUAGE_PREFSID, (int)language);
		Localization.CurrentLanguage = language;
		DisableMenu();
		// The menu is rebuilt from its prefab so its texts reload in the new language.
		Reinstantiate();
		Application.LoadLevel("main_menu");
	}

	/// <summary>
	/// Gets the default resolution to start the game in, with respect to the computer's set resolution.
	/// </summary>
	/// <returns>The resolution index.</returns>
	private int GetResolutionIndex() {
		for (int i = 0; i < SUPPORTED_RESOLUTIONS.Count; i++) {
			// Only width is compared; an unlisted width falls back to index 0, 848x480.
			if (Screen.currentResolution.width == SUPPORTED_RESOLUTIONS[i].x) {
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Saves the default graphics settings in PlayerPrefs.
	/// </summary>
	private void SaveDefaultGraphics() {
		PlayerPrefs.SetInt(RESOLUTION_PREFSID, GetResolutionIndex());
		PlayerPrefs.SetInt(GRAPHICS_PREFSID, QualitySettings.GetQualityLevel());
		PlayerPrefs.SetInt(FULLSCREEN_PREFSID, Screen.fullScreen ? 1 : 0);
	}

	/// <summary>
	/// Applies previously saved graphic settings.
	/// </summary>
	private void ApplySavedGraphics() {
		// Resolution is set with the current fullscreen state, then fullscreen is set from prefs.
		Screen.SetResolution((int)SUPPORTED_RESOLUTIONS[PlayerPrefs.GetInt(RESOLUTION_PREFSID)].x,
			(int)SUPPORTED_RESOLUTIONS[PlayerPrefs.GetInt(RESOLUTION_PREFSID)].y, Screen.fullScreen);
		QualitySettings.SetQualityLevel(PlayerPrefs.GetInt(GRAPHICS_PREFSID));
		Screen.fullScreen = PlayerPrefs.GetInt(FULLSCREEN_PREFSID) == 1;
	}
}
