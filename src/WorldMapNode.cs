/*
 * Holds a map node's level ID, its section-unlock settings and its connecting paths, and switches
 * the node between selectable and unselectable.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapNode : MonoBehaviour
{
    public string levelID;
    public GMPart5.UnlockableMapSection unlockedSection;
    [HideInInspector]
    public bool selectable = false;
    public List<WorldMapPath> paths = new List<WorldMapPath>();
    public bool unlockMapSection = true;

    public void SetSelectable(bool selectable)
    {
        this.selectable = selectable;
        BoxCollider2D BC2D = GetComponentInChildren<BoxCollider2D>();
        // A selectable node gets the continueBlock hover colour and a larger click box, 0.38 by
        // 0.36, shifted down by 0.1. Otherwise the hover colour resets and the box shrinks to a
        // 0.16 square.
        if (selectable)
        {
            GetComponentInChildren<ColorChangeOnHover>().SetHoverColor(MaterialHandler.instance.continueBlock);
            BC2D.offset = new Vector2(0f, -0.1f);
            BC2D.size = new Vector2(0.38f, 0.36f);
        }
        else
        {
            GetComponentInChildren<ColorChangeOnHover>().ResetHoverColor();
            BC2D.offset = new Vector2(0f, 0f);
            BC2D.size = new Vector2(0.16f, 0.16f);
        }
    }
}
