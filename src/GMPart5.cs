using UnityEngine;

/// <summary>
/// The world map act: returning to the map screen finishes the level that was left.
/// </summary>
public class GMPart5 : GameManager
{
	/// <summary>
	/// Named after the map's section children, in their order.
	/// </summary>
	public enum UnlockableMapSection
	{
		Section1, Section2, Section3, Section4, Section5, Section6, Section7,
		Section8, Section9, Section10, Section11, Section12, Section13
	}

	// Set by a level that was won; cleared once the map has read it.
	public static bool levelSuccessFlag;

	public override void OnScreenSwitch(string screen)
	{
		if (screen == "WorldMap")
		{
			// Sections unlocked before (a continued game) show again.
			foreach (GameObject section in WorldMapController.instance.mapSections)
				if (progressFlags.ContainsKey(section.name) && progressFlags[section.name]) section.SetActive(true);
			WorldMapController.instance.OnReturnFromLevel();
			levelSuccessFlag = false;
		}
	}
}
