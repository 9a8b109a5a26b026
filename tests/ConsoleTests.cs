/*
 * Checks the console that answers the player's questions after a flashback: the question prompt,
 * picking a question by number or by its words, the saved list of asked questions and the
 * achievements for them. Console builds a six-line ChatBox with a 40-character text field, Steam
 * and achievement managers and an Animation, and hands the chat to BaphometConsole. The chat is
 * kept in a field so that Line can read its display lines. Type enters a whole string in one frame
 * and presses Return, and Asked reads the saved string of asked question ids.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class ConsoleTests : World
{
	/// <summary>
	/// Set by Console so that Line can read its display lines.
	/// </summary>
	ChatBox chat;

	// The console: a ChatBox with six lines and a text field, answered by BaphometConsole.
	BaphometConsole Console(bool animator = false)
	{
		Scenes.Audio();
		Scenes.MainCamera();
		Scenes.Make("MaterialHandler").AddComponent<MaterialHandler>();
		Scenes.Make("Steam").AddComponent<SteamManager>();
		Scenes.Make("Achievements").AddComponent<AchievementManager>();
		GameObject root = Scenes.Make("Console", null, 0f, 0f, false), window = Scenes.Make("Window", root);
		// Six display lines under Window, then the field's own text line with a RedBlueEffect.
		for (int i = 1; i <= 6; i++) Scenes.Text("text" + i, window, "", false);
		GameObject field = Scenes.Make("TextField", root);
		Scenes.Text("text", field, "", false).gameObject.AddComponent<RedBlueEffect>();
		field.AddComponent<BoxCollider2D>();
		field.AddComponent<TextMeshField>().MAX_LENGTH = 40;
		chat = root.AddComponent<ChatBox>();
		BaphometConsole console = root.AddComponent<BaphometConsole>();
		console.console = chat;
		console.fadeAnim = root.AddComponent<Animation>();
		if (animator) root.AddComponent<Animator>();
		root.SetActive(true);
		return console;
	}

	string Line(int i) => chat.lines[i].text;

	/// <summary>
	/// The key of the question with this text; First throws when no question has it.
	/// </summary>
	static string Id(string question) => GameStrings.baphometQuestions.First(q => q.Value == question).Key;

	/// <summary>
	/// The whole string arrives in one frame, and Return then sends it.
	/// </summary>
	static void Type(string text)
	{
		Input.inputString = text;
		Engine.Step();
		Press(KeyCode.Return);
	}

	/// <summary>
	/// Asked question ids, each after a '|', so counting '|' counts entries.
	/// </summary>
	static string Asked => GameData.savedStrings[GameData.SavedStringID.BaphometAskedQuestions];

	[Fact]
	public void AfterTheFlashbackThePlayerAsksOneOfThreeQuestions()
	{
		ScreenSwitcher s = ScreenTests.Switcher("Intro");
		Scenes.Make("Cursor").AddComponent<SpriteRenderer>().gameObject.AddComponent<Cursor>();
		GameObject flashback = s.transform.Find("Flashback").gameObject;
		flashback.AddComponent<FlashbackScene>();
		Console();
		Engine.Step();
		// Going to the flashback removes the cursor and the intro screen and shows the flashback.
		s.GoToFlashback();
		Engine.Step();
		Assert.Null(GameObject.Find("Cursor"));
		Assert.Null(GameObject.Find("IntroScreen"));
		Assert.True(flashback.activeSelf);

		// The flashback's Return message brings back the cursor and the intro and hides the
		// flashback.
		flashback.SendMessage("Return");
		Assert.NotNull(GameObject.Find("Cursor"));
		ScreenTests.On("Intro");
		Assert.False(flashback.activeSelf);
		// Lines arrive over time: 1.1 s brings the prompt alone, and 3.1 s more pushes it to index
		// 3 beneath three questions; an Intersect count of 3 shows they are three different
		// questions.
		Engine.Run(1.1f);
		Assert.Equal(">>> NOW YOU MAY ASK 1 OF 3 QUESTIONS:", Line(0));
		Assert.Equal("", Line(1));
		Engine.Run(3.1f);
		Assert.Equal(">>> NOW YOU MAY ASK 1 OF 3 QUESTIONS:", Line(3));
		string second = Line(1);
		Assert.Equal(3, new[] { Line(0), second, Line(2) }.Intersect(GameStrings.baphometQuestions.Values).Count());

		// Shown newest first, the second question sits at index 1, and "2" picks it.
		Type("2");
		Engine.Run(1.1f);
		// messages are newest first, so reversing and joining them gives the conversation in
		// order, ending with the answer.
		Assert.EndsWith(">>> " + GameStrings.baphometAnswers[Id(second)], string.Concat(chat.messages.AsEnumerable().Reverse()));
		Assert.Equal("|" + Id(second), Asked);
		// SteamUserStats.achievements lists what was unlocked; one answered question earns
		// ACH_FLASHBACK_1.
		Assert.Equal(new[] { "ACH_FLASHBACK_1" }, SteamUserStats.achievements);
	}

	[Fact]
	public void WithAnAnimatorEachLineWaitsForTheSpeakAnimation()
	{
		BaphometConsole console = Console(true);
		Engine.Step();
		console.OnFlashbackReturn();
		Engine.Run(3f);
		Assert.Equal(new[] { "speak" }, console.GetComponent<Animator>().triggers);
		Assert.Equal("", Line(0));
		// The AddMessage message, sent as the animation would send it, lets the prompt through,
		// and the next line triggers speak again.
		console.SendMessage("AddMessage");
		Engine.Step();
		Assert.Equal(">>> NOW YOU MAY ASK 1 OF 3 QUESTIONS:", Line(0));
		Assert.Equal(2, console.GetComponent<Animator>().triggers.Count);
	}

	[Fact]
	public void AQuestionIsPickedByItsWordsOnlyOnceAfterAFlashback()
	{
		BaphometConsole console = Console();
		Engine.Step();
		// Before any flashback, choosing 1 records nothing.
		Type("1");
		Engine.Run(2f);
		Assert.Equal("", Asked);

		console.OnFlashbackReturn();
		Engine.Run(4.5f);
		string question = Line(0);
		// The question is matched by its words: in lower case, without its '?' and after other
		// words; the later "1" adds nothing, as only one pick follows each flashback.
		Type("so, " + question.ToLower().TrimEnd('?'));
		Type("1");
		Engine.Run(3f);
		Assert.Equal("|" + Id(question), Asked);
	}

	[Theory]
	[InlineData(2, "1", "ACH_FLASHBACK_3")]
	[InlineData(3, "1", null)]
	[InlineData(4, "1", "ACH_FLASHBACK_4")]
	[InlineData(4, "3", null)]
	public void AchievementsCountTheDifferentQuestionsAnswered(int asked, string pick, string achievement)
	{
		// Seeds the first asked ids as if they were asked earlier; Console then starts a fresh
		// flashback return.
		foreach (string id in GameStrings.baphometQuestions.Keys.Take(asked))
			GameData.savedStrings[GameData.SavedStringID.BaphometAskedQuestions] += "|" + id;
		Console().OnFlashbackReturn();
		Engine.Step();
		Type(pick);
		// Two earlier ids plus a pick earn ACH_FLASHBACK_3, four plus a pick ACH_FLASHBACK_4, and
		// three plus a pick nothing; choosing 3 adds no id and earns nothing.
		Assert.Equal(achievement == null ? new string[0] : new[] { achievement }, SteamUserStats.achievements);
		Assert.Equal(asked + (pick == "1" ? 1 : 0), Asked.Count(c => c == '|'));
	}
}
