/*
 * Tests ScreenTests' two switchers: the starting screen, timed and transitioned switches, the
 * saved screen used on continue, the credits reset, and scene loading. Switcher builds a game
 * scene's switcher with its serialized fields, and On checks that only the named screen is active.
 * Engine.Run advances simulated time, so each delay can be checked just before and just after it
 * ends.
 */
using System;
using UnityEngine;
using Xunit;

public class ScreenTests : World
{
	// A game scene's switcher: its screens under "Screen", a flashback and a transition.
	internal static ScreenSwitcher Switcher(params string[] names)
	{
		GameObject root = Scenes.Make("Switcher", null, 0f, 0f, false), screen = Scenes.Make("Screen", root);
		ScreenSwitcher s = root.AddComponent<ScreenSwitcher>();
		foreach (string n in names) s.screens.Add(Scenes.Make(n + "Screen", screen));
		// The fields are set while the root is inactive, so the switcher sees them when it starts
		// on activation.
		Scenes.Set(s, "screenObject", screen);
		Scenes.Set(s, "flashbackObject", Scenes.Make("Flashback", root, 0f, 0f, false));
		Scenes.Set(s, "transitionAnimation", Scenes.Make("Transition", root, 0f, 0f, false).AddComponent<Animation>());
		root.SetActive(true);
		return s;
	}

	internal static void On(string name)
	{
		// Every listed screen must be inactive except the named one, which must be active.
		foreach (GameObject s in ScreenSwitcher.instance.screens) Assert.Equal(s.name == name + "Screen", s.activeSelf);
	}

	[Fact]
	public void AGameStartsOnIntroSwitchesAndContinuesOnTheSavedScreen()
	{
		Engine.scenes["game_T"] = () => Switcher("Intro", "Map", "Boss");
		Application.LoadLevel("game_T");
		Engine.Step();
		On("Intro");
		// With a 1 s delay, the old screen still shows at 0.9 s and the new one shows at 1.1 s.
		ScreenSwitcher.instance.SwitchToScreen("Map", 1f);
		Engine.Run(0.9f);
		On("Intro");
		Engine.Run(0.2f);
		On("Map");
		// The switch saves the screen name, and LoadGame uses it to reopen on Map instead of
		// Intro.
		Assert.Equal("Map", PlayerPrefs.GetString("savedScreen"));

		SaveManager.LoadGame();
		Engine.Step();
		On("Map");
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WaitThenScreenSwitchMovesOnAfterItsTime(bool transition)
	{
		ScreenSwitcher s = Switcher("Intro", "Map");
		WaitThenScreenSwitch wait = s.screens[0].AddComponent<WaitThenScreenSwitch>();
		wait.waitTime = 2f;
		wait.nextScreen = "Map";
		wait.doTransition = transition;
		Engine.Run(1.9f);
		On("Intro");
		Engine.Run(0.2f);
		if (transition)
		{
			On("Intro");
			Assert.True(GameObject.Find("Transition").GetComponent<Animation>().isPlaying);
			// With a transition, the switch waits for this message, which the test sends by hand.
			s.SendMessage("OnTransitionAnimation");
		}
		On("Map");
	}

	[Fact]
	public void ACreditsSwitchResetsTheCreditsOnceNotOncePerScreen()
	{
		// With no CreditsScroller in the scene each reset fails, so the failures count the resets.
		Switcher("Intro", "Map", "Credits");
		Engine.Step();
		ScreenSwitcher.instance.SwitchToScreen("Credits");
		Assert.Throws<NullReferenceException>(() => Engine.Run(1f));
		Engine.Run(1f);
		On("Credits");
	}

	[Fact]
	public void SceneSwitcherLoadsTheFirstRequestOnLoadAndOutlivesIt()
	{
		SceneSwitcher sw = Scenes.Make("SceneSwitcher").AddComponent<SceneSwitcher>();
		Engine.scenes["game_A"] = () => Scenes.Make("Copy").AddComponent<SceneSwitcher>();
		Engine.Step();
		Time.timeScale = 0f;
		sw.ChangeScenes("game_A");
		// The second request is ignored: Load below goes to game_A.
		sw.ChangeScenes("game_B");
		Assert.Equal(1f, Time.timeScale);
		Press(KeyCode.Escape);
		Assert.True(Engine.quitRequested);
		// Nothing loads until Load is called; ChangeScenes has only reset the time scale.
		Assert.Equal("", Application.loadedLevelName);

		sw.Load();
		Engine.Step();
		Assert.Equal("game_A", Application.loadedLevelName);
		Assert.Same(sw, SceneSwitcher.instance);
		Assert.Null(GameObject.Find("Copy"));
		// The copy in game_A is destroyed, so the first switcher stays the instance and is
		// disabled after loading.
		Assert.False(sw.enabled);
	}
}
