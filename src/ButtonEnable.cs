/*
 * Shows the linked button while the mouse is over this object's collider and hides it otherwise,
 * starting hidden.
 */
using UnityEngine;

public class ButtonEnable : MonoBehaviour {

    public GameObject button;

    private bool wasHovering;

	// Use this for initialization
	void Start () {
        button.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        if (PauseMenu.paused)
            return;
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (GetComponent<Collider2D>().OverlapPoint(mousePos))
        {
            // wasHovering limits the SetActive calls to the frames where hovering begins or ends.
            if (!wasHovering)
            {
                button.SetActive(true);
            }
            wasHovering = true;
        }
        else
        {
            if (wasHovering)
            {
                button.SetActive(false);
            }
            wasHovering = false;
        }
	}
}
