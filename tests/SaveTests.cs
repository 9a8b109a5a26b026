/*
 * Checks what SaveManager keeps and restores: a game scene's progress saved on a screen switch,
 * found tickets across managers, and which data survives clearing the impermanent game data. The
 * tests wipe static state by hand to mimic a new run. They then reload through the main menu or
 * LoadGame and read the values back.
 */
using UnityEngine;
using Xunit;

public class SaveTests : World
{
	static void GameScene()
	{
		// The root stays inactive until the screens and the ticket manager are added, so the
		// switcher starts with its list already filled.
		GameObject root = Scenes.Make("Game", null, 0f, 0f, false);
		ScreenSwitcher switcher = root.AddComponent<ScreenSwitcher>();
		switcher.screens.Add(Scenes.Make("IntroScreen", root));
		switcher.screens.Add(Scenes.Make("DesktopScreen", root));
		root.AddComponent<TicketManager>();
		root.SetActive(true);
	}

	[Fact]
	public void ProgressSavedOnAScreenSwitchComesBackWithTheMainMenusContinue()
	{
		Engine.scenes["game_PART2"] = GameScene;
		Application.LoadLevel("game_PART2");
		Engine.Step();
		TicketManager.instance.CheckFindTicket(4);
		GameData.savedStrings[GameData.SavedStringID.ChatLog] = "hi";
		GameData.playerName = "Ann";
		GameManager.progressFlags["Key"] = true;
		GameManager.progressFlags["Door"] = false;
		// The switch is where progress is saved, so everything set above must be written by it.
		ScreenSwitcher.instance.SwitchToScreen("Desktop");

		// Clearing the statics by hand mimics a restart, so the values checked below can only come
		// from the save.
		GameData.Reset();
		GameManager.progressFlags.Clear();
		TicketManager.foundTickets.Clear();
		Application.LoadLevel("main_menu");
		Engine.Step();
		GameObject.Find("MainMenu").SendMessage("SwitchScenes");
		Engine.Step();
		Assert.Equal("game_PART2", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("DesktopScreen"));
		// GameObject.Find skips inactive objects, so Null here means the intro screen is inactive,
		// not missing.
		Assert.Null(GameObject.Find("IntroScreen"));
		Assert.Equal("hi", GameData.savedStrings[GameData.SavedStringID.ChatLog]);
		Assert.Equal("Ann", GameData.playerName);
		Assert.True(GameManager.progressFlags["Key"]);
		Assert.False(GameManager.progressFlags["Door"]);
		Assert.True(TicketManager.instance.IsTicketFound(4));
	}

	[Fact]
	public void ATicketIsFoundOnceAndANewManagerSeesAll24()
	{
		TicketManager tickets = Scenes.Make("Tickets").AddComponent<TicketManager>();
		tickets.CheckFindTicket(3);
		// A repeated id is counted once.
		tickets.CheckFindTicket(3);
		Assert.Equal(1, SaveManager.GetNumTickets());
		for (int id = 1; id < 24; id++) tickets.CheckFindTicket(id);
		Assert.False(tickets.AllTicketsFound());
		tickets.CheckFindTicket(24);
		// Emptying the static set makes the new manager read the saved tickets in order to see all
		// 24.
		TicketManager.foundTickets.Clear();
		Assert.True(Scenes.Make("Tickets2").AddComponent<TicketManager>().AllTicketsFound());
	}

	[Fact]
	public void ClearingTheGameInProgressKeepsTicketsPlaythroughsActProgressAndOptions()
	{
		Application.LoadLevel("credits");
		// Saving in the credits scene writes nothing.
		SaveManager.SaveGame();
		Assert.False(SaveManager.SaveDataExists());

		// Switching to game_PART4 sets the act progress to 4, which the clear below keeps.
		SaveManager.DoSceneSwitch("game_PART4");
		PlayerPrefs.SetString(SaveManager.TICKETS_KEY, "2");
		PlayerPrefs.SetInt("playthroughs", 2);
		PlayerPrefs.SetInt(PauseMenu.GRAPHICS_PREFSID, 0);
		GameData.playerName = "Ann";
		GameManager.progressFlags["Key"] = true;
		SaveManager.SaveGame();
		SaveManager.ClearImpermanentGameData();
		Assert.False(SaveManager.SaveDataExists());
		Assert.Empty(GameManager.progressFlags);
		// The clear resets the map position to StartNode instead of leaving it empty.
		Assert.Equal("StartNode", GameData.savedStrings[GameData.SavedStringID.WorldMapNodeName]);
		Assert.Equal(1, SaveManager.GetNumTickets());
		Assert.Equal(2, SaveManager.GetNumPlaythroughs());
		Assert.Equal(4, SaveManager.GetActProgress());
		Assert.True(PlayerPrefs.HasKey(PauseMenu.GRAPHICS_PREFSID));

		SaveManager.LoadGame();
		// With no save left, LoadGame starts at game_PART1 with an empty player name.
		Assert.Equal("game_PART1", Application.loadedLevelName);
		Assert.Equal("", GameData.playerName);
	}
}
