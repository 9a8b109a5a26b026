/*
 * Exercises the 3D runner: a pony controller on a kinematic body, gates from a spawner, a
 * boundary, triggers and the hopeless soul phase 3 screen. Runner and Gate add colliders and set
 * serialized fields before the objects run, so each component starts with its settings in place.
 * Each test holds keys or buttons, advances simulated time with Engine.Run, and checks position,
 * screens and flags at set moments.
 */
using UnityEngine;
using Xunit;

public class RunnerTests : Stage
{
	static PonyController3D Runner(GameObject p, bool hopeless)
	{
		var g = Go("Pony", p, 0, 0, false);
		g.AddComponent<BoxCollider>();
		g.AddComponent<Rigidbody>().isKinematic = true;
		var c = g.AddComponent<PonyController3D>();
		// The field is set before SetActive, so the controller starts up already in the chosen
		// mode.
		Set(c, "isHopelessSoulFight", hopeless);
		g.SetActive(true);
		return c;
	}

	static GameObject Gate(GameObject p, bool on)
	{
		var g = Go("Gate", p, 0, 0, on);
		// A trigger 20 units ahead on z that moves at speed 10.
		g.transform.position = new Vector3(0, 0, 20);
		g.AddComponent<BoxCollider>().isTrigger = true;
		g.AddComponent<PonyGate3D>().speed = 10f;
		return g;
	}

	[Fact]
	public void JumpClearsAGateAHitSendsBackToStartTheGoalToSuccess()
	{
		Fx();
		var screens = Screens("PI3DStart", "PI3DSuccess");
		var spawner = Add<GateSpawner>("Spawner");
		Set(spawner, "gate", Gate(spawner.gameObject, false));
		var c = Runner(null, false);
		Set(c, "spawner", spawner);
		var t = c.transform;
		Input.SetKey(KeyCode.D, true);
		Engine.Run(3.5f);
		// After 3.5 s of holding D the jump starts; half a second later the pony is above 3 units,
		// and 0.7 s after that a gate has sent it back to the origin.
		Input.SetButton("Jump", true);
		Engine.Run(0.5f);
		Assert.True(t.position.y > 3f);
		Engine.Run(0.7f);
		Assert.Equal(Vector3.zero, t.position);
		Assert.False(screens[0].activeSelf);
		// The start screen reappears only 1.3 s later, after one flash, and the spawned gate clone
		// has been removed by then.
		Engine.Run(1.3f);
		Assert.True(screens[0].activeSelf);
		Assert.Equal(1, Flashes());
		Assert.Null(GameObject.Find("Gate(Clone)"));

		var goal = Hit("Goal", t.position, true);
		Engine.Step();
		Assert.True(screens[1].activeSelf && goal == null);
	}

	[Fact]
	public void SoulFightWasdMovesBoundaryDropsBottomLoadsPart7()
	{
		Fx();
		var c = Runner(null, true);
		c.movementControlsEnabled = true;
		Input.SetKey(KeyCode.D, true);
		Engine.Run(1f);
		// Holding D for one second moves the pony 2.5 units on x, checked to one decimal place.
		Assert.Equal(2.5f, c.transform.position.x, 1);
		Hit("boundary", new Vector3(3.2f, 0, 0), true);
		Engine.Step();
		// Touching the boundary hands the pony to physics: the body is no longer kinematic and the
		// controller is disabled, so the pony can fall to the bottom trigger.
		Assert.True(!c.GetComponent<Rigidbody>().isKinematic && !c.enabled);
		Hit("bottom_trigger", c.transform.position, true);
		Engine.Step();
		Assert.Equal("game_PART7", Application.loadedLevelName);
	}

	[Fact]
	public void GateHitRestartsPhase3WhoseEndGivesThePonyMovement()
	{
		Fx();
		GameObject r = Go("Phase3", on: false), ui = Go("UI", r);
		var soul = Add<HopelessSoulPhase3>("Soul", r);
		Set(soul, "phaseLength", 3f);
		var c = Runner(r, true);
		Gate(r, true);
		var cam = Add<Camera>("Cam");
		var flash = Add<Animator>("Static", r);
		Set(r.AddComponent<SoulPhase3Screen>(), "mainCamera", cam, "hopelessSoul", soul, "staticAnim", flash, "screenUI", ui, "ponyController", c);
		Talk(r, "EndPhase3");
		r.SetActive(true);
		Engine.Step();
		Assert.False(cam.enabled);
		Assert.Equal("escape_nointro", AudioController.Instance.GetComponent<AudioSource>().clip.name);
		// Timeline from activation: a flash by 2.5 s, the UI shown at 4.5 s, hidden again by 5.1 s
		// with controls still off, and controls on by 5.6 s.
		Engine.Run(2.5f);
		Assert.Contains("flash", flash.triggers);
		Assert.Equal(1, Flashes());
		Engine.Run(2f);
		Assert.True(ui.activeSelf);
		Engine.Run(0.6f);
		Assert.False(ui.activeSelf);
		Assert.False(c.movementControlsEnabled);
		Engine.Run(0.5f);
		Assert.True(c.movementControlsEnabled);
	}
}
