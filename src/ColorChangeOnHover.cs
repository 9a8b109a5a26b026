/*
 * Recolours a button's PIVisibleElement while the pointer hovers over it, or every such element
 * under the button when recursive is set. When hovering ends, it restores the colour captured at
 * Awake. The hover handlers are reached by message name, and SetHoverColor and ResetHoverColor let
 * other code swap the hover colour temporarily.
 */
using UnityEngine;

[RequireComponent(typeof(GenericButton))]
public class ColorChangeOnHover : MonoBehaviour
{    
    public Color hoverColor;

    private Color originalColor;
    private Color specifiedHoverColor;

    [SerializeField]
    private bool recursive;

    private bool hovering;

    void Awake()
    {
        if (!recursive)
        {
            // In recursive mode, the first element found supplies the single colour restored to
            // the whole subtree. This object is checked before its children.
            originalColor = GetComponent<PIVisibleElement>().PColor;
        }
        else
        {
            originalColor = GetComponentInChildren<PIVisibleElement>().PColor;
        }
        // Keeps the inspector hover colour so that ResetHoverColor can undo SetHoverColor.
        specifiedHoverColor = hoverColor;
    }

    public void ResetHoverColor()
    {
        hoverColor = specifiedHoverColor;
    }

    public void SetHoverColor(Color c)
    {
        hoverColor = c;
        // Takes effect at once only while hovering; otherwise it applies from the next hover
        // start.
        if (hovering)
        {
            if (recursive)
            {
                Recurse(this.transform, c);
            }
            else
            {
                GetComponent<PIVisibleElement>().PColor = c;
            }
        }
    }

    void OnButtonStartHover()
    {
        if (recursive)
        {
            Recurse(transform, hoverColor);
        }
        else
        {
            GetComponent<PIVisibleElement>().PColor = hoverColor;
        }
        hovering = true;
    }

    void OnButtonStopHover()
    {
        if (recursive)
        {
            Recurse(transform, originalColor);
        }
        else
        {
            GetComponent<PIVisibleElement>().PColor = originalColor;
        }
        hovering = false;
    }

    /// <summary>
    /// Walks the whole subtree depth-first, root included, and skips objects without a
    /// PIVisibleElement.
    /// </summary>
    private void Recurse(Transform parent, Color c)
    {
        PIVisibleElement r = parent.GetComponent<PIVisibleElement>();
        if (r)
        {
            r.PColor = c;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            Recurse(parent.GetChild(i), c);
        }
    }
}
