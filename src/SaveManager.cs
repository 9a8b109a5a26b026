using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps progress in PlayerPrefs. The options keys (PauseMenu's "options*") are never touched
/// here, so they survive every clear.
/// </summary>
public static class SaveManager
{
	private const string SCENE_KEY = "savedScene";
	private const string SCREEN_KEY = "savedScreen";
	private const string STRING_KEY = "savedString";
	private const string NAME_KEY = "playerName";
	private const string FLAGS_KEY = "progressFlags";
	private const string ACT_KEY = "actProgress";
	private const string PLAYTHROUGHS_KEY = "playthroughs";
	public const string TICKETS_KEY = "foundTickets";

	// The act buttons' scenes in order; a scene's act progress is its place here plus one.
	private static readonly List<string> ACT_SCENES = new List<string> {
		"game_PART1", "game_PART2", "game_PART3", "game_PART4", "game_PART5",
		"game_PART6", "game_PART8", "game_PART9", "game_PART10", "game_PART11"
	};

	public static string defaultStartScene = "game_PART1";

	/// <summary>
	/// Saves the scene as the one to continue in and loads it at its first screen.
	/// </summary>
	public static void DoSceneSwitch(string scene)
	{
		PlayerPrefs.SetString(SCENE_KEY, scene);
		PlayerPrefs.DeleteKey(SCREEN_KEY);
		ScreenSwitcher.loadedStartScreen = null;
		PlayerPrefs.SetInt(ACT_KEY, Mathf.Max(GetActProgress(), ACT_SCENES.IndexOf(scene) + 1));
		Application.LoadLevel(scene);
	}

	public static int GetActProgress()
	{
		return PlayerPrefs.GetInt(ACT_KEY);
	}

	public static void SaveGame()
	{
		if (!Application.loadedLevelName.StartsWith("game_")) return;

		PlayerPrefs.SetString(SCENE_KEY, Application.loadedLevelName);
		if (ScreenSwitcher.instance) PlayerPrefs.SetString(SCREEN_KEY, ScreenSwitcher.instance.GetCurrentScreen());
		foreach (KeyValuePair<GameData.SavedStringID, string> saved in GameData.savedStrings)
			PlayerPrefs.SetString(STRING_KEY + saved.Key, saved.Value);
		PlayerPrefs.SetString(NAME_KEY, GameData.playerName);

		// Stored as "name=1;name2=0;".
		string flags = string.Empty;
		foreach (KeyValuePair<string, bool> flag in GameManager.progressFlags)
			flags += flag.Key + "=" + (flag.Value ? 1 : 0) + ";";
		PlayerPrefs.SetString(FLAGS_KEY, flags);
	}

	public static bool SaveDataExists()
	{
		return PlayerPrefs.HasKey(SCENE_KEY);
	}

	/// <summary>
	/// Restores the saved game and loads its scene at its screen, or the default scene when none
	/// is saved.
	/// </summary>
	public static void LoadGame()
	{
		GameData.Reset();
		foreach (GameData.SavedStringID id in Enum.GetValues(typeof(GameData.SavedStringID)))
		{
			if (PlayerPrefs.HasKey(STRING_KEY + id)) GameData.savedStrings[id] = PlayerPrefs.GetString(STRING_KEY + id);
		}
		GameData.playerName = PlayerPrefs.GetString(NAME_KEY);

		GameManager.progressFlags.Clear();
		foreach (string flag in PlayerPrefs.GetString(FLAGS_KEY).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] pair = flag.Split('=');
			GameManager.progressFlags[pair[0]] = pair[1] == "1";
		}

		ScreenSwitcher.loadedStartScreen = PlayerPrefs.GetString(SCREEN_KEY);
		Application.LoadLevel(SaveDataExists() ? PlayerPrefs.GetString(SCENE_KEY) : defaultStartScene);
	}

	/// <summary>
	/// Forgets the game in progress; tickets, playthroughs, act progress and options stay.
	/// </summary>
	public static void ClearImpermanentGameData()
	{
		PlayerPrefs.DeleteKey(SCENE_KEY);
		PlayerPrefs.DeleteKey(SCREEN_KEY);
		PlayerPrefs.DeleteKey(NAME_KEY);
		PlayerPrefs.DeleteKey(FLAGS_KEY);
		foreach (GameData.SavedStringID id in Enum.GetValues(typeof(GameData.SavedStringID)))
			PlayerPrefs.DeleteKey(STRING_KEY + id);
		GameData.Reset();
		GameManager.progressFlags.Clear();
	}

	public static void ClearAllGameData()
	{
		ClearImpermanentGameData();
		PlayerPrefs.DeleteKey(ACT_KEY);
		PlayerPrefs.DeleteKey(PLAYTHROUGHS_KEY);
		PlayerPrefs.DeleteKey(TICKETS_KEY);
		TicketManager.foundTickets.Clear();
	}

	public static int GetNumPlaythroughs()
	{
		return PlayerPrefs.GetInt(PLAYTHROUGHS_KEY);
	}

	public static void AddPlaythrough()
	{
		PlayerPrefs.SetInt(PLAYTHROUGHS_KEY, GetNumPlaythroughs() + 1);
	}

	public static int GetNumTickets()
	{
		return PlayerPrefs.GetString(TICKETS_KEY).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
	}
}
