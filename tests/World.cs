using System.Collections.Generic;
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

	/// <summary>Sets serialized fields as a scene file would: field name, value, field name, value...</summary>
	protected static void Set(object target, params object[] fieldsAndValues)
	{
		for (int i = 0; i < fieldsAndValues.Length; i += 2) Scenes.Set(target, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
	}

	/// <summary>The names of the sound effects played so far (AudioController's second source).</summary>
	protected static List<string> PlayedSounds() => AudioController.Instance.GetComponents<AudioSource>()[1].playedClips.ConvertAll(c => c.name);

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
