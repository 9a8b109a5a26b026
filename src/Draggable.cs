/*
 * Lets the player drag an object with the mouse, one object at a time through the static
 * currentDragging, and makes its Rigidbody2D kinematic while it is held. A dragged object that
 * comes within 1.5 units of goalPos snaps there and tells the GameManager. Any object that leaves
 * the ±12 by ±6 area is sent back to the origin. Options-menu draggables also tint on hover and
 * play particles with a sound on collisions.
 */
using UnityEngine;

public class Draggable : MonoBehaviour
{
    /// <summary>
    /// Set every frame while an object is held, and cleared on release, on reaching the goal or by
    /// CancelDrag. A press starts a new drag only while it is null.
    /// </summary>
    public static Draggable currentDragging;

    public bool hasGoalPos;
    public Vector2 goalPos;

    public bool isOptionsMenuDraggable = false;

    /// <summary>
    /// Lets the object be dragged while the pause menu is open.
    /// </summary>
    public bool overridePause;

    public bool soundEffect = true;

    public Color hoverColor = Color.white;
    public Color defaultColor = Color.white;

    private bool dragging;
    private Vector2 posAdjust;

    public void CancelDrag()
    {
        this.dragging = false;
        Draggable.currentDragging = null;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (isOptionsMenuDraggable)
        {
            ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
            // The isPlaying check stops repeated contacts from restarting the effect and the sound
            // while they are still playing.
            if (!ps.isPlaying)
            {
                ps.Play();
                AudioController.Instance.PlaySound("glitch");
            }
        }
    }

    void Update()
    {
        if (PauseMenu.paused && !overridePause)
            return;
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (isOptionsMenuDraggable)
        {
            if (GetComponent<Collider2D>().OverlapPoint(mousePos))
            {
                GetComponent<TextMesh>().color = hoverColor;
            }
            else
            {
                GetComponent<TextMesh>().color = defaultColor;
            }
        }
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (Input.GetMouseButtonDown(0) && GetComponent<Collider2D>().OverlapPoint(mousePos) && Draggable.currentDragging == null)
        {
            if (soundEffect)
            {
                AudioController.Instance.PlaySound("blip1");
            }
            dragging = true;
            if (isOptionsMenuDraggable)
            {
                // Options-menu items jump to centre on the cursor. Other objects store position
                // minus mouse, so adding it back later keeps the grab point under the cursor.
                posAdjust = Vector2.zero;
            }
            else
            {
                posAdjust = (Vector2)transform.position - mousePos;
            }
            if (rb)
            {
                // Kinematic while held so that physics does not pull against the mouse. It returns
                // to dynamic on release.
                rb.isKinematic = true;
            }
        }
        else if (!Input.GetMouseButton(0) && dragging)
        {
            // Release is detected when the button is no longer held, not only on the button-up
            // frame.
            dragging = false;
            Draggable.currentDragging = null;
            if (rb)
            {
                rb.isKinematic = false;
            }
        }
        if (dragging)
        {
            Draggable.currentDragging = this;
            transform.position = mousePos + posAdjust;
            if (hasGoalPos && Vector2.Distance(transform.position, goalPos) < 1.5f)
            {
                dragging = false;
                currentDragging = null;

                transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                transform.position = goalPos;
                // Stays kinematic after snapping, so it remains on the goal.
                if (rb) rb.isKinematic = true;

                GameManager.instance.DraggableGoalReached(this.gameObject);
                // Returning here skips the bounds check below for this frame.
                return;
            }


        }
        if (transform.position.x < -12f || transform.position.x > 12f || transform.position.y < -6f || transform.position.y > 6f)
        {
            // Assigning a Vector2 also sets z to 0.
            transform.position = Vector2.zero;
        }
    }
}
