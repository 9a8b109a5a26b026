using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A scene's game logic; subclasses react to screen switches. Progress flags are saved with the
/// game.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	public static Dictionary<string, bool> progressFlags = new Dictionary<string, bool>();

	void Awake()
	{
		instance = this;
	}

	public virtual void OnScreenSwitch(string screen)
	{
	}

	public virtual void DraggableGoalReached(GameObject draggable)
	{
		progressFlags[draggable.name] = true;
	}
}
