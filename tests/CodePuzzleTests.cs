/*
 * Checks the code-puzzle pieces: dragging blocks into line slots, the block dispenser, localized
 * line text, blinking slots, switches and gates, condition evaluation and pointer motion. Program
 * builds an inactive program root with a pointer sprite, and a LerpPosition when asked, along with
 * audio, a camera and a MaterialHandler. Part makes an orange sprite with a box collider at a
 * given point so clicks and drags can hit it, and Line and Block specialise it. Drag spreads
 * hover, press, move and release over separate frames. Each case wires its pieces under root first
 * and activates root last.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Scenes;
using LT = CodeLine.LineType;
using BT = CodeBlock.BlockType;
using CT = CodeLine.ConditionType;

public class CodePuzzleTests : World
{
	/// <summary>
	/// The colour every part starts with, so a case can tell when a block changes colour and when
	/// it returns.
	/// </summary>
	static readonly Color Orange = new Color(.8f, .4f, .2f);
	/// <summary>
	/// Set by Program; each case hangs its threads and blocks under it.
	/// </summary>
	GameObject root;

	CodeProgram Program(bool lerp = false)
	{
		Audio();
		MainCamera();
		Make("MH").AddComponent<MaterialHandler>();
		root = Make("Program", null, 0, 0, false);
		var prog = root.AddComponent<CodeProgram>();
		prog.pointer = Make("Pointer", root);
		prog.pointer.AddComponent<SpriteRenderer>();
		if (lerp) prog.pointer.AddComponent<LerpPosition>();
		return prog;
	}

	/// <summary>
	/// An orange sprite with a box collider at (x, y) under parent, so clicks and drags can hit it.
	/// </summary>
	static T Part<T>(GameObject parent, float x, float y) where T : Component
	{
		var go = Make(typeof(T).Name, parent, x, y);
		go.AddComponent<SpriteRenderer>().color = Orange;
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Every line defaults to GreaterThan; given text, it also gets a TextMesh and RedBlueEffect so
	/// its shown text can be checked after localizing.
	/// </summary>
	static CodeLine Line(GameObject thread, LT type, float x = 0, string text = null, int mod = 0)
	{
		var line = Part<CodeLine>(thread, x, 0);
		line.type = type;
		line.variableMod = mod;
		line.conditionType = CT.GreaterThan;
		if (text != null)
		{
			line.gameObject.AddComponent<TextMesh>().text = text;
			line.gameObject.AddComponent<RedBlueEffect>();
		}
		return line;
	}

	static CodeBlock Block(GameObject parent, BT type)
	{
		// Every block starts at (4, 3), where the drags pick it up.
		var block = Part<CodeBlock>(parent, 4, 3);
		block.type = type;
		return block;
	}

	/// <summary>
	/// Four frames: hover at from, press, move to to, release, so each state is seen apart from the
	/// others; internal so other test classes can call it.
	/// </summary>
	internal static void Drag(Vector2 from, Vector2 to)
	{
		Input.mousePosition = from;
		Engine.Step();
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.mousePosition = to;
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	[Fact]
	public void BlockDragsAndSnapsIntoAFreeSlot()
	{
		Program();
		var slot = Line(Make("T", root), LT.BlockSlot);
		var block = Block(root, BT.Jump);
		block.goalSlot = slot;
		block.successLockWhenPlacedInGoalSlot = true;
		root.SetActive(true);
		CodeLine placed = null;
		System.Action<CodeBlock, CodeLine> seen = (b, l) => placed = l;
		CodeBlock.OnBlockPlaced += seen;
		var sprite = block.GetComponent<SpriteRenderer>();

		// Hovering alone turns the block white.
		Input.mousePosition = new Vector2(4, 3);
		Engine.Step();
		Assert.Equal(Color.white, sprite.color);
		// Dropped away from any slot at (20, -9), the block ends at (8, -4.3) with half its
		// orange, (.4, .2, .1), and no slot holds it.
		Drag(new Vector2(4, 3), new Vector2(20, -9));
		Assert.Equal(new Vector3(8, -4.3f), block.transform.position);
		Assert.Equal(new Color(.4f, .2f, .1f), sprite.color);
		Assert.Null(slot.currentBlock);

		// A drop at (.6, .6) is near enough to the slot at the origin to snap the block onto it,
		// restore orange, raise OnBlockPlaced and, as this slot is its goalSlot, success-lock it.
		Drag(new Vector2(8, -4.3f), new Vector2(.6f, .6f));
		// OnBlockPlaced is static, so the handler is removed before later cases could trigger it.
		CodeBlock.OnBlockPlaced -= seen;
		Assert.Equal(Vector3.zero, block.transform.position);
		Assert.Same(block, slot.currentBlock);
		Assert.Same(slot, placed);
		Assert.Equal(Orange, sprite.color);
		Assert.True(block.successLocked);
		Assert.Contains("block_place", PlayedSounds());

		// Dragging the block out again frees the slot even though it is success-locked.
		Drag(Vector2.zero, new Vector2(5, 3));
		Assert.Null(slot.currentBlock);
		Assert.False(block.slotted);
	}

	/// <summary>
	/// Slots sit at x -2 in thread T0 and x 2 in T1; a LeftShift in T0 or a RightShift in T1 takes
	/// the continue colour, while a LeftShift in T1 stays orange.
	/// </summary>
	[Theory]
	[InlineData(BT.LeftShift, 0, true)]
	[InlineData(BT.LeftShift, 1, false)]
	[InlineData(BT.RightShift, 1, true)]
	public void EdgeShiftTakesContinueColour(BT type, int thread, bool edge)
	{
		Program();
		CodeLine[] slots = { Line(Make("T0", root), LT.BlockSlot, -2), Line(Make("T1", root), LT.BlockSlot, 2) };
		var block = Block(root, type);
		root.SetActive(true);
		// The (.6, .6) offset is the same snapping distance as in the first case.
		Drag(new Vector2(4, 3), (Vector2)slots[thread].transform.position + new Vector2(.6f, .6f));
		Assert.Equal(edge ? MaterialHandler.instance.continueBlock : Orange, block.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void DispenserReleasesTheNextBlockWhenOneIsPlaced()
	{
		Program();
		var t = Make("T", root);
		// Two slots at x 3 and 6; the dispenser at x -3 releases blocks in initialOrdering's
		// order, Jump then Continue.
		CodeLine slot = Line(t, LT.BlockSlot, 3), slot2 = Line(t, LT.BlockSlot, 6);
		var holder = Make("Blocks", root);
		CodeBlock c = Block(holder, BT.Continue), j1 = Block(holder, BT.Jump), j2 = Block(holder, BT.Jump);
		var d = Make("Dispenser", root, -3).AddComponent<CodeBlockDispenser>();
		d.blocks = new List<CodeBlock> { c, j1, j2 };
		d.initialOrdering = new List<BT> { BT.Jump, BT.Continue };
		root.SetActive(true);
		Engine.Step();
		// After one frame the next block, c, waits above the dispenser at (-3, .8).
		Assert.Equal(new Vector3(-3, .8f), c.transform.position);
		// A drag started at (-3, 1) puts nothing in the slot; the block that gets placed is j1,
		// taken from the dispenser's own spot.
		Drag(new Vector2(-3, 1), new Vector2(3, 0));
		Assert.Null(slot.currentBlock);
		Drag(new Vector2(-3, 0), new Vector2(3, 0));
		Assert.Same(j1, slot.currentBlock);
		// j1 stays under the holder, and c moves down into the dispenser's spot.
		Assert.Same(holder.transform, j1.transform.parent);
		Assert.Equal(new Vector3(-3, 0), c.transform.position);
		Assert.False(d.IsEmpty());
		Drag(new Vector2(-3, 0), new Vector2(6, 0));
		Assert.Same(c, slot2.currentBlock);
		// Once c is placed the dispenser reports empty, although j2 was never dragged.
		Assert.True(d.IsEmpty());
	}

	[Fact]
	public void LinesLocalizeBlinkAndSwitchTheirGate()
	{
		Program();
		// French makes IF read SI and LEVEL read NIVEAU; the ChangeVar text shows -= because its
		// variableMod is -2.
		Localization.CurrentLanguage = Localization.Language.French;
		var t = Make("T", root);
		CodeLine change = Line(t, LT.ChangeVar, 0, "lives += 2", -2), cond = Line(t, LT.Conditional, 0, "IF lives > 3", 3), ev = Line(t, LT.CodeEvent, 0, "LEVEL");
		change.variable = cond.variable = Make("lives", root).AddComponent<CodeVariable>();
		CodeLine notOne = Line(t, LT.Conditional, 0, "IF lives != 1", 1);
		notOne.conditionType = CT.Equal;
		notOne.variable = change.variable;
		CodeLine slot = Line(t, LT.BlockSlot), sw = Line(t, LT.Switch), gate = Line(t, LT.SwitchGate);
		sw.switchGate = gate;
		sw.switchIsOn = gate.gateOpen = true;
		root.SetActive(true);
		Assert.Equal("lives -= 2", change.GetComponent<TextMesh>().text);
		Assert.Equal("SI lives > 3", cond.GetComponent<TextMesh>().text);
		Assert.Equal("SI lives != 1", notOne.GetComponent<TextMesh>().text);
		Assert.Equal("NIVEAU", ev.GetComponent<TextMesh>().text);
		var sprite = slot.GetComponent<SpriteRenderer>();
		// By 0.8 s the empty slot's sprite is fully clear and disabled, and the switch that
		// started on is off with its gate closed; 0.3 s later the sprite is enabled again.
		Engine.Run(.8f);
		Assert.Equal(new Color(0, 0, 0, 0), sprite.color);
		Assert.False(sprite.enabled || sw.switchIsOn || gate.gateOpen);
		Engine.Run(.3f);
		Assert.True(sprite.enabled);
		// Each click on the switch flips it and its gate together.
		Click(sw.transform.position);
		Assert.True(sw.switchIsOn && gate.gateOpen);
		Click(sw.transform.position);
		Assert.False(sw.switchIsOn || gate.gateOpen);
	}

	[Theory]
	[InlineData(CT.Equal, 3, true, true)]
	[InlineData(CT.Equal, 2, false, true)]
	[InlineData(CT.NotEqual, 2, true, true)]
	[InlineData(CT.GreaterThan, 4, false, true)]
	[InlineData(CT.LessThan, 4, true, false)]
	public void ConditionsEvaluate(CT type, int value, bool conditionTrue, bool expected)
	{
		// A bare line on a new object, never activated, is enough to evaluate a condition: the
		// variable's value is set against variableMod, 3, by conditionType.
		var line = new GameObject("If").AddComponent<CodeLine>();
		line.variable = line.gameObject.AddComponent<CodeVariable>();
		line.variable.value = value;
		line.variableMod = 3;
		line.conditionType = type;
		line.conditionTrue = conditionTrue;
		// Equal with 3 and LessThan with 4, where 4 < 3 fails, show the plain comparisons when
		// conditionTrue is set.
		Assert.Equal(expected, line.EvaluateCondition());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PointerMovesOrLerps(bool lerp)
	{
		var prog = Program(lerp);
		root.SetActive(true);
		// pointers[0] exists once the program is active.
		var pointer = prog.pointers[0];
		// Position reports the new value at once; without LerpPosition the object jumps to x 2,
		// with it the object starts from 0 and is at 2 within 2 s.
		pointer.Position = new Vector2(2, 1);
		Assert.Equal(new Vector2(2, 1), pointer.Position);
		Assert.Equal(lerp ? 0f : 2f, prog.pointer.transform.position.x);
		Engine.Run(2f);
		Assert.Equal(2f, prog.pointer.transform.position.x, 3);
	}
}
