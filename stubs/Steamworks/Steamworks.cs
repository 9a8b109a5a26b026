// Stands in for the Steamworks.NET API: a local Steam client whose friends and achievements the host adds and reads.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public struct CSteamID
	{
		public ulong m_SteamID;
		public CSteamID(ulong id) { m_SteamID = id; }
	}

	public enum EFriendFlags { k_EFriendFlagImmediate = 0x04 }

	public enum EPersonaState { k_EPersonaStateOnline = 1, k_EPersonaStateAway = 3 }

	public static class SteamAPI
	{
		/// <summary>
		/// Always succeeds here, whereas the real SteamAPI.Init returns false when no Steam client
		/// is running.
		/// </summary>
		public static bool Init() { return true; }
		public static void Shutdown() { }
		public static void RunCallbacks() { }
	}

	public static class SteamFriends
	{
		const ulong FirstID = 76561197960265729UL;
		public static readonly List<(string name, EPersonaState state)> friends = new List<(string name, EPersonaState state)>();

		public static CSteamID AddFriend(string name, EPersonaState state)
		{
			friends.Add((name, state));
			return new CSteamID(FirstID + (ulong)friends.Count - 1);
		}

		/// <summary>
		/// The flags argument is ignored, and every added friend counts.
		/// </summary>
		public static int GetFriendCount(EFriendFlags iFriendFlags) { return friends.Count; }
		public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags) { return new CSteamID(FirstID + (ulong)iFriend); }
		public static string GetFriendPersonaName(CSteamID steamIDFriend) { return friends[(int)(steamIDFriend.m_SteamID - FirstID)].name; }
		public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend) { return friends[(int)(steamIDFriend.m_SteamID - FirstID)].state; }
		// Every friend has a blank 32x32 avatar; its image handle is the friend's index + 1 (0 means none).
		public static int GetSmallFriendAvatar(CSteamID steamIDFriend) { return (int)(steamIDFriend.m_SteamID - FirstID) + 1; }
	}

	public static class SteamUtils
	{
		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
		{
			if (iImage < 1 || iImage > SteamFriends.friends.Count || nDestBufferSize < 32 * 32 * 4) return false;
			Array.Clear(pubDest, 0, 32 * 32 * 4);
			return true;
		}
	}

	public static class SteamUserStats
	{
		public static readonly HashSet<string> achievements = new HashSet<string>();
		public static bool SetAchievement(string pchName) { achievements.Add(pchName); return true; }
		public static bool StoreStats() { return true; }
	}
}
