/*
 * Debug command queries; each of the four returns false whatever input is given.
 */
using UnityEngine;
using DesignTools;

public class PIDebug : MonoBehaviour {

	public static bool SkipCommandPressed()
	{
		return false;
	}
	
	public static bool UnlockCommandPressed()
	{
		return false;
	}

	public static bool ForwardCommandPressed()
	{
		return false;
	}

	public static bool BackCommandPressed()
	{
		return false;
	}
}
