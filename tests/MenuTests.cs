using UnityEngine;
using Xunit;

public class MenuTests : World
{
	[Fact]
	public void ForewordLoadsSoundsThenAClickOpensTheMainMenu()
	{
		Application.LoadLevel("pre_menu");
		Transform bar = GameObject.Find("Bar").transform;
		Engine.Step();
		Engine.Step();
		Assert.Equal(2f / Scenes.ForewordSounds.Length, bar.localScale.x, 3);

		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("LoadBar"));
		Assert.Null(GameObject.Find("LoadingText"));
		Assert.NotNull(GameObject.Find("ContinueText"));
		Assert.Equal("pre_menu", Application.loadedLevelName);

		Click(Vector2.zero);
		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}
}
