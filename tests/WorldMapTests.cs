/*
 * Tests the world map and the puzzle and hover components of its scenes. Screens builds the shared
 * scene objects and stores the level screen, effects animator, pony and zoom in static fields that
 * helpers and assertions read. Each test must therefore call it, directly or through Map or Head,
 * before using those fields; the assembly attribute in World runs tests one at a time. Map lays
 * out a path between two nodes and returns its controller. The tests click world positions and
 * advance time to watch walking, level starts, unlocks and saves.
 */
using System.Collections.Generic;
using DesignTools;
using UnityEngine;
using Xunit;
using static Scenes;

public class WorldMapTests : World
{
	/// <summary>
	/// These fields are static so the helper methods can fill them, and they are reassigned each
	/// time Screens runs.
	/// </summary>
	static GameObject level, start;
	static Animator fx;
	static WorldMapPony pony;
	static LerpScale zoom;

	static void Screens()
	{
		Audio();
		MainCamera();
		Make("MH").AddComponent<MaterialHandler>();
		var effects = Make("ScreenEffects");
		effects.AddComponent<SpriteRenderer>();
		fx = effects.AddComponent<Animator>();
		effects.AddComponent<ScreenEffects>().screenLight = effects.AddComponent<Light>();
		Make("glitch").AddComponent<Animation>().gameObject.AddComponent<SpriteRenderer>();
		Make("ScreenCamera").AddComponent<Animation>();
		level = Make("Level1Screen");
		// Level1Screen is the only screen in the switcher's list.
		Make("Switcher").AddComponent<ScreenSwitcher>().screens.Add(level);
		Make("GM").AddComponent<GMPart5>();
		GameObject p = Make("Pony"), s = Make("Sprite", p);
		s.AddComponent<SpriteRenderer>();
		s.AddComponent<PISpriteRenderer>();
		s.AddComponent<Animator>();
		s.AddComponent<AnimatingEffectSprite>().frames = new List<Sprite> { new Sprite(), new Sprite() };
		pony = p.AddComponent<WorldMapPony>();
		zoom = Make("Zoom").AddComponent<LerpScale>();
	}

	static WorldMapNode Node(string name, GameObject map, float x, string levelID)
	{
		// Nodes sit at height 1, and each one unlocks Section2 when its level succeeds.
		var n = Button(name, map, x, 1);
		n.AddComponent<SpriteRenderer>();
		n.AddComponent<PISpriteRenderer>();
		n.AddComponent<ColorChangeOnHover>();
		var node = n.AddComponent<WorldMapNode>();
		node.levelID = levelID;
		node.unlockedSection = GMPart5.UnlockableMapSection.Section2;
		return node;
	}

	static WorldMapController Map(string levelID)
	{
		Screens();
		var map = Make("Map", zoom.gameObject, 0, 0, false);
		// Thirteen inactive sections; the tests read mapSections[1] as Section2 and mapSections[2]
		// as Section3, so the controller is expected to fill the list from them in order.
		for (int i = 1; i <= 13; i++) Make("Section" + i, map, 0, 0, false);
		var path = Make("Path", map).AddComponent<WorldMapPath>();
		// StartNode at x 1 and Node2 at x -2, joined through one waypoint.
		path.node1 = Node("StartNode", map, 1, "");
		path.node2 = Node("Node2", map, -2, levelID);
		path.wayPoints.Add(Make("Way", map, -.5f, 2).transform);
		var c = map.AddComponent<WorldMapController>();
		c.mapSections = new List<GameObject>();
		Set(c, "pony", pony);
		Set(c, "startButton", start = Make("Start"));
		map.SetActive(true);
		return c;
	}

	static bool InLevel() => pony.GetComponentInChildren<Animator>().GetBool("inlevel");

	[Fact]
	public void MapWalksToANodeAndStartsItsLevel()
	{
		var map = Map("Level1");
		// The map is offset by the negative of the current node's position: StartNode at (1, 1)
		// gives (-1, -1).
		Assert.Equal(new Vector3(-1, -1), map.transform.position);
		// With that offset, Node2 at (-2, 1) sits at world (-3, 0), so this click picks it; the
		// pony flips to face left and the node name is saved at once.
		Click(new Vector2(-3, 0));
		Assert.Equal("Node2", GameData.savedStrings[GameData.SavedStringID.WorldMapNodeName]);
		Assert.True(pony.transform.GetChild(0).localScale.x < 0);
		Engine.Run(3f);
		// After the walk the map recentres on Node2: -(-2, 1) gives (2, -1).
		Assert.Equal(new Vector3(2, -1), map.transform.position);
		Assert.True(start.activeSelf);

		// The start button is at the origin; pressing it opens the level with a flash and zooms to
		// scale 2.
		Click(Vector2.zero);
		Engine.Run(1f);
		Assert.True(level.activeSelf && InLevel());
		Assert.Contains("flash", fx.triggers);
		Assert.Equal(2f, zoom.transform.localScale.x);

		// Returning with the success flag set unlocks Section2, clears the flag and the in-level
		// state, and zooms back to 1.
		GMPart5.levelSuccessFlag = true;
		ScreenSwitcher.instance.SwitchToScreen("WorldMap");
		Engine.Run(1.2f);
		Assert.False(level.activeSelf || InLevel() || GMPart5.levelSuccessFlag);
		Assert.True(map.mapSections[1].activeSelf && GameManager.progressFlags["Section2"]);
		Assert.Equal(1f, zoom.transform.localScale.x);
	}

	[Fact]
	public void ContinuingASavedMapShowsTheSectionsUnlockedBefore()
	{
		Engine.scenes["game_PART5"] = () => Map("Level1");
		SaveManager.DoSceneSwitch("game_PART5");
		Engine.Step();
		WorldMapController.instance.UnlockSection(GMPart5.UnlockableMapSection.Section3);
		// The screen switch saves, so the Section3 unlock survives the trip through the main
		// menu's continue.
		ScreenSwitcher.instance.SwitchToScreen("WorldMap");
		Application.LoadLevel("main_menu");
		GameObject.Find("MainMenu").SendMessage("SwitchScenes");
		Engine.Step();
		Assert.True(WorldMapController.instance.mapSections[2].activeSelf);
		Assert.False(WorldMapController.instance.mapSections[1].activeSelf);
	}

	[Fact]
	public void KeepNodeRunsTheKeepSequence()
	{
		// This levelID names the keep sequence, so starting this node plays dialogue instead of
		// entering a level.
		Map("StartKeepSequence");
		var screen = Make("WorldMapScreen");
		var speaker = Text("Speaker", screen, "", false).gameObject.AddComponent<TypedText>();
		screen.AddComponent<DialogueSequencer>().sequences.Add(new DialogueSequence { sequenceID = "KeepReached", sequence = { new DialogueEntry { speaker = speaker, line = "THE KEEP", sfxName = "blip1" } } });
		screen.AddComponent<WorldMapScreen>();
		Click(new Vector2(-3, 0));
		Engine.Run(3f);
		Click(Vector2.zero);
		Engine.Run(3f);
		// The dialogue line is typed into the speaker's TextMesh, and the level never opens.
		Assert.Equal("THE KEEP", speaker.GetComponent<TextMesh>().text);
		Assert.False(level.activeSelf || InLevel());
	}

	[Fact]
	public void BrokenMapPansAndStartsALevel()
	{
		Screens();
		var map = Make("Map", zoom.gameObject, 0, 0, false);
		Button("Node", map, 4, 0).AddComponent<WorldMapNode>().levelID = "Level1";
		var c = map.AddComponent<BrokenWorldMapController>();
		Set(c, "bottomLeftBounds", new Vector2(-3, -3));
		Set(c, "topRightBounds", new Vector2(3, 3));
		Set(c, "pony", pony);
		map.SetActive(true);
		// Clicking (-9, 1) pans toward (9, -1); x is held at the top bound 3, which gives (3, -1).
		Click(new Vector2(-9, 1));
		Engine.Run(3f);
		Assert.Equal(new Vector3(3, -1), map.transform.position);
		// The node at map x 4 now sits at world (7, -1), so this click starts its level.
		Click(new Vector2(7, -1));
		Engine.Run(1f);
		Assert.True(level.activeSelf && InLevel());
	}

	static PonyHead Head(bool enabled)
	{
		Screens();
		GameObject h = Make("Head"), anim = Make("Anim", Make("PonyLaser", h));
		h.AddComponent<SpriteRenderer>().sprite = new Sprite();
		anim.AddComponent<Animator>();
		Make("pony_laser", anim).AddComponent<BoxCollider2D>();
		h.AddComponent<RedBlueEffect>();
		var head = h.AddComponent<PonyHead>();
		// The theory enables the laser either through this field or through the lasersEnabled flag
		// set in the test, and expects firing in both cases.
		head.lasersEnabled = enabled;
		head.openSprite = new Sprite();
		head.chargeBar = Make("Bar").AddComponent<SpriteRenderer>().transform;
		return head;
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void HeadAimsAndFiresWhileCharged(bool enabled)
	{
		var head = Head(enabled);
		GameManager.progressFlags["lasersEnabled"] = !enabled;
		SpriteRenderer sprite = head.GetComponent<SpriteRenderer>(), bar = head.chargeBar.GetComponent<SpriteRenderer>();
		// Aiming up and to the left flips the head and turns it to 315 degrees.
		Input.mousePosition = new Vector2(-1, 1);
		Input.SetButton("Laser", true);
		Engine.Step();
		Assert.True(head.transform.localScale.x < 0);
		Assert.Equal(315f, head.transform.eulerAngles.z, 2);
		Assert.Same(head.openSprite, sprite.sprite);
		Assert.True(head.laserAnim.GetBool("lasering"));
		bool flashed = false;
		// Holding the laser for up to 250 frames must hide the charge bar at some point, after
		// which the head closes and stops lasering.
		for (int i = 0; i < 250; i++, Engine.Step()) flashed |= !bar.enabled;
		Assert.True(flashed);
		Assert.False(sprite.sprite == head.openSprite || head.laserAnim.GetBool("lasering"));
		Input.SetButton("Laser", false);
		// Once the laser is released and 1.5 s pass, the bar shows again with an x scale of 1.2.
		Engine.Run(1.5f);
		Assert.True(bar.enabled);
		Assert.Equal(1.2f, bar.transform.localScale.x, 1);
	}

	[Fact]
	public void ShootingOpensThePortalInPart5()
	{
		Engine.scenes["game_PART5"] = () => Head(false);
		Application.LoadLevel("game_PART5");
		// The portal is made with its collider off; a laser shot is expected to set its sprite and
		// enable the collider.
		var portal = Make("Portal");
		var sprite = portal.AddComponent<SpriteRenderer>();
		portal.AddComponent<BoxCollider2D>().enabled = false;
		Set(portal.AddComponent<PuzzlePortal>(), "openSprite", new Sprite());
		Input.SetButton("Laser", true);
		Engine.Step();
		Assert.True(sprite.sprite != null && portal.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void ButtonOrderFindsTicket4()
	{
		Screens();
		Make("Tickets").AddComponent<TicketManager>();
		var puzzle = Make("Puzzle").AddComponent<ButtonOrderPuzzle>();
		// Buttons at x 0, 2 and 4 must be pressed in that order.
		for (int i = 0; i < 3; i++) puzzle.buttonsInOrder.Add(Button("B", puzzle.gameObject, i * 2, 0).GetComponent<GenericButton>());
		// Pressing 0 and then 4 is wrong and flashes; the next 0 and 2 start a new attempt, and
		// the click at 4 below completes the order and saves ticket 4.
		foreach (float x in new[] { 0f, 4f, 0f, 2f }) Click(new Vector2(x, 0));
		Assert.Contains("flash", fx.triggers);
		Assert.False(TicketManager.instance.IsTicketFound(4));
		Click(new Vector2(4, 0));
		Assert.Equal("4", PlayerPrefs.GetString(SaveManager.TICKETS_KEY));
	}

	static T Add<T>(GameObject go) where T : Component
	{
		// The 2D collider is added first, so the component has something for clicks and drags to
		// hit.
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<T>();
	}

	[Fact]
	public void DraggablesAndSliders()
	{
		Audio();
		MainCamera();
		Make("GM").AddComponent<GameManager>();
		var key = Add<Draggable>(Make("Key", null, 1));
		key.hasGoalPos = true;
		key.goalPos = new Vector2(5, 0);
		var lost = Add<Draggable>(Make("Lost", null, 13));
		var knob = Make("Knob", Make("Track", null, 1, -3), 0, 0, false);
		var slider = Add<BaseSlider>(knob);
		Set(slider, "xMax", 2f);
		knob.SetActive(true);
		// Dropping the key at x 4.2 snaps it to its goal (5, 0) and sets the Key progress flag;
		// the lost draggable is left where it was.
		CodePuzzleTests.Drag(new Vector2(1.2f, .2f), new Vector2(4.2f, .2f));
		Assert.Equal(new Vector3(5, 0), key.transform.position);
		Assert.True(GameManager.progressFlags["Key"]);
		Assert.Equal(Vector3.zero, lost.transform.position);
		CodePuzzleTests.Drag(new Vector2(1, -3), new Vector2(2, 5));
		// The slider amount after each drag is checked to three decimals: 0.425 and then 0.85.
		Assert.Equal(.425f, slider.sliderAmount, 3);
		CodePuzzleTests.Drag(new Vector2(2, -3), new Vector2(9, 0));
		Assert.Equal(.85f, slider.sliderAmount, 3);
	}

	[Fact]
	public void HoverControls()
	{
		MainCamera();
		GameObject b = Button("B", null, 0, 0, false), shown = Make("Shown");
		var sprite = b.AddComponent<SpriteRenderer>();
		sprite.color = Color.gray;
		b.AddComponent<PISpriteRenderer>();
		b.AddComponent<ColorChangeOnHover>().hoverColor = Color.red;
		Set(b.AddComponent<AnimatorBoolOnHover>(), "animatorBool", "hover");
		b.AddComponent<ButtonEnable>().button = shown;
		b.SetActive(true);
		// With the mouse over the button at the origin, all three hover effects turn on; moving
		// the mouse to (3, 0) turns them off and restores gray.
		Input.mousePosition = Vector2.zero;
		Engine.Step();
		Assert.True(shown.activeSelf && b.GetComponent<Animator>().GetBool("hover"));
		Assert.Equal(Color.red, sprite.color);
		Input.mousePosition = new Vector2(3, 0);
		Engine.Step();
		Assert.False(shown.activeSelf || b.GetComponent<Animator>().GetBool("hover"));
		Assert.Equal(Color.gray, sprite.color);
	}

	[Fact]
	public void BreakableItemBreaks()
	{
		MainCamera();
		GameObject menu = Make("Menu"), item = Button("Item", menu, 0, 0), piece = Make("Piece", item, 0, 0, false);
		var breakable = item.AddComponent<BreakableMenuItem>();
		breakable.pieces.Add(piece);
		Click(Vector2.zero);
		// Clicking breaks the item: it hides, and the piece shows and is moved under the menu.
		Assert.True(piece.activeInHierarchy && breakable.isOn && !item.activeSelf);
		Assert.Same(menu.transform, piece.transform.parent);
	}
}
