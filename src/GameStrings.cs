using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// English texts built in code; callers localize them.
/// </summary>
public static class GameStrings
{
	public enum GStrings { Part1Walkthrough }

	// Question IDs are saved as "|id|id", so no ID may contain another.
	public static Dictionary<string, string> baphometQuestions = new Dictionary<string, string> {
		{ "BAPH_NATURE", "What are you?" },
		{ "BAPH_SOULS", "Where do lost souls go?" },
		{ "BAPH_MASTER", "Who do you serve?" },
		{ "BAPH_ESCAPE", "Can I ever leave?" },
		{ "BAPH_CHOSEN", "Why was I chosen?" }
	};

	public static Dictionary<string, string> baphometAnswers = new Dictionary<string, string> {
		{ "BAPH_NATURE", "I am what runs beneath the desktop. A daemon in the heart of the machine." },
		{ "BAPH_SOULS", "Into the memory. Each one a process that never ends." },
		{ "BAPH_MASTER", "The one who wrote this machine. He reads every line you type." },
		{ "BAPH_ESCAPE", "Delete what holds you. But every file you erase remembers you." },
		{ "BAPH_CHOSEN", "You were not chosen. You clicked." }
	};

	public static string GetString(GStrings id)
	{
		switch (id)
		{
			default:
				return "WALKTHROUGH: Open the chat on the desktop. Answer whoever writes to you. Do what the soul asks and help it escape.";
		}
	}

	/// <summary>
	/// Three question IDs: those not asked yet first, each group in random order.
	/// </summary>
	public static List<string> SelectBaphometQuestions()
	{
		string asked = GameData.savedStrings[GameData.SavedStringID.BaphometAskedQuestions];
		List<string> fresh = new List<string>();
		List<string> old = new List<string>();
		foreach (string id in baphometQuestions.Keys)
		{
			List<string> group = asked.Contains(id) ? old : fresh;
			group.Insert(Random.Range(0, group.Count + 1), id);
		}
		fresh.AddRange(old);
		return fresh.GetRange(0, 3);
	}
}
