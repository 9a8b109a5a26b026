/*
 * Sets the map pony's look: facing and walking animation on the AnimatingEffectSprite child, and
 * the jump pose through the Animator and PISpriteRenderer.
 */
using UnityEngine;

public class WorldMapPony : MonoBehaviour
{
    public static WorldMapPony instance;

    void Awake()
    {
        instance = this;
    }

    public void StartMove(Vector2 dir)
    {
        // Keeps the scale's size and takes only its sign from dir.x: a positive x faces right, and
        // zero or negative faces left. The y scale is set to the same size.
        float scaleAbs = Mathf.Abs(GetComponentInChildren<AnimatingEffectSprite>().transform.localScale.x);
        if (dir.x > 0)
        {
            GetComponentInChildren<AnimatingEffectSprite>().transform.localScale = new Vector2(1f * scaleAbs, scaleAbs);
        }
        else
        {
            GetComponentInChildren<AnimatingEffectSprite>().transform.localScale = new Vector2(-1f * scaleAbs, scaleAbs);
        }
        GetComponentInChildren<AnimatingEffectSprite>().StartAnimating();
    }

    public void StopMove()
    {
        GetComponentInChildren<AnimatingEffectSprite>().StopAnimating();
    }

    public void JumpAnim()
    {
        GetComponentInChildren<Animator>().SetBool("inlevel", true);
        // Shows frames[1] for the jump, while ResetSprite shows frames[0], so frames needs at
        // least two entries.
        GetComponentInChildren<PISpriteRenderer>().PSprite = GetComponentInChildren<AnimatingEffectSprite>().frames[1];
    }

    public void ResetSprite()
    {
        GetComponentInChildren<Animator>().SetBool("inlevel", false);
        GetComponentInChildren<PISpriteRenderer>().PSprite = GetComponentInChildren<AnimatingEffectSprite>().frames[0];
    }
}
