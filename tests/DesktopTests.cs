/*
 * Simulates a small desktop operating system made of windows with Minimize and Close buttons, a
 * bottom bar of tabs, desktop shortcuts, chat windows, a core-file delete dialog and a Steam
 * friend popup, all driven by clicks, key presses and typed input. Builders place each object at
 * fixed coordinates so the tests can click known points, such as Tab0 for the first bar tab and
 * Shortcut0 for the first shortcut. Base has to run first because it creates the bottom bar kept
 * in bar, which Tab and the window tests read. Desktop and CoreFileScreen call Base themselves and
 * then fill the chat and dialog fields the tests use.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class DesktopTests : World
{
	/// <summary>
	/// Message prefixes the chat boxes put before the soul's lines (S) and the other speaker's
	/// lines (D).
	/// </summary>
	const string S = "<h0peles$0uL> ", D = "<1U©iF#r> ";
	/// <summary>
	/// Tab0 is the first tab's spot on the bar at y -5. Shortcut0 is where Shortcuts puts its first
	/// button.
	/// </summary>
	static readonly Vector2 Tab0 = new Vector2(-5, -5), Shortcut0 = new Vector2(-8, 4);
	OSBottomBar bar;
	ChatBox walk, soul, satan;
	GameObject confirm, deleting, screen, missing;

	static TextMesh Label(string name, GameObject parent)
	{
		// The label gets a RedBlueEffect, like the text of the bar and chat objects it stands for.
		TextMesh t = Scenes.Text(name, parent, "", false);
		t.gameObject.AddComponent<RedBlueEffect>();
		return t;
	}

	// Sound, camera, colours, screen effects and the bottom bar at y -5.
	ScreenEffects Base()
	{
		Scenes.Audio();
		Scenes.MainCamera();
		Scenes.Make("MaterialHandler").AddComponent<MaterialHandler>();
		GameObject fx = Scenes.Make("ScreenEffects", null, 0, 0, false);
		fx.AddComponent<SpriteRenderer>();
		fx.AddComponent<Animator>();
		ScreenEffects e = fx.AddComponent<ScreenEffects>();
		// The screen light is the one whose range the effects change.
		e.screenLight = fx.AddComponent<Light>();
		GameObject glitch = Scenes.Make("glitch", fx);
		glitch.AddComponent<Animation>();
		glitch.AddComponent<SpriteRenderer>();
		GameObject obscure = Scenes.Make("Obscure", fx);
		obscure.AddComponent<SpriteRenderer>();
		// Private fields are set by name through Scenes.Set.
		Scenes.Set(e, "screenObscure", obscure.AddComponent<ScreenObscureEffect>());
		fx.SetActive(true);
		bar = Scenes.Make("BottomBar", null, 0, -5).AddComponent<OSBottomBar>();
		// The tab and badge templates stay inactive. The bar clones them, which is why a badge is
		// later found as "Badge(Clone)".
		bar.buttonObject = Scenes.Button("Tab", null, 0, 0, false);
		Label("Text", bar.buttonObject);
		bar.notificationObject = Scenes.Make("Badge", null, 0, 0, false);
		Label("Count", bar.notificationObject);
		// The caller can read the effects' Animator triggers, as the shortcut flash test does.
		return e;
	}

	// A window at (x, 0) with Minimize at (x, 1) and Close at (x + 1, 1).
	static OSWindow Window(string name, float x)
	{
		GameObject w = Scenes.Make(name, null, x, 0);
		// The collider takes clicks, and the Animation is what the chat test checks as playing
		// when the window shakes.
		w.AddComponent<BoxCollider2D>();
		w.AddComponent<Animation>();
		w.AddComponent<Draggable>();
		Scenes.Button("Minimize", w, 0, 1);
		Scenes.Button("Close", w, 1, 1);
		OSWindow win = w.AddComponent<OSWindow>();
		// The bar tab shows winName, localized: "Hello" becomes "Hallo" in German.
		win.winName = name;
		return win;
	}

	// A chat window: 20 lines and a text field at (x, -1).
	static ChatBox Chat(string name, float x)
	{
		// The chat object stays inactive until its lines and field exist. The window is its
		// parent, which is what Win relies on.
		GameObject box = Scenes.Make("Chat", Window(name, x).gameObject, 0, 0, false);
		GameObject lines = Scenes.Make("Window", box);
		// The tests read lines[0] as the newest message.
		for (int i = 1; i <= 20; i++) Scenes.Text("text" + i, lines, "", false);
		GameObject field = Scenes.Make("TextField", box, 0, -1);
		Label("text", field);
		field.AddComponent<BoxCollider2D>();
		field.AddComponent<TextMeshField>().MAX_LENGTH = 200;
		ChatBox chat = box.AddComponent<ChatBox>();
		box.SetActive(true);
		return chat;
	}

	// Shortcut buttons at (-8, 4), (-8, 2)...
	static void Shortcuts(GameObject parent, OSWindow win, params string[] names)
	{
		GameObject s = Scenes.Make("Shortcuts", parent, 0, 0, false);
		// The tests pair a shortcut named Shortcut_X with the window Window_X. A shortcut without
		// such a window makes the screen flash, as the start-minimized test shows.
		s.AddComponent<OSShortcuts>().windows = new List<OSWindow> { win };
		// Buttons go down the left edge 2 units apart: (-8, 4), (-8, 2) and so on.
		for (int i = 0; i < names.Length; i++) Scenes.Button(names[i], s, -8, 4 - 2 * i);
		s.SetActive(true);
	}

	void Desktop()
	{
		Base();
		GameObject c = Scenes.Make("Cursor", null, 0, 0, false);
		c.AddComponent<SpriteRenderer>();
		// The scene gets a cursor, a ScreenCamera and a BackCamera, all looked up by name.
		c.AddComponent<Cursor>();
		c.SetActive(true);
		Scenes.Make("ScreenCamera");
		Scenes.Make("BackCamera");
		// The three chats sit at x 0, -6 and 6. The satan window's Minimize is at (6, 1).
		walk = Chat("Window_Walkthrough", 0);
		soul = Chat("Window_Chat_Soul", -6);
		satan = Chat("Window_Chat_Satan", 6);
		GameObject desk = Scenes.Make("Desktop", null, 0, 0, false);
		OSScreen os = desk.AddComponent<OSScreen>();
		os.soulChat = Win(soul).GetComponent<OSWindow>();
		os.satanChat = Win(satan).GetComponent<OSWindow>();
		os.ponyIcon = Scenes.Make("PonyIcon", desk, 4, -3).AddComponent<BoxCollider2D>();
		os.gameWindow = Scenes.Make("GameWindow", desk, 0, 0, false);
		// The only shortcut opens the soul chat, at Shortcut0.
		Shortcuts(desk, os.soulChat, "Shortcut_Chat_Soul");
		desk.SetActive(true);
	}

	static GameObject Win(ChatBox c) => c.transform.parent.gameObject;
	/// <summary>
	/// Joins all visible lines so tests can check a message without knowing its row.
	/// </summary>
	static string Seen(ChatBox c) => string.Join("\n", c.lines.Select(l => l.text));
	Transform Tab(int i) => bar.transform.GetChild(i);

	// The player clicks the chat's field, types the line and presses Return.
	static void Say(ChatBox chat, string line, float wait)
	{
		Click(chat.field.transform.position);
		Input.inputString = line;
		// One frame passes so the field takes up the typed text before Return sends it.
		Engine.Step();
		Press(KeyCode.Return);
		Engine.Run(wait);
	}

	[Theory]
	[InlineData("hi", "My prayers are answered", "sure", "Good", false)]
	[InlineData("yo", "Not the response I expected, but hello", "nah", "Seriously?", true)]
	public void ChatsRunFromTheSoulsGreetingToTheExitIntoPart2(string greet, string greetReply, string answer, string answerReply, bool hideOtherChat)
	{
		Desktop();
		// One frame posts the opening messages while every window is still hidden.
		Engine.Step();
		Assert.Contains("WALKTHROUGH: Open the chat", walk.lines[0].text);
		Assert.Equal(D + "Hello again", satan.lines[0].text);
		Assert.Contains(S + "Can you see these messages?", Seen(soul));
		Assert.False(Win(soul).activeSelf || Win(satan).activeSelf || Win(walk).activeSelf);

		Click(Shortcut0);
		Say(soul, greet, 3);
		Assert.Contains(S + greetReply, Seen(soul));
		// A two-word name is greeted with the space removed and only its first letter capitalized.
		Say(soul, "john smith", 20);
		Assert.Contains(S + "Hello Johnsmith", Seen(soul));
		Say(soul, "what?", 3);
		// The other speaker's chat does not open by itself. It appears as the first bar tab
		// instead.
		Assert.False(Win(satan).activeSelf);
		Assert.Equal("Window_Chat_Satan", Tab(0).GetComponentInChildren<TextMesh>().text);

		Click(Tab0);
		Say(satan, "father?", 15);
		Assert.Contains(D + "Father?", Seen(satan));
		Assert.Equal(S + "Who is messaging you?", soul.lines[0].text);
		Say(soul, "the devil", 19);
		Assert.Contains(S + "Of course it is him. Do not speak to him.", Seen(soul));
		// In the second case the satan window is minimized at (6, 1). Its outburst is held back
		// until its tab is clicked.
		if (hideOtherChat) Click(new Vector2(6, 1));
		Say(soul, answer, 1);
		Assert.Contains(S + answerReply, Seen(soul));
		if (hideOtherChat)
		{
			Assert.DoesNotContain(D + "WHO ARE YOU TALKING TO?!", satan.messages);
			Click(Tab0);
		}
		Assert.Equal(D + "WHO ARE YOU TALKING TO?!", satan.lines[0].text);
		// The window's Animation plays, which is the shake.
		Assert.True(Win(satan).GetComponent<Animation>().isPlaying);

		Say(satan, "father", 14);
		// Unity's overloaded == reports a destroyed object as null, so the soul chat has been
		// removed.
		Assert.True(soul == null);
		Assert.Equal(D + "Say 'yes master'", satan.lines[0].text);
		Say(satan, "k", 1);
		// Whatever is typed, "k" here, appears as the forced reply. The earlier "Father?" message
		// is still there exactly once.
		Assert.Contains(">> yes master", Seen(satan));
		Assert.Single(satan.messages, D + "Father?");
		// Fifteen seconds later the game loads part 2 and saves it as the resume scene.
		Engine.Run(15);
		Assert.Equal("game_PART2", Application.loadedLevelName);
		Assert.Equal("game_PART2", PlayerPrefs.GetString("savedScene"));
	}

	[Theory]
	[InlineData("GOD", "God", "HE... will not like that name.", 0)]
	[InlineData("lucifer", "Lucifer", "RIGHT?", 1)]
	[InlineData("abcdefghijklmn", "Abcdefghijklmn", "Wow, that is a mouthful", 0)]
	public void AnEmptyNameIsAskedAgainAndSpecialNamesAnswered(string typed, string name, string reply, int playthroughs)
	{
		PlayerPrefs.SetInt("playthroughs", playthroughs);
		Desktop();
		Click(Shortcut0);
		Say(soul, "yo", 3);
		// A name of only spaces counts as empty and gets "Huh?".
		Say(soul, "   ", 1);
		Assert.Equal(S + "Huh?", soul.lines[0].text);
		Say(soul, typed, 4);
		Assert.Contains(S + "Hello " + name, Seen(soul));
		Assert.Contains(S + reply, Seen(soul));
		// "Again" appears only when an earlier playthrough is recorded.
		Assert.Equal(playthroughs > 0, Seen(soul).Contains(S + "Again"));
	}

	[Fact]
	public void MinimizeStoresTheWindowInTheBarAndCloseHidesIt()
	{
		Base();
		OSWindow notes = Window("Notes", 0), mail = Window("Mail", 3);
		// The click hits Notes' Minimize at (0, 1). The next click hits Mail's Close at (3 + 1,
		// 1). Only the minimized window gets a tab.
		Click(new Vector2(0, 1));
		Assert.False(notes.gameObject.activeSelf);
		Assert.True(notes.minimized);
		Click(new Vector2(4, 1));
		Assert.False(mail.gameObject.activeSelf);
		Assert.Equal(1, bar.transform.childCount);
	}

	[Fact]
	public void BarButtonShowsNameAndBadgeThenRestoresItsWindowAndRealigns()
	{
		Base();
		Localization.CurrentLanguage = Localization.Language.German;
		OSWindow hello = Window("Hello", 0), notes = Window("Notes", 3);
		hello.numNotifications = 3;
		// Both windows are minimized, so there are two tabs. The second tab is 2.2 units right of
		// the first (-5 → -2.8).
		Click(new Vector2(0, 1));
		Click(new Vector2(3, 1));
		Assert.Equal("Hallo", Tab(0).GetComponentInChildren<TextMesh>().text);
		Assert.Equal("3", Tab(0).Find("Badge(Clone)").GetComponentInChildren<TextMesh>().text);
		Assert.Equal(-2.8f, Tab(1).position.x, 3);

		// Restoring removes the tab and clears the badge count, and the remaining tab moves back
		// to -5.
		Click(Tab0);
		Assert.True(hello.gameObject.activeSelf);
		Assert.False(hello.minimized);
		Assert.Equal(0, hello.numNotifications);
		Assert.Equal(1, bar.transform.childCount);
		Assert.Equal(-5f, Tab(0).position.x, 3);
	}

	[Fact]
	public void ShortcutOpensItsWindow()
	{
		Base();
		OSWindow notes = Window("Window_Notes", 0);
		notes.gameObject.SetActive(false);
		Shortcuts(null, notes, "Shortcut_Notes");
		Click(Shortcut0);
		Assert.True(notes.gameObject.activeSelf);
	}

	[Fact]
	public void ShortcutStoresAStartMinimizedWindowOnceAndFlashesWithNoMatch()
	{
		Animator flash = Base().GetComponent<Animator>();
		OSWindow mail = Window("Window_Mail", 0);
		mail.startMinimized = true;
		mail.gameObject.SetActive(false);
		Shortcuts(null, mail, "Shortcut_Mail", "Shortcut_Games");
		// A start-minimized window goes to the bar instead of opening. A second click adds no
		// second tab.
		Click(Shortcut0);
		Click(Shortcut0);
		Assert.False(mail.gameObject.activeSelf);
		Assert.Equal(1, bar.transform.childCount);
		Assert.Empty(flash.triggers);
		// The second shortcut has no window, so it triggers "flash".
		Click(new Vector2(-8, 2));
		Assert.Contains("flash", flash.triggers);
	}

	// The third core file's screen: the file at (0, 3); Yes (-1, 0), No (1, 0), Close (1, 1).
	GameObject CoreFileScreen()
	{
		Base();
		GameObject root = Scenes.Make("Screens", null, 0, 0, false);
		screen = Scenes.Make("ThirdCoreFileScreen", root);
		GameObject file = Scenes.Button("corefile_delete", screen, 0, 3);
		confirm = Scenes.Make("Confirm", screen, 0, 0, false);
		Scenes.Button("YesButton", confirm, -1, 0);
		Scenes.Button("NoButton", confirm, 1, 0);
		Scenes.Button("Close", confirm, 1, 1);
		deleting = Scenes.Make("Deleting", screen, 0, 0, false);
		// The auto-scroll runs as soon as the dialog is enabled. It reports to the delete screen
		// when its two lines are done.
		AutoScrollChatBox scroll = deleting.AddComponent<AutoScrollChatBox>();
		Scenes.Set(scroll, "runOnEnable", true);
		Scenes.Set(scroll, "messageReceiver", screen);
		Scenes.Set(scroll, "minTimeBetweenLines", 10);
		Scenes.Set(scroll, "maxTimeBetweenLines", 11);
		Scenes.Set(scroll, "lines", new List<string> { "DELETING", "DONE" });
		ThirdCoreFileDeleteScreen d = screen.AddComponent<ThirdCoreFileDeleteScreen>();
		Scenes.Set(d, "deleteShortcut", file);
		Scenes.Set(d, "confirmWindow", confirm);
		Scenes.Set(d, "deleteWindow", deleting);
		missing = Scenes.Make("CoreFileMissingScreen", root);
		root.AddComponent<ScreenSwitcher>().screens = new List<GameObject> { screen, missing };
		root.SetActive(true);
		Engine.Step();
		// The switcher shows the delete screen. Clicking the file at (0, 3) then opens the confirm
		// dialog.
		ScreenSwitcher.instance.SwitchToScreen("ThirdCoreFile");
		Click(new Vector2(0, 3));
		Assert.True(confirm.activeSelf);
		return file;
	}

	[Fact]
	public void YesDeletesTheThirdCoreFileAndShowsItMissing()
	{
		GameObject file = CoreFileScreen();
		// Yes hides the dialog, shows the deleting box and disables the file's collider. Within
		// 0.5 s "DONE" is newest and the box closes, and 2.5 s later the missing screen replaces
		// the delete screen.
		Click(new Vector2(-1, 0));
		Assert.False(confirm.activeSelf);
		Assert.True(deleting.activeSelf);
		Assert.False(file.GetComponent<BoxCollider2D>().enabled);
		Engine.Run(0.5f);
		Assert.Equal("DONE", deleting.GetComponent<ChatBox>().messages[0]);
		Assert.False(deleting.activeSelf);
		Engine.Run(2.5f);
		Assert.False(file.activeSelf);
		Assert.False(screen.activeSelf);
		Assert.True(missing.activeSelf);
	}

	[Theory]
	[InlineData(1, 0)]
	[InlineData(1, 1)]
	public void NoAndCloseCloseTheDeleteDialog(float x, float y)
	{
		GameObject file = CoreFileScreen();
		Click(new Vector2(x, y));
		Assert.False(confirm.activeSelf);
		Assert.False(deleting.activeSelf);
		Assert.True(file.GetComponent<BoxCollider2D>().enabled);
	}

	[Theory]
	[InlineData(false, "FriendlyStranger")]
	[InlineData(true, "Ann")]
	public void SteamPopupNamesTheFirstOnlineFriendOrAStranger(bool friends, string name)
	{
		Scenes.Audio();
		// With a SteamManager and friends, the away friend is skipped and the online one is named.
		// Without them the popup falls back to "FriendlyStranger" and no avatar.
		if (friends)
		{
			Scenes.Make("Steam").AddComponent<SteamManager>();
			SteamFriends.AddFriend("Bob", EPersonaState.k_EPersonaStateAway);
			SteamFriends.AddFriend("Ann", EPersonaState.k_EPersonaStateOnline);
		}
		GameObject p = Scenes.Make("SteamPopup", null, 0, 0, false);
		FakeSteamPopup popup = p.AddComponent<FakeSteamPopup>();
		TextMesh title = Scenes.Text("Name", p, "", false), text = Scenes.Text("Message", p, "", false);
		SpriteRenderer avatar = p.AddComponent<SpriteRenderer>();
		Scenes.Set(popup, "nameText", title);
		Scenes.Set(popup, "messageText", text);
		Scenes.Set(popup, "avatarSprite", avatar);
		Scenes.Set(popup, "popupAnim", p.AddComponent<Animation>());
		p.SetActive(true);
		popup.Initialize();
		popup.ShowMessage("hi there");
		// The name and message are wrapped in rich-text colour tags.
		Assert.Equal("<color=#509BB9FF>" + name + "</color> <color=#787878FF>says:</color>", title.text);
		Assert.Equal("<color=#909090FF>hi there</color>", text.text);
		Assert.True(p.GetComponent<Animation>().isPlaying);
		Assert.Equal(friends, avatar.sprite != null);
	}
}
