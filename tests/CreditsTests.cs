/*
 * Runs the credits scene, the end-dialogue scene and a switcher's credits screen under the test
 * engine's simulated clock and input, and checks scroll speeds, fade timings, saved counts and
 * which level ends up loaded. The constructor registers two scene builders under "credits" and
 * "game_ENDDIALOGUE", so Application.LoadLevel with those names builds them. Each builder creates
 * its root inactive, wires serialized fields through Scenes.Set, and activates the root last.
 * Timings are asserted by running Engine for fixed spans, so the spans bracket the moment a change
 * must have happened.
 */
using System.Linq;
using DesignTools;
using UnityEngine;
using Xunit;

public class CreditsTests : World
{
	public CreditsTests()
	{
		// The flag is static, so a value left by an earlier test would change how the credits
		// scene behaves here.
		MainMenuCredits.enteringFromFinale = false;
		Engine.scenes["credits"] = CreditsScene;
		Engine.scenes["game_ENDDIALOGUE"] = EndDialogueScene;
	}

	static void CreditsScene()
	{
		Scenes.Audio();
		// The root and the row template are created inactive. The component's startup runs only at
		// the final SetActive, after every field below is set.
		GameObject root = Scenes.Make("Credits", null, 0f, 0f, false), row = Scenes.Make("Row", null, 0f, 0f, false);
		// The row has three empty text slots. The first test reads a language name from child 0 of
		// a credited name's row.
		for (int i = 0; i < 3; i++) Scenes.Text("t" + i, row, "", false);
		MainMenuCredits credits = root.AddComponent<MainMenuCredits>();
		Scenes.Set(credits, "creditObj", row);
		Scenes.Set(credits, "titleColor", Color.red);
		Scenes.Set(credits, "zenlebexCredit", Scenes.Make("Zenlebex", null, 0f, 0f, false));
		// The fade needs a SpriteRenderer and an Animation. The tests read both its colour and its
		// playing clip.
		Scenes.Set(credits, "fadeScreen", Scenes.Make("Fade").AddComponent<SpriteRenderer>().gameObject.AddComponent<Animation>());
		AnimatingEffectSprite glitch = Scenes.Make("GlitchAnim", null, 0f, 0f, false).AddComponent<SpriteRenderer>().gameObject.AddComponent<AnimatingEffectSprite>();
		// The glitch animation gets a single frame so it has something to show.
		glitch.frames.Add(new Sprite());
		Scenes.Set(Scenes.Make("Glitch").AddComponent<CreditsGlitch>(), "anim", glitch);
		root.SetActive(true);
	}

	static void EndDialogueScene()
	{
		// The TicketManager is created because the ticket test stores all tickets in PlayerPrefs
		// and expects the dialogue to react to them.
		Scenes.Audio();
		Scenes.Make("Tickets").AddComponent<TicketManager>();
		GameObject root = Scenes.Make("EndDialogue", null, 0f, 0f, false);
		TypedText speaker = Scenes.Text("Speaker", root, "", false).gameObject.AddComponent<TypedText>();
		DialogueSequencer dialogue = root.AddComponent<DialogueSequencer>();
		// There is one sequence per ID, and each line's text equals its ID. The Speaker text
		// therefore tells a test which sequence was chosen.
		foreach (string id in new[] { "AllTicketsFound", "FirstPlaythrough", "SecondPlaythrough", "ThirdPlaythrough", "NthPlaythrough" })
			dialogue.sequences.Add(new DialogueSequence { sequenceID = id, messageReceiver = root, sequence = { new DialogueEntry { speaker = speaker, line = id, sfxName = "satan_voice", waitTimeAfter = 1f } } });
		root.AddComponent<EndDialogueScene>();
		root.SetActive(true);
	}

	/// <summary>
	/// First throws if no TextMesh shows the text, which fails the test.
	/// </summary>
	static TextMesh Shown(string text) => Object.FindObjectsOfType<TextMesh>().First(t => t.text == text);

	/// <summary>
	/// The root's height is the scroll offset the tests measure.
	/// </summary>
	static float Y => GameObject.Find("Credits").transform.position.y;

	[Fact]
	public void CreditsScrollUpFasterWithSpaceAndEscapeFadesToTheMenu()
	{
		Application.LoadLevel("credits");
		Engine.Run(2.5f);
		// Title rows take titleColor (red here), and name rows do not.
		Assert.Equal(Color.red, Shown("LOCALIZATION TEAM").color);
		Assert.NotEqual(Color.red, Shown("Marco Bianchi").color);
		Assert.Equal("Italiano", Shown("Marco Bianchi").transform.parent.GetChild(0).GetComponent<TextMesh>().text);
		// Nothing has moved 2.5 s in. After one more second the offset is 3, so the normal speed
		// is 3 units per second.
		Assert.Equal(0f, Y);
		Engine.Run(1f);
		Assert.Equal(3f, Y, 0);
		// With Space held, the next second adds 6 (3 → 9), which is double speed.
		Input.SetKey(KeyCode.Space, true);
		Engine.Run(1f);
		Assert.Equal(9f, Y, 0);

		// Escape starts the white fade. The level switches between 1.4 s and 1.6 s later.
		Press(KeyCode.Escape);
		Assert.True(GameObject.Find("Fade").GetComponent<Animation>().IsPlaying("purewhite_fadein"));
		Engine.Run(1.4f);
		Assert.Equal("credits", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("main_menu", Application.loadedLevelName);
	}

	[Fact]
	public void CreditsEndOnTheirOwnOnceTheLastRowIsUp()
	{
		Application.LoadLevel("credits");
		// Without input, the credits finish between 66.3 s and 66.7 s after loading.
		Engine.Run(66.3f);
		Assert.Equal("credits", Application.loadedLevelName);
		Engine.Run(0.4f);
		Assert.Equal("main_menu", Application.loadedLevelName);
	}

	[Fact]
	public void FromTheFinaleTheCreditsStartWhiteIgnoreKeysAndGlitchIntoTheEndDialogue()
	{
		Scenes.Make("Arcade").AddComponent<FinalArcadeScene>();
		// Before the arcade's animation-complete message, no level has been loaded yet.
		Engine.Run(1f);
		Assert.Equal("", Application.loadedLevelName);
		GameObject.Find("Arcade").SendMessage("OnAnimComplete");
		Assert.Equal("game_PART13", Application.loadedLevelName);

		Application.LoadLevel("credits");
		Input.SetKey(KeyCode.Space, true);
		// Space is held, yet the offset is 3 after 3.5 s. From the finale the speed-up key has no
		// effect, and the fade sprite starts white.
		Engine.Run(3.5f);
		Assert.Equal(Color.white, GameObject.Find("Fade").GetComponent<SpriteRenderer>().color);
		Assert.Equal(3f, Y, 0);
		// Escape is pressed, yet the level is still "credits" 44.4 s later. Between 47.9 s and
		// 48.2 s from loading it becomes the end dialogue.
		Press(KeyCode.Escape);
		Engine.Run(44.4f);
		// Unity's GameObject.Find skips inactive objects, so this expects the glitch animation to
		// be active by then.
		Assert.NotNull(GameObject.Find("GlitchAnim"));
		Assert.Equal("credits", Application.loadedLevelName);
		Engine.Run(0.3f);
		Assert.Equal("game_ENDDIALOGUE", Application.loadedLevelName);
	}

	[Fact]
	public void EachFinalesEndCountsAPlaythroughForTheEndDialogueAndTheMenu()
	{
		// Mapping the finale's level to the credits builder makes each pass go finale → credits →
		// end dialogue without a separate part scene.
		Engine.scenes["game_PART13"] = CreditsScene;
		foreach (string line in new[] { "FirstPlaythrough", "SecondPlaythrough" })
		{
			Scenes.Make("Arcade").AddComponent<FinalArcadeScene>();
			Engine.Step();
			GameObject.Find("Arcade").SendMessage("OnAnimComplete");
			// The 50.5 s cover the credits, the glitch and the first dialogue line.
			Engine.Run(50.5f);
			Assert.Equal(line, GameObject.Find("Speaker").GetComponent<TextMesh>().text);
			Application.LoadLevel("main_menu");
			Press(KeyCode.Space);
			Engine.Run(1.1f);
			// After one finale, the main menu shows both GameBeatMenu and ActSelect once Space is
			// pressed.
			Assert.True(GameObject.Find("MainMenu/GameBeatMenu").activeSelf);
			Assert.True(GameObject.Find("MainMenu/ActSelect").activeSelf);
		}
		// Two finales give a count of 2.
		Assert.Equal(2, SaveManager.GetNumPlaythroughs());
	}

	[Theory]
	[InlineData(0, false, "FirstPlaythrough")]
	[InlineData(1, false, "FirstPlaythrough")]
	[InlineData(2, false, "SecondPlaythrough")]
	[InlineData(3, false, "ThirdPlaythrough")]
	[InlineData(7, false, "NthPlaythrough")]
	[InlineData(2, true, "AllTicketsFound")]
	public void TheEndDialogueFollowsTicketsAndPlaythroughsThenEnds(int playthroughs, bool allTickets, string line)
	{
		PlayerPrefs.SetInt("playthroughs", playthroughs);
		// Tickets are stored as a comma-separated list, here "1,2,…,24".
		if (allTickets) PlayerPrefs.SetString(SaveManager.TICKETS_KEY, string.Join(",", Enumerable.Range(1, 24)));
		Application.LoadLevel("game_ENDDIALOGUE");
		Engine.Run(2.2f);
		Assert.Equal(line, GameObject.Find("Speaker").GetComponent<TextMesh>().text);
		Assert.False(Engine.quitRequested);
		// After the line's 1 s wait, all tickets load the final boss at its Phase1 screen.
		// Otherwise the level stays and a quit is requested.
		Engine.Run(1f);
		Assert.Equal(allTickets ? "game_FINALBOSS" : "game_ENDDIALOGUE", Application.loadedLevelName);
		Assert.Equal(allTickets ? "Phase1" : null, ScreenSwitcher.loadedStartScreen);
		Assert.Equal(!allTickets, Engine.quitRequested);
	}

	[Fact]
	public void TheSwitchToCreditsRollsTheLinesAndShowsTheBackButtonWithTicket1()
	{
		// The back button sits on the Credits screen, and the scrolling column belongs to the same
		// screen.
		ScreenSwitcher s = ScreenTests.Switcher("Intro", "Credits");
		Scenes.Make("Tickets").AddComponent<TicketManager>();
		GameObject line = Scenes.Make("Line", null, 0f, 0f, false), back = Scenes.Make("Back", s.screens[1]);
		// The line template has a TriText and two text children. The scroller fills child 1 with a
		// credited role line.
		line.AddComponent<TriText>();
		Scenes.Text("a", line, "", false);
		Scenes.Text("b", line, "", false);
		GameObject column = Scenes.Make("CreditsScroller", s.screens[1], 0f, 0f, false);
		CreditsScroller scroller = column.AddComponent<CreditsScroller>();
		scroller.textObject = line;
		scroller.backButton = back;
		column.SetActive(true);
		Engine.Run(3f);
		s.SwitchToScreen("Credits");
		Engine.Run(5.4f);
		Assert.Equal("Producer - Stan Tehdvil", column.transform.GetChild(0).GetChild(1).GetComponent<TextMesh>().text);
		// Child 0 and child 9 of the column are nine row gaps apart, and together they span 6.75
		// units.
		Assert.Equal(6.75f, column.transform.GetChild(0).position.y - column.transform.GetChild(9).position.y, 3);
		Assert.InRange(column.transform.position.y, 66f, 68f);
		// The back button and ticket 1 both appear between 5.4 s and 5.6 s after the switch.
		Assert.False(back.activeSelf);
		Assert.Equal(0, SaveManager.GetNumTickets());
		Engine.Run(0.2f);
		Assert.True(back.activeSelf);
		Assert.True(TicketManager.instance.IsTicketFound(1));
		Assert.Equal(1, SaveManager.GetNumTickets());
	}
}
