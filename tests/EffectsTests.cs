/*
 * Tests ScreenEffects and smaller visual components (red/blue text copies, blinking and typed
 * text, fades, sort orders, tallies, a progress bar, text helpers and the cursor) under the
 * simulated clock. They check light ranges, time scale, animation and sprite state, and positions
 * after set intervals. Fx builds the effects rig: cameras, glitch, melt bars and obscure sprite,
 * then ScreenEffects with its fields. Off and On are shared builders: Off makes an inactive
 * object, and On adds a component, sets its fields and only then activates it.
 */
using System.Collections.Generic;
using System.Linq;
using DesignTools;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using FX = DesignTools.ScreenEffectType;
using E = DesignTools.ScreenEffectEntry;
using Xunit;

public class EffectsTests : World
{
	/// <summary>
	/// The object is created inactive at the origin.
	/// </summary>
	internal static GameObject Off(string n, GameObject p = null) => Scenes.Make(n, p, 0, 0, false);

	/// <summary>
	/// f holds alternating field names and values. Activating after Set lets the component's
	/// startup see them.
	/// </summary>
	internal static T On<T>(GameObject g, params object[] f) where T : Component
	{
		T c = g.AddComponent<T>();
		Set(c, f);
		g.SetActive(true);
		return c;
	}

	internal static ScreenEffects Fx()
	{
		Scenes.Audio();
		// Both cameras get an Animation because the shake tests check that both are playing.
		Scenes.MainCamera().gameObject.AddComponent<Animation>();
		Scenes.Make("ScreenCamera").AddComponent<Animation>();
		GameObject g = Scenes.Make("glitch"), melt = Off("Melt"), ob = Scenes.Make("Obscure"), fx = Off("Fx");
		g.AddComponent<Animation>();
		g.AddComponent<SpriteRenderer>();
		// Three melt bars start hidden.
		for (int i = 0; i < 3; i++) Scenes.Make("bar", melt).AddComponent<SpriteRenderer>().enabled = false;
		ob.AddComponent<SpriteRenderer>().enabled = false;
		// Grey is the resting colour. QuickFlash must restore it.
		fx.AddComponent<SpriteRenderer>().color = Color.grey;
		fx.AddComponent<Animator>();
		return On<ScreenEffects>(fx, "screenLight", Scenes.Make("L").AddComponent<Light>(), "screenMelt", On<ScreenMeltEffect>(melt), "screenObscure", ob.AddComponent<ScreenObscureEffect>());
	}

	static Animation Anim(string n) => GameObject.Find(n).GetComponent<Animation>();
	static SpriteRenderer Sprite(string n) => GameObject.Find(n).GetComponent<SpriteRenderer>();

	[Fact]
	public void Flash()
	{
		ScreenEffects e = Fx();
		e.Flash();
		// A flash raises the light range to 45, and it is back to 35 after 0.12 s.
		Assert.Equal(new[] { "flash" }, e.GetComponent<Animator>().triggers);
		Assert.Contains("negate1", PlayedSounds());
		Assert.Equal(45, e.screenLight.range);
		Engine.Run(0.12f);
		Assert.Equal(35, e.screenLight.range);
	}

	[Fact]
	public void QuickFlashAndTimeStopSlowTime()
	{
		ScreenEffects e = Fx();
		// A quick flash sets the range to 55 and slows time to 0.05. Both are restored after 0.1
		// s, and TimeStop slows time the same way.
		e.QuickFlash();
		Assert.Equal(55, e.screenLight.range);
		Assert.Equal(0.05f, Time.timeScale);
		Engine.Run(0.1f);
		Assert.Equal(Color.grey, Sprite("Fx").color);
		Assert.Equal(35, e.screenLight.range);
		e.DoEffect(FX.TimeStop, true, 0);
		Assert.Equal(0.05f, Time.timeScale);
		Engine.Run(0.1f);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ShakesAndFlip()
	{
		ScreenEffects e = Fx();
		Transform cam = GameObject.Find("ScreenCamera").transform;
		e.DoEffect(FX.CamShake, true, 0.5f);
		e.CamShake(0.5f);
		// The flip turns ScreenCamera 180° about z. The camera is moved to (1, 1, 1) so the check
		// shows the shake's end puts it back at (0, 0, -10).
		e.ScreenFlip(0.5f);
		Assert.True(Anim("ScreenCamera").isPlaying && Anim("Main Camera").isPlaying);
		Assert.Equal(180, cam.eulerAngles.z, 2);
		cam.position = Vector3.one;
		Engine.Run(0.55f);
		Assert.False(Anim("ScreenCamera").isPlaying || Anim("Main Camera").isPlaying);
		Assert.Equal(new Vector3(0, 0, -10), cam.position);
		Assert.Equal(0, cam.eulerAngles.z, 2);
	}

	[Fact]
	public void Glitch()
	{
		// A 0.3 s glitch has stopped and its sprite is hidden by 0.35 s.
		Fx().DoEffect(FX.Glitch, true, 0.3f);
		Assert.Contains("glitch", PlayedSounds());
		Assert.True(Anim("glitch").isPlaying);
		Engine.Run(0.35f);
		Assert.False(Anim("glitch").isPlaying || Sprite("glitch").enabled);
	}

	[Fact]
	public void MeltStretchesEachBar()
	{
		Fx().DoEffect(FX.ScreenMelt, true, 0);
		Engine.Run(1);
		foreach (Transform bar in GameObject.Find("Melt").transform)
			Assert.InRange(bar.localScale.x, 2.95f, 6.95f);
	}

	[Fact]
	public void ObscureJumpsAround()
	{
		// In a 0.5 s obscure the sprite shows at 0.3 s. At 0.55 s the sprite and the effect
		// component are both off.
		Fx().ScreenObscure(0.5f);
		Transform o = GameObject.Find("Obscure").transform;
		Engine.Run(0.3f);
		Assert.True(Sprite("Obscure").enabled);
		Engine.Run(0.25f);
		Assert.False(Sprite("Obscure").enabled || o.GetComponent<ScreenObscureEffect>().enabled);
	}

	[Fact]
	public void BlurGrowsToTen()
	{
		Fx().BlurOut(20);
		var b = Camera.main.GetComponent<BlurOptimized>();
		Assert.NotNull(b.blurShader);
		Engine.Run(0.25f);
		// Blurring at 20 gives 0.25 × 20 = 5 at 0.25 s. A second later the size has stopped
		// between 10 and 10.4.
		Assert.Equal(5, b.blurSize, 1);
		Engine.Run(1);
		Assert.InRange(b.blurSize, 10, 10.4f);
	}

	[Fact]
	public void JitterByMagnitude()
	{
		ScreenEffects e = Fx();
		Transform cam = GameObject.Find("ScreenCamera").AddComponent<CameraJitter>().transform;
		Engine.Step();
		e.SetJitterMagnitude(100);
		var xs = new List<float>();
		for (int i = 0; i < 120; i++) { Engine.Step(); xs.Add(cam.position.x); }
		// At magnitude 100, the x position over 120 frames dips to between -1 and -0.5 and peaks
		// between 0.2 and 0.5. After the reset it settles near 0 within 2 s.
		Assert.InRange(xs.Min(), -1, -0.5f);
		Assert.InRange(xs.Max(), 0.2f, 0.5f);
		e.ResetJitterMagnitude();
		Engine.Run(2);
		Assert.InRange(cam.position.x, -0.0101f, 0.0051f);
	}

	[Fact]
	public void SequencerDebugKeyRunsItsSequencesEntriesInOrder()
	{
		ScreenEffects e = Fx();
		var s = Scenes.Make("Seq").AddComponent<ScreenEffectsSequencer>();
		s.debugKeysEnabled = true;
		s.sequences.Add(new ScreenEffectSequence { sequenceID = "flash", sequence = { new E { type = FX.StaticFlash } } });
		// The "cut" sequence starts the obscure and shake, waits 0.2 s, waits 0.3 s more, then
		// ends them, for 0.5 s in total. So they are still on at 0.45 s and off at 0.55 s.
		s.sequences.Add(new ScreenEffectSequence { sequenceID = "cut", messageReceiver = e.gameObject, sequence = {
			new E { messageID = "StartScreenObscure", type = FX.ScreenShake, startEffect = true, waitTimeAfter = 0.2f },
			new E { type = FX.Wait, length = 0.3f },
			new E { messageID = "EndScreenObscure", type = FX.ScreenShake, stopEffect = true } } });
		// Alpha2 runs the second sequence, the way Alpha1 would run the first.
		Press(KeyCode.Alpha2);
		Assert.True(Sprite("Obscure").enabled && Anim("ScreenCamera").isPlaying);
		Engine.Run(0.45f);
		Assert.True(Sprite("Obscure").enabled);
		Engine.Run(0.1f);
		Assert.False(Sprite("Obscure").enabled || Anim("ScreenCamera").isPlaying);
		s.debugKeysEnabled = false;
		// With debug keys off, Alpha1 no longer starts the first sequence, so no flash trigger
		// appears.
		Press(KeyCode.Alpha1);
		Assert.Empty(e.GetComponent<Animator>().triggers);
	}

	[Fact]
	public void ParticleTrailsShowOnOldParticlesAndStopBeforeTheyDie()
	{
		GameObject trail = Scenes.Make("Trail", null, 9, 9);
		trail.AddComponent<TrailRenderer>().enabled = false;
		var sparks = Scenes.Make("Sparks").AddComponent<ParticleSystem>();
		sparks.maxParticles = 2;
		sparks.gameObject.AddComponent<ParticleTrails>().trailPrefab = trail;
		// Both particles started with 3 s of life. The one with 1 s left gets a visible trail, and
		// the one with 0.05 s left gets a hidden trail.
		sparks.SetParticles(new[] {
			new ParticleSystem.Particle { position = new Vector3(1, 2), startLifetime = 3, lifetime = 1 },
			new ParticleSystem.Particle { position = new Vector3(4, 0), startLifetime = 3, lifetime = 0.05f } }, 2);
		Engine.Step();
		Engine.Step();
		// Single means exactly one cloned trail sits at each particle's position.
		TrailRenderer At(Vector3 p) => Object.FindObjectsOfType<TrailRenderer>().Single(t => t.name == "Trail(Clone)" && t.transform.position.Equals(p));
		Assert.True(At(new Vector3(1, 2)).enabled);
		Assert.False(At(new Vector3(4, 0)).enabled);
	}

	[Fact]
	public void RedBlueCopiesText()
	{
		Scenes.Make("M").AddComponent<MaterialHandler>();
		TextMesh t = Scenes.Text("T", null, "hi", false);
		var r = t.gameObject.AddComponent<RedBlueEffect>();
		// The first copy takes the first palette colour, and the second sits 0.03 units to the
		// left.
		Assert.Equal(MaterialHandler.instance.allColors[0], r.e1.GetComponent<TextMesh>().color);
		Assert.Equal(-0.03f, r.e2.transform.position.x, 3);
		t.text = "ho";
		r.UpdateEffect();
		Engine.Step();
		// After the text changes and is updated, the copies show the new text and are not
		// duplicated.
		Assert.Equal(2, t.transform.childCount);
		Assert.Equal("ho", r.e2.GetComponent<TextMesh>().text);
		r.Hide();
		Assert.False(r.e2.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void RedBlueSpriteRedOnlyBehind()
	{
		Scenes.Make("M").AddComponent<MaterialHandler>();
		GameObject g = Off("S");
		var s = g.AddComponent<SpriteRenderer>();
		s.sortingOrder = 7;
		s.color = new Color(1, 1, 1, 0.5f);
		// With showBlue off only the second copy exists. Behind a sprite at order 7 it gets order
		// 2, and it matches the source's 0.5 alpha.
		var r = On<RedBlueEffect>(g, "showBlue", false, "onBackLayer", true, "matchOpacity", true);
		s = r.e2.GetComponent<SpriteRenderer>();
		Assert.Null(r.e1);
		Assert.Equal(2, s.sortingOrder);
		Assert.Equal(0.5f, s.color.a);
	}

	[Fact]
	public void BlinkingText()
	{
		Scenes.Audio();
		TextMesh t = Scenes.Text("T", null, "PRESS", false);
		Scenes.Text("C", t.gameObject, "", false);
		t.gameObject.AddComponent<BlinkingText>();
		var rs = t.GetComponentsInChildren<Renderer>();
		// The text and its child are all hidden at 0.52 s and shown again at 1.04 s. One "blip1"
		// sound plays.
		Engine.Run(0.52f);
		Assert.All(rs, r => Assert.False(r.enabled));
		Engine.Run(0.52f);
		Assert.All(rs, r => Assert.True(r.enabled));
		Assert.Equal(new[] { "blip1" }, PlayedSounds());
	}

	[Fact]
	public void TypedTextTypesLocalizedLetters()
	{
		Scenes.Audio();
		Localization.CurrentLanguage = Localization.Language.German;
		var t = Scenes.Text("T", null, "", false).gameObject.AddComponent<TypedText>();
		TextMesh m = t.GetComponent<TextMesh>();
		// The first letter appears at once and the next by 0.12 s. The German result includes the
		// line break.
		t.TypeMessage("NEW GAME", "blip2");
		Assert.Equal("N", m.text);
		Engine.Run(0.12f);
		Assert.Equal("NE", m.text);
		Engine.Run(1.2f);
		Assert.Equal("NEUES\n SPIEL", m.text);
		Assert.False(t.typing);
		Assert.Equal(11, PlayedSounds().Count(n => n == "blip2"));
	}

	[Fact]
	public void BinaryColumnGrows()
	{
		var b = Scenes.Text("B", null, "", false).gameObject.AddComponent<BinaryColumn>();
		b.auto = true;
		// Four digits by two rows, each row made of 0s and 1s and ending in a newline.
		b.ExpandToSize(4, 2, 10);
		Engine.Run(1);
		Assert.Matches(@"^([01]{4}\n){2}$", b.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void StaggerFade()
	{
		GameObject g = Off("F");
		var s = g.AddComponent<SpriteRenderer>();
		// Three steps over 1.5 s: the alphas 0.6, 0.3 and 0 read at 0, 0.55 and 1.05 s fit 0.5 s
		// per step.
		On<StaggerFadeAlpha>(g, "fadeSteps", new List<float> { 0.6f, 0.3f, 0 }, "fadeTime", 1.5f, "fadeOnStart", true);
		Engine.Step();
		Assert.Equal(0.6f, s.color.a);
		Engine.Run(0.55f);
		Assert.Equal(0.3f, s.color.a);
		Engine.Run(0.5f);
		Assert.Equal(0, s.color.a);
	}

	[Fact]
	public void SortOrders()
	{
		var s = Scenes.Make("G").AddComponent<SpriteRenderer>();
		s.gameObject.AddComponent<GUILayer>().order = 4;
		var p = Scenes.Make("P").AddComponent<SortOrderParent>();
		var c = Scenes.Make("C", Scenes.Make("B", p.gameObject)).AddComponent<SpriteRenderer>();
		p.order = 10;
		p.dontDestroy = true;
		Engine.Step();
		// After one frame the GUILayer order 4 becomes sorting layer "GUI" at order 4, and the
		// GUILayer is removed.
		Assert.Equal("GUI4", s.sortingLayerName + s.sortingOrder);
		Assert.Null(s.GetComponent<GUILayer>());
		// With order 10 set before the first frame, ChangeOrder(5) leaves the grandchild sprite at
		// 15.
		p.ChangeOrder(5);
		Assert.Equal(15, c.sortingOrder);
	}

	[Fact]
	public void TallyGroupsOfFive()
	{
		GameObject board = Scenes.Make("Board"), t = Off("Tally", board);
		var marks = new List<GameObject>();
		for (int i = 1; i <= 5; i++) marks.Add(Scenes.Make("m" + i, t));
		// Twelve marks are 5 + 5 + 2. The first two groups each show mark m5 and the third shows
		// m2, with groups 2 units apart along x.
		On<TallyDisplay>(t, "tallyObjects", marks, "tallySpacing", new Vector2(2, 0)).DisplayTally(12);
		for (int i = 0; i < 3; i++)
		{
			Transform g = board.transform.GetChild(i);
			Assert.Equal(2f * i, g.localPosition.x);
			Assert.Equal(i < 2 ? "m5" : "m2", g.Cast<Transform>().Single(m => m.gameObject.activeSelf).name);
		}
	}

	[Fact]
	public void ProgressBarAndStringHelpers()
	{
		var b = Scenes.Make("Bar").AddComponent<ProgressBar>();
		b.pointer = Scenes.Make("Ptr", b.gameObject, 0, 1).transform;
		b.SetProgress(0.25f);
		// Progress 0.25 moves the pointer to x 2.25 and keeps its y of 1.
		Assert.Equal(new Vector3(2.25f, 1), b.pointer.localPosition);
		// At width 10 the break goes before the word that would pass the limit. A longer word is
		// not split.
		Assert.Equal("one two \nthree four", CustomString.AddCarriageReturns("one two three four", 10));
		Assert.Equal("one two \nthreefour", CustomString.AddCarriageReturns("one two threefour", 10));
		Assert.Equal("hi", CustomString.TrimStart("> hi", "> "));
		// Parsing ignores case and throws ArgumentException for an unknown name.
		Assert.Equal(Cursor.CursorType.Targeting, Enums.ParseEnum<Cursor.CursorType>("targeting"));
		Assert.Throws<System.ArgumentException>(() => Enums.ParseEnum<Cursor.CursorType>("aim"));
	}

	static Cursor Pointer()
	{
		Scenes.MainCamera();
		Scenes.Make("M").AddComponent<MaterialHandler>();
		GameObject c = Off("Cursor");
		c.AddComponent<SpriteRenderer>();
		c.AddComponent<RedBlueEffect>();
		// The targeting sprite is a child of the cursor. One frame runs so the cursor's startup
		// has happened.
		Cursor cur = On<Cursor>(c, "targetingCursor", Off("Target", c).AddComponent<SpriteRenderer>().gameObject);
		Engine.Step();
		return cur;
	}

	[Fact]
	public void CursorFollowsBlinksAndTargets()
	{
		Cursor c = Pointer();
		var s = c.GetComponent<SpriteRenderer>();
		// The system cursor is hidden. The sprite follows the mouse, is hidden while the button is
		// first held, and shows again by 0.1 s.
		Assert.False(UnityEngine.Cursor.visible);
		Input.mousePosition = new Vector3(3, 2);
		Input.SetMouseButton(0, true);
		Engine.Step();
		Assert.Equal(new Vector3(3, 2), c.transform.position);
		Assert.False(s.enabled);
		Engine.Run(0.1f);
		Assert.True(s.enabled);
		// Targeting hides the main sprite and shows the Target child. Default reverses both.
		c.SetCursorType(Cursor.CursorType.Targeting);
		Assert.False(s.enabled);
		Assert.NotNull(GameObject.Find("Cursor/Target"));
		c.SetCursorType(Cursor.CursorType.Default);
		Assert.True(s.enabled);
		Assert.Null(GameObject.Find("Cursor/Target"));
	}

	[Fact]
	public void CursorFocusForceAndBlockedZone()
	{
		Cursor c = Pointer();
		// A focus point at (-5, 0) from the origin turns the cursor to 60°.
		c.SetFocusPoint(new Vector2(-5, 0));
		Engine.Step();
		Assert.Equal(60, c.transform.eulerAngles.z, 1);
		// Forcing toward (2, 0) is gradual: after one second x is between 0.45 and 0.52.
		c.ForceToPosition(new Vector2(2, 0));
		Engine.Run(1);
		Assert.InRange(c.transform.position.x, 0.45f, 0.52f);
		c.StopForcing();
		c.blockedZone = Scenes.Make("Zone", null, 5, 0).AddComponent<BoxCollider2D>();
		// Inside the blocked zone at x 5 the cursor keeps its last x, 0.49. At x 7, outside the
		// zone, it follows the mouse again.
		Input.mousePosition = new Vector3(5, 0);
		Engine.Step();
		Assert.Equal(0.49f, c.transform.position.x, 2);
		Input.mousePosition = new Vector3(7, 0);
		Engine.Step();
		Assert.Equal(7, c.transform.position.x);
	}
}
