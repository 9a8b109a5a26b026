using UnityEngine;

public class RedBlueEffect : MonoBehaviour
{
    // This wasn't able to be configured properly, so it's fixed for the sake of consistency.
	private const float SPACING = .03f;

	public bool inWindow;        // allow the colored effects to be placed in a window.
    public bool scaleEffect;     // rather than 3d, just scale the clone and add it directly on top to create an outline look

    // Everything save the more smaller adjustments to where the layers are placed should be handled by setting them in the inspector.
    [SerializeField] private bool onBackLayer;      // rather than the colored effects being on the same layer, put them behind the effected object on a new layer
    [SerializeField] private bool directlyUnderParent;     // this updates the colored clone to be placed in the same layer as the actual parent (and likely only works for the roof glitch)
    [SerializeField] private bool matchZPos;
    [SerializeField] private bool sortRedFirst;
    [SerializeField] private bool matchOpacity;

    [HideInInspector] public GameObject e1, e2;

	[SerializeField] private string fontOverride;
    [SerializeField] private bool showBlue = true, showRed = true;


	private SpriteRenderer spriteRenderer;
	private TextMesh textMesh;

	void Awake()
	{
		Clear();

        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		textMesh = gameObject.GetComponent<TextMesh>();

        CreateSprites();
	}

    private void CreateSprites()
    {
        for (int i = 0; i < 2; i++)
        {
            if (!showRed && i == 1) continue;
            if (!showBlue && i == 0) continue;

            GameObject thing = null;

            // Clone for the colored Sprite
            if (spriteRenderer)
            {
                thing = Instantiate(Resources.Load("Prefabs/EmptySprite") as GameObject) as GameObject;
                SpriteRenderer spr_thing = thing.GetComponent<SpriteRenderer>();

                spr_thing.sprite = spriteRenderer.sprite;
                spr_thing.color = MaterialHandler.instance.allColors[i];
                spr_thing.sortingOrder = spriteRenderer.sortingOrder - (onBackLayer? 5 : 0);
                spr_thing.sortingLayerName = spriteRenderer.sortingLayerName;

                // Keeps the tint color but copies the source alpha so the clones fade with the
                // original.
                if (matchOpacity) spr_thing.color = new Color (spr_thing.color.r, spr_thing.color.g, spr_thing.color.b, spriteRenderer.color.a);
            }

            // Clone for the colored Text Mesh
            if (textMesh)
            {
                // fontOverride is added to the prefab name to pick a font-specific template.
                thing = Instantiate(Resources.Load("Prefabs/EmptyTextMesh" + fontOverride) as GameObject) as GameObject;
                TextMesh tm_thing = thing.GetComponent<TextMesh>();

                tm_thing.font = textMesh.font;
                tm_thing.fontSize = textMesh.fontSize;
                tm_thing.anchor = textMesh.anchor;
                tm_thing.alignment = textMesh.alignment;
                tm_thing.text = textMesh.text;
                tm_thing.color = MaterialHandler.instance.allColors[i];
                tm_thing.lineSpacing = textMesh.lineSpacing;
                tm_thing.characterSize = textMesh.characterSize;
            }

            // Returns rather than continuing, so with neither sprite nor text no clone is made.
            if (thing == null) return;

            thing.transform.parent = transform;

            thing.transform.localScale = new Vector3(1f,1f,1f);
            thing.transform.rotation = transform.rotation;

            // Outline mode uses a fixed ±0.015 offset; the layered look uses ±SPACING. Blue (i 0)
            // goes right and red goes left.
            if (scaleEffect) thing.transform.position = (Vector2)transform.position + new Vector2((i == 0? .015f : -.015f), 0);
            else thing.transform.position = (Vector2)transform.position + new Vector2(i == 0? SPACING : -SPACING, 0);

            // Clear finds old clones by this "effect_" prefix, so keep the name.
            thing.gameObject.name = "effect_" + (i + 1);

            if (matchZPos) thing.transform.position = new Vector3(thing.transform.position.x, thing.transform.position.y, transform.position.z);


            if (inWindow)
            {
                GUILayer gui = thing.AddComponent<GUILayer>();
                gui.ChangeOrder(GetComponent<Renderer>().sortingOrder - 5);

                if (directlyUnderParent)
                {
                    if (spriteRenderer != null)
                        gui.layer = spriteRenderer.sortingLayerName;

                    else if (textMesh != null)
                        gui.layer = textMesh.GetComponent<Renderer>().sortingLayerName;
                }
            }
            else
            {
                thing.gameObject.layer = 9; // Bkg Effect hax
            }

            // Raises the original sprite one step so it sits above the first clone.
            if (i == 0 && sortRedFirst)
            {
                SpriteRenderer original = GetComponent<SpriteRenderer>();
                original.sortingOrder = original.sortingOrder + 1;
            }

            // Only runs when that pass built a clone; with only one color shown, the other field
            // keeps its old value.
            if (i == 0) e1 = thing;
            else e2 = thing;
        }
    }

    void Clear()
    {
        // Destroy is deferred to the end of the frame, so the child count stays steady during this
        // loop.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.Contains("effect_"))
                Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Rebuilds the clones, for example after the sprite or text has changed.
    /// </summary>
    public void UpdateEffect()
    {
        Clear();
        CreateSprites();
    }

    public void Hide()
    {
        if (e1) e1.GetComponent<Renderer>().enabled = false;
        if (e2) e2.GetComponent<Renderer>().enabled = false;
    }

    public void Show()
    {
        if (e1) e1.GetComponent<Renderer>().enabled = true;
        if (e2) e2.GetComponent<Renderer>().enabled = true;
    }
}
