/*
 * Makes a sprite a code block that the player drags with the mouse and drops into a slot line of
 * its CodeProgram. Each frame, Update tints the block white on hover. On a click it starts a drag,
 * if grabbing is enabled and no block is held, and unslots the block. The block then follows the
 * cursor within screen bounds, and on release PlaceInSlot runs. The static currentDragging keeps
 * one block held at a time, and the static events let other components react to grabs and
 * placements. Slotted blocks show their original color and unslotted ones a half-brightness copy.
 */
using UnityEngine;

public class CodeBlock : MonoBehaviour
{
    public static CodeBlock currentDragging;
    public enum BlockType
    {
        Restart, Continue, Jump, LeftShift, RightShift, Teleport, Split, LeftSplit, RightSplit
    }
    [HideInInspector]
    public CodeProgram program;
    [HideInInspector]
    public bool successLocked = false;
    public BlockType type;
    public bool slotted = false;
    private bool wasSlotted = false;
    public CodeLine goalSlot;
    public bool successLockWhenPlacedInGoalSlot = false;
    public CodeBlock teleportPartner;
    /// <summary>
    /// Half-extents of the area a dragged block may move in, centered on the world origin: x within
    /// ±8, y within ±4.3.
    /// </summary>
    private Vector2 SCREEN_BOUNDS = new Vector2(8.0f, 4.3f);
    private CodeLine lastSlottedSlot;
    public static bool grabbingDisabled = false;
    private bool dragging = false;
    private bool hovering = false;
    public Color originalColor;
    private Color unslottedColor;

    public bool actIIIGraphics;

    private Transform originalParent;

    // Static callbacks raised whenever any block is grabbed or placed
    public static event System.Action<CodeBlock> OnBlockGrabbed;
    public static event System.Action<CodeBlock, CodeLine> OnBlockPlaced;

    /// <summary>
    /// Static state survives scene changes, so this clears the reference to the held block.
    /// </summary>
    public static void ResetCodeBlockStatics()
    {
        currentDragging = null;
    }

    void Start()
    {
        originalParent = this.transform.parent;
        originalColor = GetComponent<SpriteRenderer>().color;
        // Halves each color channel and keeps alpha, so (1, 0.6, 0.2, 1) becomes (0.5, 0.3, 0.1,
        // 1).
        unslottedColor = new Color(originalColor.r / 2.0f, originalColor.g / 2.0f, originalColor.b / 2.0f, originalColor.a);
        if (!slotted)
        {
            GetComponent<SpriteRenderer>().color = unslottedColor;
        }
        else
        {
            // A block that starts slotted records its slot so SetLeftRightShiftColor can find its
            // thread.
            lastSlottedSlot = program.GetClosestBlockSlotLine(this.transform.position, false);
            SetLeftRightShiftColor();
        }
    }

    public bool IsSplitBlock()
    {
        return type == BlockType.LeftSplit || type == BlockType.RightSplit || type == BlockType.Split;
    }

    public void Unslot()
    {
        CodeLine closestBlockSlotLine = program.GetClosestBlockSlotLine(this.transform.position, false);
        // The nearest slot is cleared only if it holds this block, so a block lying away from its
        // slot stays marked as slotted.
        if(closestBlockSlotLine.currentBlock == this)
        {
            closestBlockSlotLine.currentBlock = null;
            this.slotted = false;
            GetComponent<SpriteRenderer>().color = unslottedColor;
            if(this.transform.childCount > 0)
            {
                this.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.gray;
            }
        }
    }

    public void PlaceInSlot()
    {
        CodeLine closestBlockSlotLine = program.GetClosestBlockSlotLine(this.transform.position, true);

        // A drop more than one unit from the nearest slot leaves the block where it was released,
        // still unslotted.
        if(closestBlockSlotLine && Vector2.Distance(closestBlockSlotLine.transform.position, this.transform.position) < 1.0f)
        {
            lastSlottedSlot = closestBlockSlotLine;
            GetComponent<SpriteRenderer>().color = originalColor;
            if (this.transform.childCount > 0)
            {
                this.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
            }
            // Listeners are told before the block snaps into the slot and before the slot's
            // currentBlock is set.
            if (OnBlockPlaced != null)
            {
                OnBlockPlaced(this, closestBlockSlotLine);
            }
            AudioController.Instance.PlaySoundWithPitch(actIIIGraphics ? "plock" : "block_place", 1f, 0.85f);
            this.transform.position = closestBlockSlotLine.transform.position;
            closestBlockSlotLine.currentBlock = this;
            this.slotted = true;
            if(successLockWhenPlacedInGoalSlot && closestBlockSlotLine == goalSlot)
            {
                successLocked = true;
            }

            this.transform.parent = originalParent;

            // If this slot is the line the first pointer last visited, the pointer sprite takes
            // this block's color.
            if(program.threads[program.pointers[0].prevThreadIndex][program.pointers[0].prevLineIndex] == closestBlockSlotLine)
            {
                program.pointer.GetComponent<SpriteRenderer>().color = originalColor;
                if (this.transform.childCount > 0)
                {
                    this.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
        }
    }

    public void ForceRelease()
    {
        CodeBlock.currentDragging = null;
        this.dragging = false;
    }

    void SetLeftRightShiftColor()
    {
        // Locking slots are skipped. Otherwise a LeftShift in thread 0, or a RightShift in the
        // last thread, gets the continue-block color.
        if(slotted && lastSlottedSlot != null && !lastSlottedSlot.lockingBlockSlot) 
        {
            if (type == BlockType.LeftShift || type == BlockType.RightShift)
            {
                int threadIndex = 0;

                // threadIndex stays 0 if the slot is in no thread, and if it appears in several
                // threads the last match wins.
                for (int i = 0; i < program.threads.Count; i++)
                {
                    if (program.threads[i].Contains(lastSlottedSlot))
                    {
                        threadIndex = i;
                    }
                }

                if (type == BlockType.LeftShift && threadIndex == 0)
                {
                    GetComponent<SpriteRenderer>().color = MaterialHandler.instance.continueBlock;
                }
                if (type == BlockType.RightShift && threadIndex == program.threads.Count - 1)
                {
                    GetComponent<SpriteRenderer>().color = MaterialHandler.instance.continueBlock;
                }
            }
        }
    }

    void Update()
    {
        if (PauseMenu.paused)
        {
            return;
        }
        Vector2 mousePosition = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // Hover only registers while no block is held, so carrying a block over another does not
        // highlight it.
        if (GetComponent<Collider2D>().OverlapPoint(mousePosition) && CodeBlock.currentDragging == null)
        {
            if (!hovering)
            {
                GetComponent<SpriteRenderer>().color = Color.white;
            }
            hovering = true;
        }
        else
        {
            if (hovering)
            {
                GetComponent<SpriteRenderer>().color = slotted ? originalColor : unslottedColor;
            }
            // Runs every frame while not hovered, so the shift edge color is put back after the
            // reset above.
            SetLeftRightShiftColor();
            hovering = false;
        }

        if (hovering && Input.GetMouseButtonDown(0) && CodeBlock.currentDragging == null)
        {
            if (!grabbingDisabled)
            {
                AudioController.Instance.PlaySound(actIIIGraphics ? "plock" : "blip1");
                dragging = true;
                CodeBlock.currentDragging = this;
                if(OnBlockGrabbed != null)
                {
                    OnBlockGrabbed(this);
                }
                // Grabbing frees the slot the block sat in before the block starts to move.
                Unslot();
            }
        }
        else if (Input.GetMouseButtonUp(0) && dragging)
        {
            // Only the dragging block handles the release; it clears the shared drag state before
            // trying to slot itself.
            CodeBlock.currentDragging = null;
            dragging = false;
            PlaceInSlot();
        }

        if(dragging)
        {
            this.transform.position = mousePosition;
            // The cursor position is clamped so a dragged block cannot leave the play area.
            float xClamped = Mathf.Clamp(this.transform.position.x, -SCREEN_BOUNDS.x, SCREEN_BOUNDS.x);
            float yClamped = Mathf.Clamp(this.transform.position.y, -SCREEN_BOUNDS.y, SCREEN_BOUNDS.y);
            this.transform.position = new Vector2(xClamped, yClamped);
        }

        // Catches the frame in which slotted turns true, by any path, and applies the shift edge
        // color.
        if (!wasSlotted && slotted)
        {
            SetLeftRightShiftColor();
        }

        wasSlotted = slotted;
    }
}
