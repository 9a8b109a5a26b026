// The host's part of the start: builds the objects the "pre_menu" and "main_menu" scenes hold,
// as Unity would load them from the scene files, and registers the pause menu's prefab. Shared
// with the tests.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder creates objects by hand and wires their serialized fields through Set, in place of
/// loading a scene file.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These are copied into fresh lists in PreMenu and given to ForewordScene as its effect and
	/// music names.
	/// </summary>
	public static readonly string[] ForewordSounds = { "glitch" };
	public static readonly string[] ForewordMusic = { "cheer", "hum", "heartbeat", "main_menu", "escape_intro" };
	/// <summary>
	/// One inactive button is built per name under ActButtons, in this order.
	/// </summary>
	public static readonly string[] ActButtonNames = { "Intro", "ActI", "ActI(Boss)", "ActII", "ActII(WorldMap)", "ActII(Boss)", "ActIII", "ActIII(Desktop)", "ActIII(Boss)", "Finale" };

	/// <summary>
	/// Program calls this before loading "pre_menu", so both scene names are mapped to their
	/// builders first.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["pre_menu"] = PreMenu;
		Engine.scenes["main_menu"] = MainMenuScene;
		Resources.Add("Prefabs/MainMenu/PauseMenu", PauseMenuObject(false).gameObject);
	}

	/// <summary>Sets a field the scene file would hold, public or private, on the type or a base.</summary>
	public static T Set<T>(T target, string field, object value)
	{
		// DeclaredOnly limits each GetField to one type, so the loop climbs the base types to
		// reach a private field declared on a base class; the most derived match wins. Returning
		// target lets a call wrap a fresh component, as at ActButtons.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			// Static fields match too, and FieldInfo.SetValue ignores the target for a static
			// field.
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return target; }
		}
		// An unknown name throws instead of being skipped, so a renamed field fails the scene
		// build.
		throw new MissingFieldException(target.GetType().Name, field);
	}

	public static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (!active) go.SetActive(false);
		// Parenting comes before localPosition, so x and y are relative to the parent; without a
		// parent they are world coordinates.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	public static TextMesh Text(string name, GameObject parent, string text, bool localized = true)
	{
		TextMesh mesh = Make(name, parent).AddComponent<TextMesh>();
		mesh.text = text;
		// Passing localized as false leaves the text as written, as for the foreword's LOADING and
		// CLICK TO CONTINUE.
		if (localized) mesh.gameObject.AddComponent<LocalizeText>();
		return mesh;
	}

	/// <summary>A clickable button: a GenericButton over a unit box collider, with its animator.</summary>
	public static GameObject Button(string name, GameObject parent, float x, float y, bool active = true)
	{
		GameObject button = Make(name, parent, x, y, active);
		button.AddComponent<BoxCollider2D>();
		button.AddComponent<Animator>();
		button.AddComponent<GenericButton>();
		return button;
	}

	public static Camera MainCamera()
	{
		GameObject cam = Make("Main Camera");
		// Camera.main finds the camera by this tag, and GenericButton uses it to turn the mouse
		// position into world space.
		cam.tag = "MainCamera";
		return cam.AddComponent<Camera>();
	}

	public static AudioController Audio()
	{
		// The object is built inactive so that the AudioSource exists before AudioController.Awake
		// runs, since in Unity Awake waits for activation. Awake takes that source for the loop
		// and adds a second one for effects.
		GameObject audio = Make("AudioController", null, 0f, 0f, false);
		audio.AddComponent<AudioSource>();
		AudioController controller = audio.AddComponent<AudioController>();
		audio.SetActive(true);
		return controller;
	}

	public static void PreMenu()
	{
		Audio();
		MainCamera();
		Make("MaterialHandler").AddComponent<MaterialHandler>();

		// The root stays inactive until every field is set, so under Unity's rules ForewordScene's
		// Awake and OnEnable see filled fields.
		GameObject root = Make("Foreword", null, 0f, 0f, false);
		GameObject sceneObjects = Make("SceneObjects", root);
		LoadBar bar = Make("LoadBar", sceneObjects).AddComponent<LoadBar>();
		Set(bar, "bar", Make("Bar", bar.gameObject).transform);
		TextMesh loading = Text("LoadingText", sceneObjects, "LOADING", false);
		TextMesh next = Text("ContinueText", sceneObjects, "CLICK TO CONTINUE", false);
		// ContinueText starts hidden. Program steps frames until GameObject.Find("ContinueText")
		// succeeds, and Unity's Find returns only active objects.
		next.gameObject.SetActive(false);

		ForewordScene foreword = root.AddComponent<ForewordScene>();
		foreword.sfxNames = new List<string>(ForewordSounds);
		foreword.bgmNames = new List<string>(ForewordMusic);
		Set(foreword, "loadingBar", bar);
		Set(foreword, "loadingText", loading);
		Set(foreword, "continueText", next);
		Set(foreword, "sceneObjects", sceneObjects);
		root.SetActive(true);
	}

	public static void MainMenuScene()
	{
		// AudioController keeps itself across scene loads and removes later copies, so one is
		// built only when none exists, as when main_menu is the first scene loaded.
		if (AudioController.Instance == null) Audio();
		MainCamera();
		// In the same way, an active pause menu is built only if none exists yet; the template
		// registered in Register stays inactive.
		if (PauseMenu.instance == null) PauseMenuObject(true);

		GameObject root = Make("MainMenu", null, 0f, 0f, false);
		MainMenu mainMenu = root.AddComponent<MainMenu>();
		mainMenu.endAnim = root.AddComponent<Animator>();
		Set(mainMenu, "gamesLogo", Make("Logo", root));
		Set(mainMenu, "fadeScreen", Make("FadeScreen", root).AddComponent<Animation>());
		MenuButtons(mainMenu, "Menu", "", 0f);
		// The second set fills the gameBeat fields and sits 10 units to the right; both menus
		// start inactive.
		MenuButtons(mainMenu, "GameBeatMenu", "gameBeat", 10f);
		Set(mainMenu, "closeButton", Button("CloseApp", root, 4f, 4f, false));
		Set(mainMenu, "actSelectButton", Button("ActSelect", root, -4f, 4f, false));

		GameObject acts = Make("ActButtons", root, 0f, -4f);
		List<GameObject> actButtons = new List<GameObject>();
		// The buttons start inactive and keep ActButtonNames order in the list handed to
		// ActButtons.
		foreach (string name in ActButtonNames) actButtons.Add(Button(name, acts, 0f, 0f, false));
		Set(acts.AddComponent<ActButtons>(), "buttons", actButtons);
		root.SetActive(true);
	}

	/// <summary>
	/// The prefix is only compared with the empty string. An empty prefix fills the plain fields
	/// and any other value fills the gameBeat ones; for example, "gameBeat" sets
	/// gameBeatStartButton and gameBeatCreditsButton.
	/// </summary>
	private static void MenuButtons(MainMenu mainMenu, string menuName, string prefix, float x)
	{
		GameObject menu = Make(menuName, mainMenu.gameObject, x, 0f, false);
		menu.AddComponent<Animation>();
		Set(mainMenu, prefix == "" ? "menu" : "gameBeatMenu", menu);
		GameObject start = Button("StartGame", menu, 0f, 2f);
		Set(mainMenu, prefix == "" ? "startGameButton" : "gameBeatStartButton", start);
		// The start button's label starts empty, unlike OPTIONS and CREDITS.
		Set(mainMenu, prefix == "" ? "startGameText" : "gameBeatStartGameText", Text("Text", start, ""));
		GameObject options = Button("Options", menu, 0f, 0f);
		Text("Text", options, "OPTIONS");
		Set(mainMenu, prefix == "" ? "optionsButton" : "gameBeatOptionsButton", options);
		GameObject credits = Button("Credits", menu, 0f, -2f);
		Text("Text", credits, "CREDITS");
		Set(mainMenu, prefix == "" ? "creditsButton" : "gameBeatCreditsButton", credits);
	}

	private static T UI<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Builds a UI button with a child Text named "Text", the shape used for each of PauseMenu's
	/// buttons.
	/// </summary>
	private static UnityEngine.UI.Button LabelledButton(string name, GameObject parent)
	{
		UnityEngine.UI.Button button = UI<UnityEngine.UI.Button>(name, parent);
		UI<Text>("Text", button.gameObject);
		return button;
	}

	/// <summary>The pause menu with its three canvases; inactive, it is the template the
	/// "Prefabs/MainMenu/PauseMenu" prefab holds.</summary>
	public static PauseMenu PauseMenuObject(bool active)
	{
		// The root and the three canvases start inactive; only the root is activated, and only
		// when active is true.
		GameObject root = Make("PauseMenu", null, 0f, 0f, false);
		Make("EventSystem", root);
		GameObject ui = Make("UICanvas", root, 0f, 0f, false);
		GameObject graphics = Make("GraphicsCanvas", root, 0f, 0f, false);
		GameObject language = Make("LanguageCanvas", root, 0f, 0f, false);
		PauseMenu pause = root.AddComponent<PauseMenu>();
		Set(pause, "UICanvas", ui);
		Set(pause, "graphicsCanvas", graphics);
		Set(pause, "languageCanvas", language);
		Set(pause, "mainMenuButton", LabelledButton("MainMenuButton", ui));
		Set(pause, "continueButton", LabelledButton("ContinueButton", ui));
		Set(pause, "closeMenuButton", LabelledButton("CloseMenuButton", ui));
		Set(pause, "freeTicketButton", LabelledButton("FreeTicketButton", ui));
		Set(pause, "clearDataButton", LabelledButton("ClearDataButton", ui));
		Set(pause, "clearDataDialog", Make("ClearDataDialog", ui, 0f, 0f, false));
		Slider sfx = UI<Slider>("SFXSlider", ui);
		Set(pause, "SFXSlider", sfx);
		Set(pause, "ticketText", UI<Text>("TicketText", ui));

		Slider quality = UI<Slider>("QualitySlider", graphics);
		quality.wholeNumbers = true;
		quality.minValue = 1;
		// The slider takes whole numbers from 1 to the count of quality levels; for example, six
		// levels give 1 to 6.
		quality.maxValue = QualitySettings.names.Length;
		Set(pause, "qualitySlider", quality);
		// The names are copied, so the pause menu's list is separate from the
		// QualitySettings.names array.
		Set(pause, "qualityTexts", new List<string>(QualitySettings.names));
		Set(pause, "qualityText", UI<Text>("QualityText", graphics));
		Slider resolution = UI<Slider>("ResolutionSlider", graphics);
		resolution.wholeNumbers = true;
		// With the UI Slider's default minimum of 0, this gives six whole values, 0 to 5, one for
		// each sprite built below.
		resolution.maxValue = 5;
		Set(pause, "resolutionSlider", resolution);
		Set(pause, "resolutionImage", UI<Image>("ResolutionImage", graphics));
		List<Sprite> images = new List<Sprite>();
		// These sprites are named resolution0 to resolution5 and carry only a name.
		for (int i = 0; i < 6; i++) images.Add(new Sprite { name = "resolution" + i });
		Set(pause, "resolutionImages", images);
		Set(pause, "applyChanges", UI<Image>("ApplyChanges", graphics));
		Set(pause, "fullscreenToggle", UI<Toggle>("FullscreenToggle", graphics));
		// One UI button is built per Localization.Language value, named after that value, and its
		// LanguageButton's language field is set to it.
		foreach (Localization.Language lang in Enum.GetValues(typeof(Localization.Language)))
			Set(UI<UnityEngine.UI.Button>(lang.ToString(), language).gameObject.AddComponent<LanguageButton>(), "language", lang);
		if (active) root.SetActive(true);
		return pause;
	}
}
