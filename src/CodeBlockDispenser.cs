/*
 * Holds a stack of code blocks under its transform and releases them one at a time. Only the
 * released block's BoxCollider2D is turned on. While the dispenser is enabled it listens to
 * CodeBlock.OnBlockPlaced, and slotting the current block releases the next one. When the list
 * runs out, depleted is set and currentBlock becomes null.
 */
using System.Collections.Generic;
using UnityEngine;

public class CodeBlockDispenser : MonoBehaviour
{
    public List<CodeBlock> blocks;
    public List<CodeBlock.BlockType> initialOrdering;
    private const float BLOCK_SPACING = 0.8f;

    [HideInInspector]
    public CodeBlock currentBlock;

    [HideInInspector]
    public bool depleted = false;

    void OnEnable()
    {
        CodeBlock.OnBlockPlaced += BlockPlaced;
    }

    void OnDisable()
    {
        CodeBlock.OnBlockPlaced -= BlockPlaced;
    }

    // Placing the released block in a slot releases the next one.
    private void BlockPlaced(CodeBlock block, CodeLine slot)
    {
        if (block == currentBlock)
        {
            DispenseNextBlock();
        }
    }

    void Start()
    {
        // A copy is passed because InitializeWithBlocks clears blocks first; passing the same list
        // would empty its own source.
        InitializeWithBlocks(new List<CodeBlock>(blocks));
    }

    public void InitializeWithBlocks(List<CodeBlock> initialBlocks)
    {
        blocks.Clear();

        // Each listed type takes the first unused block of that type. Types with no free block are
        // skipped, and blocks of unlisted types are dropped, so [Jump, Jump] with one Jump block
        // yields a list of one.
        if (initialOrdering != null && initialOrdering.Count > 0)
        {
            // Reorder the blocks according to the enum list
            foreach (CodeBlock.BlockType type in initialOrdering)
            {
                foreach (CodeBlock block in initialBlocks)
                {
                    if (block.type == type && !blocks.Contains(block))
                    {
                        blocks.Add(block);
                        break;
                    }
                }
            }
        }
        else
        {
            blocks = new List<CodeBlock>(initialBlocks);
        }



        ArrangeBlocks();

        if (blocks.Count > 0)
        {
            foreach (CodeBlock block in blocks)
            {
                block.GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        DispenseNextBlock();
    }

    void ArrangeBlocks()
    {
        for (int i = 0; i < blocks.Count; i++)
        {
            blocks[i].transform.parent = this.transform;
            // Blocks stack upward from one spacing above the dispenser: index 0 at 0.8, index 1 at
            // 1.6.
            blocks[i].transform.localPosition = new Vector2(0, (i + 1) * BLOCK_SPACING);
        }
    }

    public CodeBlock DispenseNextBlock()
    {
        // Reduce the Y position of each remaining block by the spacing value
        foreach (CodeBlock block in blocks)
        {
            // The shift runs before removal, so the released block drops by 0.8 as well. Blocks
            // already handed out are no longer in the list and stay put.
            block.transform.position = new Vector2(block.transform.position.x, block.transform.position.y - BLOCK_SPACING);
        }

        // Get the next block in the list
        if (blocks.Count > 0)
        {
            blocks[0].GetComponent<BoxCollider2D>().enabled = true;
            currentBlock = blocks[0];
            blocks.RemoveAt(0);
        }
        else
        {
            depleted = true;
            currentBlock = null;
        }

        return currentBlock;
    }

    /// <summary>
    /// True only after DispenseNextBlock has run with nothing left and nothing has been dispensed
    /// since.
    /// </summary>
    public bool IsEmpty()
    {
        return depleted && currentBlock == null;
    }
}
