/*
 * Tracks one execution pointer by its current and previous thread and line indices, together with
 * the scene object that shows it. With lerpToTarget, Position reads and writes the LerpPosition
 * target so the object glides there; otherwise it moves the transform directly. The constructor
 * saves the sprite's starting color and switches any LerpPosition component on or off to match.
 */
using UnityEngine;

public class CodePointer {
    public bool lerpToTarget;
    public Transform pointerObject;
    public bool isDuplicate;
    public int prevLineIndex;
    public int prevThreadIndex;
    public int lineIndex;
    public int threadIndex;
    public bool ignoreNextTeleport;
    public Color originalPointerColor;
    public bool destroyAfterUpdate = false;
    public CodePointer(Transform pointerObject, bool isDuplicate, bool lerpToTarget)
    {
        this.pointerObject = pointerObject;
        this.isDuplicate = isDuplicate;
        this.originalPointerColor = pointerObject.GetComponent<SpriteRenderer>().color;
        this.lerpToTarget = lerpToTarget;
        if (pointerObject.GetComponent<LerpPosition>())
        {
            pointerObject.GetComponent<LerpPosition>().enabled = lerpToTarget;
        }
    }
    public Vector2 Position
    {
        get {
            // In lerp mode the getter returns where the pointer is heading, not where it is drawn
            // at this moment.
            return lerpToTarget ? pointerObject.GetComponent<LerpPosition>().intendedPos : (Vector2)pointerObject.position;
        }
        set {
            // Once destroyAfterUpdate is set, writes are ignored and the object keeps its last
            // position.
            if(!destroyAfterUpdate)
            {
                if (lerpToTarget)
                {
                    pointerObject.GetComponent<LerpPosition>().intendedPos = value;
                }
                else
                {
                    pointerObject.transform.position = value;
                }
            }
        }
    }
}
