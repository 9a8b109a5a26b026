using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from an empty world, as a fresh launch of the game would.</summary>
public abstract class World
{
	protected World()
	{
		Engine.Reset();
		SaveManager.ClearAllGameData();
		PauseMenu.paused = false;
		ScreenSwitcher.loadedStartScreen = null;
		Localization.Initialize();
		Localization.CurrentLanguage = Localization.Language.English;
		Scenes.Register();
	}

	protected static void Click(Vector2 at)
	{
		Input.mousePosition = at;
		Engine.Step();
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	protected static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Step();
		Input.SetKey(key, false);
		Engine.Step();
	}
}
