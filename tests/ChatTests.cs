/*
 * Drives the chat box, its text field and the auto-scrolling chat frame by frame with simulated
 * keys, clicks and wheel input, and checks what their lines show, what they save and which
 * listeners receive each line. Each case builds its own scene from the helpers: Line makes a
 * TextMesh with a RedBlueEffect, Field a text field with its text, cursor and box children, and
 * Chat a chat root whose Window holds text1..textN. Options are set through public fields or
 * Scenes.Set while objects are inactive, and the objects are switched on last. Both chat.lines and
 * chat.messages hold the newest entry at index 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each case, so the constructor's camera and MaterialHandler are
/// made afresh every time.
/// </summary>
public class ChatTests : World
{
	/// <summary>Hears the lines a chat hands on; the last one awake is ConsoleScreen.instance.</summary>
	class Ear : ConsoleScreen
	{
		public List<string> heard = new List<string>();
		/// <summary>
		/// Records the line instead of acting on it, so a case can assert exactly what reached each
		/// listener and in what order.
		/// </summary>
		public override void ProcessMessage(string message) { heard.Add(message); }
	}

	public ChatTests()
	{
		Scenes.MainCamera();
		Scenes.Make("MaterialHandler").AddComponent<MaterialHandler>();
	}

	/// <summary>
	/// A line shaped as the chat window and the field expect: a TextMesh on a new child of parent,
	/// with a RedBlueEffect on the same object.
	/// </summary>
	static TextMesh Line(string name, GameObject parent)
	{
		TextMesh mesh = Scenes.Make(name, parent).AddComponent<TextMesh>();
		mesh.gameObject.AddComponent<RedBlueEffect>();
		return mesh;
	}

	/// <summary>A text field at the origin (inactive when it has no parent, to be set up first).</summary>
	static TextMeshField Field(GameObject parent, int maxLength, bool line2 = false)
	{
		// The last argument keeps a parentless field inactive; under a parent it is active itself
		// but still waits on that inactive parent.
		GameObject go = Scenes.Make("TextField", parent, 0f, 0f, parent != null);
		go.AddComponent<BoxCollider2D>();
		Line("text", go);
		if (line2) Line("textLine2", go);
		// The "_" child is the cursor that shows while the field is selected, and "tfield" is the
		// box sprite whose colour marks selection.
		Scenes.Make("_", go);
		Scenes.Make("tfield", go).AddComponent<SpriteRenderer>();
		TextMeshField field = go.AddComponent<TextMeshField>();
		// Red and gray make selection visible to the assertions: a selected field's box turns red,
		// an idle one gray.
		field.MAX_LENGTH = maxLength;
		field.selectedColour = Color.red;
		field.idleColour = Color.gray;
		return field;
	}

	/// <summary>An inactive chat box with its Window lines text1..textN.</summary>
	static ChatBox Chat(int lines, GameObject parent = null)
	{
		// Built inactive so a case can set ChatBox fields before the chat wakes.
		GameObject root = Scenes.Make("Chat", parent, 0f, 0f, false);
		GameObject window = Scenes.Make("Window", root);
		for (int i = 1; i <= lines; i++) Line("text" + i, window);
		return root.AddComponent<ChatBox>();
	}

	/// <summary>
	/// The texts of the display lines in chat.lines order, newest first.
	/// </summary>
	static string[] Shown(ChatBox chat) => chat.lines.Select(l => l.text).ToArray();

	static void Type(string typed)
	{
		// One character per frame, each placed in Input.inputString before its step, so every
		// keystroke is handled on a frame of its own.
		foreach (char c in typed)
		{
			Input.inputString = c.ToString();
			Engine.Step();
		}
	}

	[Fact]
	public void ClicksEnterAndLeaveTheFieldWhereTypingAndBackspaceEdit()
	{
		TextMeshField field = Field(null, 10);
		// With entryMode off the field starts unselected, so its cursor stays hidden until the
		// first click.
		field.entryMode = false;
		field.gameObject.SetActive(true);
		SpriteRenderer box = field.transform.Find("tfield").GetComponent<SpriteRenderer>();
		GameObject cursor = field.transform.Find("_").gameObject;
		Assert.False(cursor.activeSelf);

		// A click at the origin hits the field's collider and selects it; "abc" then Backspace
		// leaves "ab".
		Click(Vector2.zero);
		Assert.Equal(Color.red, box.color);
		Assert.True(cursor.activeSelf);
		Type("abc");
		Press(KeyCode.Backspace);
		Assert.Equal("ab", field.GetText());

		// A click at (5, 5) misses the collider and deselects the field, and keys typed afterwards
		// are ignored.
		Click(new Vector2(5f, 5f));
		Assert.Equal(Color.gray, box.color);
		Assert.False(cursor.activeSelf);
		Type("d");
		Assert.Equal("ab", field.GetText());

		// numericOnly drops letters, so "x1y2" adds only "12".
		field.numericOnly = true;
		Click(Vector2.zero);
		Type("x1y2");
		Assert.Equal("ab12", field.GetText());
	}

	[Fact]
	public void TypingSpillsToTheSecondLineInCapsAndBackspaceTakesFromIt()
	{
		// With MAX_LENGTH 3 and a second line, "abcde" fills the first line with ABC in caps and
		// spills DE to textLine2; GetText joins the two lines with a space.
		TextMeshField field = Field(null, 3, true);
		Scenes.Set(field, "forceCaps", true);
		field.gameObject.SetActive(true);
		Type("abcde");
		Assert.Equal("ABC DE", field.GetText());
		// Backspace takes the last character from the second line, leaving D.
		Press(KeyCode.Backspace);
		Assert.Equal("D", field.transform.Find("textLine2").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void ForcedTextReplacesEachKeystrokeWithItsNextCharacter()
	{
		TextMeshField field = Field(null, 20);
		field.gameObject.SetActive(true);
		// After ForceText each keystroke shows the next character of the forced text rather than
		// the key, so the three keys x, y, z give "yes".
		field.ForceText("yes master ");
		Type("xyz");
		Assert.Equal("yes", field.transform.Find("text").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void ReturnSendsTheTypedLineToTheChatAndEveryListener()
	{
		Scenes.Audio();
		// The second Ear wakes last and so becomes ConsoleScreen.instance; the first is reached
		// only as the chat's messageProcessor.
		Ear processor = Scenes.Make("Processor").AddComponent<Ear>();
		Ear console = Scenes.Make("Console").AddComponent<Ear>();
		OSScreen os = Scenes.Make("OS", null, 0f, 0f, false).AddComponent<OSScreen>();
		os.enabled = false; // its Start builds the whole desktop
		os.gameObject.SetActive(true);
		os.soulChat = Scenes.Make("SoulChat").AddComponent<OSWindow>();
		ChatBox chat = Chat(3, os.soulChat.gameObject);
		TextMeshField field = Field(chat.gameObject, 20);
		Scenes.Set(chat, "messageProcessor", processor.gameObject);
		chat.gameObject.SetActive(true);

		Type("where am <R>i now?");
		Press(KeyCode.Return);
		// The sent line, prefixed ">> ", takes two display lines here: its tail " now?" is newest
		// at index 0, <R> turns the word i red up to the next space, and index 2 is still empty.
		Assert.Equal(new[] { " now?", ">> where am <color=red>i</color>", "" }, Shown(chat));
		Assert.Equal("", field.GetText());
		// Both listeners get the raw line with its prefix and the <R> tag unchanged.
		Assert.Equal(new[] { ">> where am <R>i now?" }, processor.heard);
		Assert.Equal(new[] { ">> where am <R>i now?" }, console.heard);
		// GameData.playerInput is private and static, so it is read by reflection; its last entry
		// is the typed text without the prefix.
		var input = (List<string>)typeof(GameData).GetField("playerInput", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.Equal("where am <R>i now?", input.Last());

		// Within 0.4 s a reply line appears at the top.
		Engine.Run(0.4f);
		Assert.Equal("<h0peles$0uL> Hello", Shown(chat)[0]);
	}

	/// <summary>
	/// With nothing typed, Return reaches neither the console listener nor the chat's messages,
	/// even with a two-line field.
	/// </summary>
	[Fact]
	public void ReturnOnAnEmptyTwoLineFieldSendsNothing()
	{
		Ear console = Scenes.Make("Console").AddComponent<Ear>();
		ChatBox chat = Chat(1);
		Field(chat.gameObject, 20, true);
		chat.gameObject.SetActive(true);
		Press(KeyCode.Return);
		Assert.Empty(console.heard);
		Assert.Empty(chat.messages);
	}

	[Fact]
	public void SavedHistoryComesBackAndTheWheelScrollsToOlderLines()
	{
		ChatBox chat = Chat(2);
		// With chatSaveID set, each AddMessage appends the line and a '|' to the saved ChatLog
		// string.
		Scenes.Set(chat, "chatSaveID", GameData.SavedStringID.ChatLog);
		chat.gameObject.SetActive(true);
		foreach (string line in new[] { "one", "two", "three" }) chat.AddMessage(line);
		Assert.Equal("one|two|three|", GameData.savedStrings[GameData.SavedStringID.ChatLog]);
		Object.DestroyImmediate(chat.gameObject);

		// The second chat reads the saved string back and, as autoDisplaySavedMessages is set,
		// shows the newest two lines after one frame without saving them again.
		chat = Chat(2);
		Scenes.Set(chat, "chatSaveID", GameData.SavedStringID.ChatLog);
		Scenes.Set(chat, "autoDisplaySavedMessages", true);
		chat.gameObject.SetActive(true);
		Engine.Step();
		Assert.Equal(new[] { "three", "two" }, Shown(chat));
		Assert.Equal("one|two|three|", GameData.savedStrings[GameData.SavedStringID.ChatLog]);

		// Positive wheel input moves the view one line older, to two and one; negative input
		// returns to the newest pair.
		Input.SetAxis("Mouse ScrollWheel", 1f);
		Engine.Run(0.1f);
		Assert.Equal(new[] { "two", "one" }, Shown(chat));
		Input.SetAxis("Mouse ScrollWheel", -1f);
		Engine.Step();
		Assert.Equal(new[] { "three", "two" }, Shown(chat));
	}

	/// <summary>
	/// In French the text after the bracketed name is translated, Hello to Bonjour, and a single
	/// space still separates the two; in English the line passes through as it is.
	/// </summary>
	[Theory]
	[InlineData(Localization.Language.English, "<h0peles$0uL> Hello?", "<h0peles$0uL> Hello?")]
	[InlineData(Localization.Language.French, "<1U©iF#r> Hello", "<1U©iF#r> Bonjour")]
	public void ANamePrefixKeepsOneSpace(Localization.Language language, string message, string shown)
	{
		Localization.CurrentLanguage = language;
		ChatBox chat = Chat(1);
		chat.gameObject.SetActive(true);
		chat.AddMessage(message);
		Assert.Equal(shown, chat.lines[0].text);
	}

	/// <summary>
	/// The tag becomes a color=red run that ends before the next space or at the end of the line,
	/// as the three cases show.
	/// </summary>
	[Theory]
	[InlineData("<R>red", "<color=red>red</color>")]
	[InlineData("a <R>b", "a <color=red>b</color>")]
	[InlineData("<R>red word", "<color=red>red</color> word")]
	public void RedRunsFromTheTagToTheNextSpaceOrTheLineEnd(string message, string shown)
	{
		ChatBox chat = Chat(1);
		chat.gameObject.SetActive(true);
		chat.AddMessage(message, false);
		Assert.Equal(shown, chat.lines[0].text);
	}

	[Fact]
	public void AutoScrollShowsItsLinesOneByOneThenClearsAndTellsTheReceiver()
	{
		GameObject screen = Scenes.Make("Screen", null, 0f, 0f, false);
		ChatBox chat = Chat(1, screen);
		AutoScrollChatBox scroll = chat.gameObject.AddComponent<AutoScrollChatBox>();
		// The screen carries a ThirdCoreFileDeleteScreen whose deleteWindow is the chat, and is
		// also the scroller's messageReceiver.
		Scenes.Set(screen.AddComponent<ThirdCoreFileDeleteScreen>(), "deleteWindow", chat.gameObject);
		Scenes.Set(scroll, "messageReceiver", screen);
		// Two lines repeated twice, with equal bounds fixing the time between lines at 5, and the
		// chat cleared at the end.
		Scenes.Set(scroll, "lines", new List<string> { "a", "b" });
		Scenes.Set(scroll, "repeatCount", 2);
		Scenes.Set(scroll, "minTimeBetweenLines", 5);
		Scenes.Set(scroll, "maxTimeBetweenLines", 5);
		Scenes.Set(scroll, "clearOnComplete", true);
		Scenes.Set(scroll, "runOnEnable", true);
		Scenes.Set(chat, "chatSaveID", GameData.SavedStringID.ChatLog);
		screen.SetActive(true);
		chat.gameObject.SetActive(true);

		// Records each change of the top line, polling at most 30 frames or until the chat is
		// switched off.
		List<string> seen = new List<string> { chat.lines[0].text };
		for (int i = 0; i < 30 && chat.gameObject.activeSelf; i++)
		{
			Engine.Step();
			if (chat.lines[0].text != seen.Last()) seen.Add(chat.lines[0].text);
		}
		// The last line and the clearing come in one frame.
		Assert.Equal(new[] { "", "a", "b", "a", "" }, seen);
		// All four lines reach the save string, including the last b, which never shows before the
		// clearing.
		Assert.Equal("a|b|a|b|", GameData.savedStrings[GameData.SavedStringID.ChatLog]);
		Assert.False(chat.gameObject.activeSelf);
	}

	/// <summary>
	/// Answers OnAutoScrollIteration by recording the pass number joined to the chat's newest
	/// message at that moment.
	/// </summary>
	class PassEnds : MonoBehaviour
	{
		public List<string> ends = new List<string>();
		void OnAutoScrollIteration(int pass) { ends.Add(pass + GetComponentInChildren<ChatBox>().messages[0]); }
	}

	/// <summary>
	/// Each pass ends on its last line, a for one line and c for three, with passes counted from 0;
	/// after the two passes of repeatCount the chat is switched off within 1 s.
	/// </summary>
	[Theory]
	[InlineData(new[] { "a" }, new[] { "0a", "1a" })]
	[InlineData(new[] { "a", "b", "c" }, new[] { "0c", "1c" })]
	public void AutoScrollMarksTheLastLineOfEachPassThenCompletes(string[] lines, string[] ends)
	{
		GameObject screen = Scenes.Make("Screen", null, 0f, 0f, false);
		ChatBox chat = Chat(1, screen);
		AutoScrollChatBox scroll = chat.gameObject.AddComponent<AutoScrollChatBox>();
		Scenes.Set(screen.AddComponent<ThirdCoreFileDeleteScreen>(), "deleteWindow", chat.gameObject);
		PassEnds receiver = screen.AddComponent<PassEnds>();
		Scenes.Set(scroll, "messageReceiver", screen);
		Scenes.Set(scroll, "lines", new List<string>(lines));
		Scenes.Set(scroll, "repeatCount", 2);
		Scenes.Set(scroll, "runOnEnable", true);
		screen.SetActive(true);
		chat.gameObject.SetActive(true);
		Engine.Run(1f);
		Assert.Equal(ends, receiver.ends);
		Assert.False(chat.gameObject.activeSelf);
	}
}
