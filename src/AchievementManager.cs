/*
 * Unlocks Steam achievements by their enum names. Each Awake sets the shared instance, and an
 * unlock is skipped until SteamManager reports that Steam is initialized; otherwise the stats are
 * stored at once.
 */
using UnityEngine;
using Steamworks;

public class AchievementManager : MonoBehaviour
{
	public enum Achievement { ACH_FLASHBACK_1, ACH_FLASHBACK_2, ACH_FLASHBACK_3, ACH_FLASHBACK_4 }

	public static AchievementManager instance;

	void Awake()
	{
		instance = this;
	}

	public void UnlockAchievement(Achievement achievement)
	{
		if (!SteamManager.Initialized) return;
		SteamUserStats.SetAchievement(achievement.ToString());
		SteamUserStats.StoreStats();
	}
}
