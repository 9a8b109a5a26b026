/*
 * Drives the finale screen, its boss, ponies, souls and nearby screens through the simulated
 * engine and checks their timed behaviour. Stage supplies static builders: Go makes a named object
 * under an optional parent, Fx creates the shared audio, camera, material and effect objects that
 * components look up by name, Hit places a trigger box, Talk attaches dialogue sequences, and
 * Screens wraps objects in a switcher. FinaleTests.Finale assembles the whole finale hierarchy and
 * fills the components' named members through the inherited Set helper. At then jumps the music
 * loop to a fraction of its length, so tests reach milestones without playing the whole loop.
 */
using System.Collections.Generic;
using System.Linq;
using DesignTools;
using UnityEngine;
using Xunit;

/// <summary>
/// Every helper is static and creates objects in the running engine at once, so callers must build
/// dependencies before the components that look them up.
/// </summary>
public abstract class Stage : World
{
	/// <summary>
	/// Passing on: false builds the object inactive, so its components can be configured before
	/// they wake on activation.
	/// </summary>
	protected static GameObject Go(string n, GameObject p = null, float x = 0, float y = 0, bool on = true) => Scenes.Make(n, p, x, y, on);
	protected static T Add<T>(string n, GameObject p = null) where T : Component => Go(n, p).AddComponent<T>();
	/// <summary>
	/// Counts the "flash" triggers on the Fx Animator; Fx must have run first, or GameObject.Find
	/// returns null.
	/// </summary>
	protected static int Flashes() => GameObject.Find("Fx").GetComponent<Animator>().triggers.Count(t => t == "flash");

	/// <summary>
	/// Fx is built inactive and activated only after ScreenEffects has its screenLight, so
	/// ScreenEffects wakes with the light already assigned.
	/// </summary>
	protected static void Fx()
	{
		Scenes.Audio(); Scenes.MainCamera(); Add<MaterialHandler>("M");
		Add<Animation>("ScreenCamera");
		Add<Animation>("glitch").gameObject.AddComponent<SpriteRenderer>();
		var g = Go("Fx", on: false);
		g.AddComponent<SpriteRenderer>(); g.AddComponent<Animator>();
		g.AddComponent<ScreenEffects>().screenLight = Add<Light>("L");
		g.SetActive(true);
	}

	/// <summary>
	/// The tests identify the hitter by the box's name or tag; d3 picks a 3D BoxCollider instead of
	/// the 2D one.
	/// </summary>
	protected static GameObject Hit(string n, Vector3 at, bool d3 = false)
	{
		var g = Go(n);
		g.transform.position = at;
		if (d3) g.AddComponent<BoxCollider>().isTrigger = true; else g.AddComponent<BoxCollider2D>().isTrigger = true;
		return g;
	}

	protected static DialogueSequencer Talk(GameObject g, params string[] ids)
	{
		var d = g.AddComponent<DialogueSequencer>();
		// Each id gets one sequence with a single entry that waits 0.5 seconds and sends its
		// messages back to g.
		foreach (var id in ids) d.sequences.Add(new DialogueSequence { sequenceID = id, messageReceiver = g, sequence = { new DialogueEntry { waitTimeAfter = 0.5f } } });
		return d;
	}

	protected static List<GameObject> Screens(params string[] names)
	{
		// The switcher and every screen are built inactive and the switcher is activated last, so
		// it sees the full list when it wakes; the returned list is the switcher's own.
		var sw = Go("Switcher", on: false).AddComponent<ScreenSwitcher>();
		foreach (var n in names) sw.screens.Add(Go(n, on: false));
		sw.gameObject.SetActive(true);
		return sw.screens;
	}
}

public class FinaleTests : Stage
{
	GameObject boss, louey, mid, fore, fly, enemies, bgPony, flyPony, pony, follower;
	PITextMesh souls, progress;
	/// <summary>
	/// Four distinct sprites; the tests compare them by reference to check the order in which the
	/// screen cracks.
	/// </summary>
	List<Sprite> cracks = Enumerable.Range(0, 4).Select(i => new Sprite()).ToList();
	SpriteRenderer screen;
	UberSatan Boss => boss.GetComponent<UberSatan>();
	/// <summary>
	/// Parses the text before the first space of the souls-lost label, so a label starting "3 "
	/// gives 3.
	/// </summary>
	int Lost => int.Parse(souls.Text.Split(' ')[0]);

	static PITextMesh Label(string n, GameObject p) { var g = Go(n, p); g.AddComponent<TextMesh>(); return g.AddComponent<PITextMesh>(); }

	/// <summary>
	/// The pony is built inactive with a collider, head, body and death particles; only
	/// MidFlyingPony also gets a wings Animator.
	/// </summary>
	static GameObject Pony<T>(string n, GameObject p, float x, float y) where T : Component
	{
		var g = Go(n, p, x, y, false);
		g.AddComponent<BoxCollider2D>();
		T c = g.AddComponent<T>();
		Set(c, "ponyHead", Go("Head", g), "body", Add<SpriteRenderer>("Body", g).gameObject, "deathParticles", Add<ParticleSystem>("P", g));
		if (c is MidFlyingPony) Set(c, "wingsAnim", Add<Animator>("Wings", g));
		return g;
	}

	/// <summary>
	/// Registers g with Resources under its name and activates it; the spawned copies then carry
	/// the "(Clone)" suffix the tests search for.
	/// </summary>
	static GameObject Prefab(GameObject g) { Resources.Add(g.name, g); g.SetActive(true); return g; }

	/// <summary>
	/// With show false, the root stays inactive so a screen switcher can activate it later.
	/// Otherwise the root is activated and three seconds run, by which time the intro has moved the
	/// pony to x -5.7.
	/// </summary>
	FinaleScreen Finale(bool show = true)
	{
		Fx();
		var r = Go("Finale", on: false);
		var f = r.AddComponent<FinaleScreen>();
		Talk(r, "In", "Out", "Summon", "Louey", "Freak", "Fine");
		pony = Go("Pony", r, -20, -3);
		pony.AddComponent<BoxCollider2D>();
		follower = Go("Follower", r, -30, -3);
		var files = Add<FileSpawner>("Files", r);
		// The obstacle template sits inactive at x 20; a "FileObstacle(Clone)" is expected once
		// the screen starts.
		Set(files, "obstacle", Go("FileObstacle", files.gameObject, 20, -3, false).AddComponent<FileObstacle>().gameObject);
		boss = Go("UberSatan", r, 0, 4, false);
		boss.AddComponent<BoxCollider2D>();
		Set(boss.AddComponent<UberSatan>(), "anim", boss.AddComponent<Animator>(), "groundSpikeObject", Go("Spike", r, 0, 0, false));
		louey = Go("Louey", r, 0, 1, false);
		louey.AddComponent<BoxCollider2D>();
		var bg = Add<BackgroundPonies>("BgPonies", r);
		bgPony = Pony<BackgroundPony>("BgPony", bg.gameObject, 5, -2);
		// One live background pony plus a registered prefab that the tests expect to be cloned
		// when a pony dies.
		Set(bg, "bgPonies", new List<BackgroundPony> { bgPony.GetComponent<BackgroundPony>() }, "bgPonyPrefab", Prefab(Pony<BackgroundPony>("BgPony", null, 5, -2)));
		var midFly = Go("MidFly", r, 0, 0, false);
		var flyers = midFly.AddComponent<MidFlyingPonies>();
		flyPony = Pony<MidFlyingPony>("FlyPony", midFly, -20, 1);
		// The pony is active, but it stays out of the hierarchy until the 0.12 milestone activates
		// its parent group.
		flyPony.SetActive(true);
		Set(flyers, "initialPony", flyPony, "flyingPonyPrefab", Prefab(Pony<MidFlyingPony>("FlyPony", null, -12, 1)));
		var souler = Add<SoulSpawner>("Souls", r);
		Set(souler, "bgPonies", bg, "flyingPonies", flyers, "escapingSoulPrefab", Prefab(Go("Soul", null, 0, 0, false)));
		// The hills and missing-texture objects are found by name later: at 0.88 the hills are
		// gone and missingtexture2 is enabled.
		Go("world_hills1"); Go("world_hills2");
		Add<SpriteRenderer>("missingtexture1").enabled = false;
		Add<SpriteRenderer>("missingtexture2").enabled = false;
		// All members are assigned while the root is inactive, so FinaleScreen has them when it
		// wakes.
		Set(f, "mainPony", pony.AddComponent<Pony>(), "followerPonies", new List<FollowingPony> { follower.AddComponent<FollowingPony>() },
			"finalePonies", r.AddComponent<FinalePonies>(), "fileSpawner", files, "uberSatan", Boss, "zombieLouey", louey.AddComponent<ZombieLouey>(),
			"deletingEnemies", enemies = Go("Enemies", r, on: false), "progressBar", Go("Bar", r).transform,
			"progressText", progress = Label("Progress", r), "soulsLostText", souls = Label("SoulsLost", r), "bgPonies", bg,
			"midgroundPonies", mid = Go("Mid", r, on: false), "foregroundPonies", fore = Go("Fore", r, on: false),
			"flyingPonies", fly = Go("Fly", r, on: false), "midgroundFlyingPonies", midFly, "rainParticles", Add<ParticleSystem>("Rain", r),
			"screenCrackSprites", cracks, "screen", screen = Add<SpriteRenderer>("Screen", r), "fadeScreen", Add<Animation>("Fade", r), "soulSpawner", souler);
		if (!show) return f;
		r.SetActive(true);
		Engine.Run(3f);
		return f;
	}

	/// <summary>
	/// Starts the loop if it is stopped, then sets its time to p × 334.9, e.g. 0.28 gives 93.772.
	/// One step then lets the milestones that read the new time fire.
	/// </summary>
	static void At(float p)
	{
		var loop = AudioController.Instance.GetComponent<AudioSource>();
		if (!loop.isPlaying) loop.Play();
		loop.time = p * 334.9f;
		Engine.Step();
	}

	/// <summary>
	/// After the intro, jumping lifts the pony above zero and it lands back at -3 within 1.3
	/// seconds; an enemy overlapping it pushes it above 1 and fires one flash.
	/// </summary>
	[Fact]
	public void IntroDropsPoniesJumpAndAnEnemyResetsThePlayer()
	{
		Finale();
		var t = pony.transform;
		Assert.Equal(new Vector3(-5.7f, -3f, 0f), t.position);
		Assert.Equal(-16.2f, follower.transform.position.x, 3);
		Assert.Equal(0, Lost);
		Input.SetButton("Jump", true);
		Engine.Run(0.3f);
		Assert.True(t.position.y > 0f);
		Engine.Run(1f);
		Assert.Equal(-3f, t.position.y);
		Hit("Enemy", t.position);
		Engine.Step();
		Assert.True(t.position.y > 1f);
		Assert.Equal(1, Flashes());
	}

	/// <summary>
	/// Moves the loop forward through increasing fractions, checking each milestone once in order,
	/// from the midground ponies to the scene change.
	/// </summary>
	[Fact]
	public void MilestonesFollowTheLoopOnceEachThenPart12Loads()
	{
		Finale();
		Assert.NotNull(GameObject.Find("FileObstacle(Clone)"));
		At(0.03f);
		Assert.True(mid.activeSelf && !bgPony.activeSelf);
		At(0.05f);
		var t = bgPony.transform;
		// By 0.05 the background pony has been moved to about x -25, checked to zero decimals.
		Assert.Equal(-25f, t.position.x, 0);
		Hit("LongJump", t.position);
		Engine.Run(0.5f);
		Assert.True(t.position.y > 3f);
		At(0.11f);
		Assert.True(fore.activeSelf && !fly.activeSelf);
		At(0.12f);
		Assert.True(fly.activeSelf && flyPony.activeInHierarchy);
		At(0.16f);
		Assert.True(enemies.activeSelf);
		At(0.28f);
		Assert.EndsWith("28.00% COMPLETE", progress.Text);
		Assert.False(boss.activeSelf);
		// The boss is still inactive at 0.28 and appears within the next 0.6 seconds.
		Engine.Run(0.6f);
		Assert.True(boss.activeSelf);
		At(0.52f);
		Assert.True(GameObject.Find("Rain").GetComponent<ParticleSystem>().isPlaying);
		At(0.54f);
		Assert.False(louey.activeSelf);
		Engine.Run(1.1f);
		Assert.True(louey.activeSelf);
		At(0.81f);
		Assert.Same(cracks[0], screen.sprite);
		At(0.83f);
		Engine.Run(0.6f);
		// A destroyed Unity object compares equal to null through Unity's overloaded ==, while
		// Assert.Null would still see the live reference; the boss and pony checks below rely on
		// the same rule.
		Assert.True(louey == null);
		At(0.86f);
		Assert.Same(cracks[1], screen.sprite);
		At(0.88f);
		Assert.Null(GameObject.Find("world_hills1"));
		Assert.True(GameObject.Find("missingtexture2").GetComponent<SpriteRenderer>().enabled);
		At(0.91f);
		Assert.Same(cracks[2], screen.sprite);
		Engine.Run(5.6f);
		Assert.True(boss == null);
		At(0.951f);
		Assert.Same(cracks[3], screen.sprite);
		Assert.False(GameObject.Find("Files").GetComponent<FileSpawner>().spawnObstacles);
		At(0.961f);
		Engine.Run(1.35f);
		// The last background pony turns the handler's red first, and is destroyed and leaves a
		// soul clone a tenth of a second later.
		Assert.Equal(MaterialHandler.instance.red, bgPony.GetComponentInChildren<SpriteRenderer>().color);
		Engine.Run(0.1f);
		Assert.True(bgPony == null);
		Assert.NotNull(GameObject.Find("Soul(Clone)"));
		At(0.99f);
		Assert.True(GameObject.Find("Fade").GetComponent<Animation>().isPlaying);
		// By 0.99 the glitch sound has played exactly twice.
		Assert.Equal(2, PlayedSounds().Count(n => n == "glitch"));
		At(0.999f);
		// At 0.999 the music stops, and Part 12 loads within 1.6 seconds.
		Assert.False(AudioController.Instance.GetComponent<AudioSource>().isPlaying);
		Engine.Run(1.6f);
		Assert.Equal("game_PART12", Application.loadedLevelName);
	}

	/// <summary>
	/// ground selects the boss's current ground. A laser kills a background pony only on ground 0
	/// and a flying pony only on ground 1, while a file obstacle kills a flying pony on ground 0.
	/// Each kill counts one lost soul, spawns a replacement clone and destroys a file obstacle but
	/// never the laser; the dead pony is gone within 5.2 seconds.
	/// </summary>
	[Theory]
	[InlineData("BgPony", "Laser", 0, true)]
	[InlineData("BgPony", "Laser", 1, false)]
	[InlineData("FlyPony", "Laser", 1, true)]
	[InlineData("FlyPony", "Laser", 0, false)]
	[InlineData("FlyPony", "FileObstacle", 0, true)]
	public void PonyHitOnItsGroundDiesCountsASoulAndIsReplaced(string name, string hitter, int ground, bool dies)
	{
		Finale();
		// The 0.12 milestone activates the flying ponies. stopStateChanging keeps the boss from
		// replacing the ground set below.
		At(0.12f);
		Boss.stopStateChanging = true;
		boss.SetActive(true);
		Boss.currentGrounds = (UberSatan.FinaleGrounds)ground;
		Engine.Run(1f);
		GameObject p = GameObject.Find(name), h = Hit(hitter, p.transform.position);
		if (hitter == "Laser") h.tag = "satanlaser"; else h.AddComponent<FileObstacle>();
		Engine.Step();
		Assert.Equal(dies ? 1 : 0, Lost);
		Assert.Equal(dies, GameObject.Find(name + "(Clone)") != null);
		Assert.Equal(dies && hitter != "Laser", h == null);
		Engine.Run(5.2f);
		Assert.Equal(dies, p == null);
	}

	/// <summary>
	/// Answers each new animation trigger as its animation would, for 3000 frames. A ground pound
	/// must only ever start in the midground and is finished with OnGroundPound; a laser is
	/// finished with OnLaserAnimComplete.
	/// </summary>
	[Fact]
	public void BossLasersGroundPoundsOnlyInMidgroundOrSwitchesGrounds()
	{
		Finale();
		boss.SetActive(true);
		var a = boss.GetComponent<Animator>();
		for (int i = 0; i < 3000; i++)
		{
			int n = a.triggers.Count;
			Engine.Step();
			// Only the first trigger added during a frame is examined.
			var t = a.triggers.Count > n ? a.triggers[n] : "";
			if (t == "groundpound") { Assert.Equal(UberSatan.FinaleGrounds.Midground, Boss.currentGrounds); boss.SendMessage("OnGroundPound"); }
			if (t == "laser") boss.SendMessage("OnLaserAnimComplete");
		}
		// All three attacks must have appeared at least once.
		Assert.Equal(3, a.triggers.Intersect(new[] { "laser", "groundpound", "wingLift" }).Count());
	}

	[Fact]
	public void LaserHurtsBossOnlyInMidgroundAndKillsItOnlyPast85Percent()
	{
		var f = Finale();
		// Disabling FinaleScreen stops its updates, so normalizedProgress keeps the 0.9 the test
		// sets later.
		f.enabled = false;
		Boss.stopStateChanging = true;
		boss.SetActive(true);
		Boss.currentGrounds = UberSatan.FinaleGrounds.Background;
		Hit("laser", boss.transform.position);
		Engine.Run(1f);
		Assert.DoesNotContain("destroy", PlayedSounds());
		Boss.currentGrounds = UberSatan.FinaleGrounds.Midground;
		// In the midground the laser plays "destroy" within 26 seconds, but the boss is not dying
		// while progress is below 0.85.
		Engine.Run(26f);
		Assert.Contains("destroy", PlayedSounds());
		Assert.False(Boss.dying);
		f.normalizedProgress = 0.9f;
		Engine.Step();
		Assert.Contains("death", boss.GetComponent<Animator>().triggers);
		Engine.Run(3.6f);
		Assert.True(boss == null);
	}

	/// <summary>
	/// Louey survives 4.9 seconds of laser and is gone by 6.2 seconds; by then the boss's state
	/// changes resume and "heavy_swoosh" has played.
	/// </summary>
	[Fact]
	public void LaseringLoueyAwayBringsTheBossBack()
	{
		Finale();
		Boss.stopStateChanging = true;
		louey.SetActive(true);
		Hit("laser", louey.transform.position);
		Engine.Run(4.9f);
		Assert.NotNull(louey);
		Engine.Run(1.3f);
		Assert.True(louey == null);
		Assert.False(Boss.stopStateChanging);
		Assert.Contains("heavy_swoosh", PlayedSounds());
	}

	[Fact]
	public void RecoverySoulTalksThenTheDumpPlaysTheFinaleThroughToPart12()
	{
		Application.LoadLevel("pre_menu");
		Engine.Run(0.2f);
		GameObject r = null, soul = null, recoveryPony = null, dump = null, finale = null;
		PITextMesh load = null;
		// Registered before the load, so loading game_PART11 builds the recovery screen and an
		// inactive finale under one switcher.
		Engine.scenes["game_PART11"] = () =>
		{
			finale = Finale(false).gameObject;
			r = Go("Recovery", on: false);
			soul = Go("Soul", r, on: false);
			recoveryPony = Go("RecoveryPony", r, on: false);
			dump = Scenes.Button("DumpOption", r, 0, 0, false);
			load = Label("Load", r);
			load.gameObject.SetActive(false);
			Set(r.AddComponent<RecoveryModeScreen>(), "hopelessSoul", soul, "pony", recoveryPony, "dumpButton", dump, "screenAnimation", Add<Animation>("Anim", r), "loadText", load);
			// The intro sequence's only entry sends OnPonyAppear, which brings in the soul and
			// recovery pony about five seconds after loading.
			Talk(r, "SoulIntroSequence", "ButtonPressedSequence").sequences[0].sequence[0].messageID = "OnPonyAppear";
			var switcher = Go("Switcher", on: false).AddComponent<ScreenSwitcher>();
			switcher.screens.AddRange(new[] { r, finale });
			switcher.gameObject.SetActive(true);
		};
		// Set before the load so the switcher opens on Recovery instead of the finale.
		ScreenSwitcher.loadedStartScreen = "Recovery";
		Application.LoadLevel("game_PART11");
		Engine.Run(4.9f);
		Assert.False(soul.activeSelf);
		Engine.Run(0.2f);
		Assert.True(soul.activeSelf && recoveryPony.activeSelf && !dump.activeSelf);
		Engine.Run(0.5f);
		Click(Vector2.zero);
		Assert.False(dump.activeSelf);
		Assert.Equal("COMMENCING DUMP.", load.Text);
		Engine.Run(0.8f);
		Assert.True(finale.activeSelf);

		// Times from here are cumulative after the dump: midground ponies within 9 seconds, then
		// foreground, flyers and enemies by 54, the fade by 330, and Part 12 only after six more
		// seconds.
		Engine.Run(9f);
		Assert.True(mid.activeSelf && !fore.activeSelf);
		Engine.Run(45f);
		Assert.True(fore.activeSelf && fly.activeSelf && enemies.activeSelf);
		Engine.Run(276f);
		Assert.True(GameObject.Find("Fade").GetComponent<Animation>().isPlaying);
		Assert.Equal("game_PART11", Application.loadedLevelName);
		Engine.Run(6f);
		Assert.Equal("game_PART12", Application.loadedLevelName);
	}

	[Fact]
	public void SuccessScreenCountsLevelsUpToTheOverflowText()
	{
		Fx();
		var g = Go("Success", on: false);
		var s = g.AddComponent<SuccessScreen>();
		// Assigns the LoadBar to s.bar and gives it its fill transform in the same expression.
		Set(s.bar = Add<LoadBar>("Bar", g), "bar", Go("Fill", g).transform);
		s.levelText = Add<TextMesh>("Level", g);
		s.levelText.gameObject.AddComponent<RedBlueEffect>();
		s.particles = Add<ParticleSystem>("P", g);
		// Starting at level 50, one level-up shows "LEVEL 51"; within 50 more seconds the counting
		// reaches the overflow text.
		Set(s, "level", 50);
		g.SetActive(true);
		Engine.Run(1.05f);
		Assert.Equal("LEVEL 51", s.levelText.text);
		Engine.Run(50f);
		Assert.Equal("!INT OVERFLOW ERROR!", s.levelText.text);
	}

	[Fact]
	public void PonySwitcherSwapsFormsAndGateSprites()
	{
		Fx();
		var ps = Add<PonySwitcher>("Switcher");
		ps.ponyAnim = Go("PonyForm");
		ps.devilAnim = Go("DevilForm", on: false);
		SpriteRenderer gate = Add<SpriteRenderer>("Gate"), star = Add<SpriteRenderer>("pentagram");
		gate.tag = "gate";
		// After 1.55 seconds the devil form and pentagram show and the gate sprite is "cross".
		Engine.Run(1.55f);
		Assert.True(ps.devilAnim.activeSelf && !ps.ponyAnim.activeSelf && star.enabled);
		Assert.Equal("cross", gate.sprite.name);
		// Stops as soon as the pony form returns, giving up after 150 frames.
		for (int i = 0; i < 150 && !ps.ponyAnim.activeSelf; i++) Engine.Step();
		Assert.True(ps.ponyAnim.activeSelf && !ps.devilAnim.activeSelf && !star.enabled);
		Assert.Equal("gate", gate.sprite.name);
	}
}
