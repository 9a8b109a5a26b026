using System;
using System.Collections.Generic;

/// <summary>
/// The running game's saved strings and player name; SaveManager stores and restores them.
/// </summary>
public static class GameData
{
	public enum SavedStringID { Null, BaphometAskedQuestions, WorldMapNodeName, ChatLog }

	public static Dictionary<SavedStringID, string> savedStrings = new Dictionary<SavedStringID, string>();
	public static string playerName = string.Empty;

	private static List<string> playerInput = new List<string>();

	static GameData()
	{
		Reset();
	}

	/// <summary>
	/// Every ID empty but the map's node, which starts at the map's first node.
	/// </summary>
	public static void Reset()
	{
		foreach (SavedStringID id in Enum.GetValues(typeof(SavedStringID)))
			savedStrings[id] = string.Empty;
		savedStrings[SavedStringID.WorldMapNodeName] = "StartNode";
		playerName = string.Empty;
	}

	public static void AppendPlayerInput(string input)
	{
		playerInput.Add(input);
	}
}
