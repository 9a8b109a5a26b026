// The start: plays the engine's part. Loads the first scene, runs frames until the loading is
// done, clicks through to the main menu, skips the logo and prints what is shown.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("pre_menu");
		while (Application.loadedLevelName == "pre_menu" && !GameObject.Find("ContinueText")) Engine.Step();

		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		while (Application.loadedLevelName != "main_menu") Engine.Step();

		Engine.Step();
		Input.SetKey(KeyCode.Space, true);
		Engine.Step();
		Input.SetKey(KeyCode.Space, false);
		Engine.Run(1.5f);

		Console.WriteLine("Loaded level: " + Application.loadedLevelName);
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			if (text.gameObject.activeInHierarchy) Console.WriteLine(text.text);
	}
}
