/*
 * Checks small movement, input, audio and effect components one at a time. Each runs on objects
 * built for the case for a fixed time, and the results are compared to the expected values. Static
 * helpers come from EffectsTests through the static import.
 */
using UnityEngine;
using Xunit;
using static EffectsTests;

public class MoverTests : World
{
	/// <summary>
	/// Keeps whatever InputHandler last sent by message, a swipe direction or a tapped transform,
	/// so the test can read it.
	/// </summary>
	class Got : MonoBehaviour { public object v; void InputSwipe(Vector2 d) { v = d; } void ButtonPress(Transform t) { v = t; } }

	[Fact]
	public void ParallaxScrolls()
	{
		GameObject p = Off("P"), bg = Scenes.Make("BG", p);
		bg.AddComponent<MeshRenderer>();
		bg.AddComponent<ScrollingTexture>();
		On<ParallaxBackground>(p);
		Engine.Run(1);
		// One second of scrolling moves the child's texture offset to 0.04.
		Assert.Equal(0.04f, bg.GetComponent<Renderer>().material.mainTextureOffset.x, 3);
	}

	[Fact]
	public void SinWaveSwings()
	{
		Transform t = Scenes.Make("W", null, 1, 2).transform;
		t.gameObject.AddComponent<SinWaveMovement>();
		Engine.Run(1.5f);
		// Starting from x 1, the object reaches 1.997 after 1.5 seconds and is back near 0 after
		// 4.7.
		Assert.Equal(1.997f, t.localPosition.x, 3);
		Engine.Run(3.2f);
		Assert.Equal(0, t.localPosition.x, 2);
	}

	[Fact]
	public void SpinAndShowcaseCam()
	{
		var s = Scenes.Make("S").AddComponent<SpinningTransform>();
		s.speed = 90;
		var c = Scenes.Make("C").AddComponent<showcasecam>();
		c.transform.position = new Vector3(0, 0, -10);
		c.rotationPoint = s.transform;
		Engine.Run(4.5f);
		// 90 degrees per second for 4.5 seconds is 405, read back as 45; the camera orbiting the
		// spinner ends at x -10.
		Assert.Equal(45, s.transform.eulerAngles.z, 1);
		Assert.Equal(-10, c.transform.position.x, 2);
	}

	[Fact]
	public void MouseLookClampsPitch()
	{
		Transform h = Scenes.Make("H").AddComponent<MouseLook>().transform;
		Input.SetAxis("Mouse X", 1);
		Input.SetAxis("Mouse Y", 1);
		Engine.Run(1 / 6f);
		// x 300 is a pitch of -60, kept there although the 150-degree yaw shows the mouse moved
		// far enough for more.
		Assert.Equal(300, h.eulerAngles.x, 1);
		Assert.Equal(150, h.eulerAngles.y, 1);
	}

	[Fact]
	public void VolumeByMouseDistance()
	{
		Scenes.MainCamera();
		var a = Scenes.Make("A", null, 1, 0).AddComponent<AudioSource>();
		a.gameObject.AddComponent<VolumeProximity>();
		Engine.Step();
		// The mouse at the origin, one unit from the source, gives 0.717; at x 7 the volume drops
		// to 0.
		Assert.Equal(0.717f, a.volume, 3);
		Input.mousePosition = new Vector3(7, 0);
		Engine.Step();
		Assert.Equal(0, a.volume);
	}

	[Fact]
	public void ParticleTrailsAndCleanup()
	{
		GameObject trail = Scenes.Make("Trail");
		trail.AddComponent<TrailRenderer>();
		var ps = Scenes.Make("PS").AddComponent<ParticleSystem>();
		ps.maxParticles = 3;
		ps.gameObject.AddComponent<ParticleTrails>().trailPrefab = trail;
		ps.gameObject.AddComponent<ParticleCleanup>();
		ps.Play();
		Engine.Run(0.1f);
		var all = Object.FindObjectsOfType<TrailRenderer>();
		// Three particles plus the template give four trails, of which one is enabled; after Stop
		// one frame removes the system.
		Assert.Equal(4, all.Length);
		Assert.Single(all, r => r.enabled);
		ps.Stop();
		Engine.Step();
		Assert.Null(GameObject.Find("PS"));
	}

	[Fact]
	public void TapAndSwipe()
	{
		Scenes.MainCamera();
		Transform box = Scenes.Make("Box").AddComponent<BoxCollider>().transform;
		// The box sits one unit in front of the camera, so a click at the origin taps it.
		box.position = Vector3.forward;
		var h = Scenes.Make("In").AddComponent<InputHandler>();
		var got = h.gameObject.AddComponent<Got>();
		Click(Vector2.zero);
		Assert.Equal(box, got.v);
		Input.SetMouseButton(0, true);
		Engine.Step();
		// Dragging 150 units left with the button held reports the swipe (1, 0).
		Input.mousePosition = new Vector3(-150, 0);
		Engine.Step();
		Assert.Equal(new Vector2(1, 0), got.v);
	}

	[Theory]
	[InlineData("game_PART2", 0.75f)]
	[InlineData("game_PART9", 0.8f)]
	[InlineData("game_PART7", 1f)]
	public void SceneLightByScene(string scene, float green)
	{
		Application.LoadLevel(scene);
		Scenes.Make("M").AddComponent<MaterialHandler>();
		var c = Scenes.Make("L").AddComponent<Light>().gameObject.AddComponent<ColorSceneLight>();
		Engine.Step();
		// ResetColor restores the scene's own light colour, identified here by its green value.
		c.SetColor(Color.black);
		c.ResetColor();
		Assert.Equal(green, c.GetComponent<Light>().color.g);
	}

	[Fact]
	public void Wings()
	{
		Fx();
		GameObject p = Off("P");
		foreach (string w in new[] { "wing", "wing2" }) Scenes.Make(w, p).AddComponent<RedBlueEffect>();
		var ps = Scenes.Make("D", p).AddComponent<ParticleSystem>();
		ps.enableEmission = false;
		// Unfurling starts the particles; full extension stops them, slows time to 0.05 and plays
		// the glitch sound.
		On<PonyWingsAnim>(p).SendMessage("OnUnfurlStart");
		Assert.True(ps.enableEmission);
		p.SendMessage("OnFullExtend");
		Assert.False(ps.enableEmission);
		Assert.Equal(0.05f, Time.timeScale);
		Assert.Contains("glitch", PlayedSounds());
	}

	[Fact]
	public void AnimMethodsEvents()
	{
		Scenes.Audio();
		GameObject t = Scenes.Make("T", Scenes.Make("TP")), a = Off("A");
		t.AddComponent<AnimMethods>();
		On<AnimMethods>(a, "messageTarget", t);
		a.SendMessage("PlaySound", "blip2");
		// Sending "Destroy" to the target also removes its parent TP, as shown one frame later.
		a.SendMessage("SendMessageToTarget", "Destroy");
		Engine.Step();
		Assert.Contains("blip2", PlayedSounds());
		Assert.Null(GameObject.Find("TP"));
		a.SendMessage("ChangeScenes", "game_PART3");
		Assert.Equal("game_PART3", Application.loadedLevelName);
	}

	[Fact]
	public void Reinstantiate()
	{
		var r = Scenes.Make("X", Scenes.Make("R")).AddComponent<ReinstantiableObject>();
		Engine.Step();
		// The clone exists after the first frame and is kept inactive.
		GameObject clone = r.instantiableClone;
		r.transform.position = Vector3.one;
		// The replacement appears at R/X at the zero position, although the old object had moved
		// to one, and it keeps the same clone reference.
		r.Reinstantiate();
		Engine.Step();
		Transform again = GameObject.Find("R/X").transform;
		Assert.True(r == null && !clone.activeSelf);
		Assert.Equal(Vector3.zero, again.position);
		Assert.Same(clone, again.GetComponent<ReinstantiableObject>().instantiableClone);
	}
}
