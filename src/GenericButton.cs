using UnityEngine;

/// <summary>
/// A clickable collider: tells its own object of hover changes and sends OnButtonPress with itself
/// upwards on a left click.
/// </summary>
public class GenericButton : MonoBehaviour
{
	private bool hovering;

	void Update()
	{
		if (PauseMenu.paused)
		{
			return;
		}
		Collider2D col = GetComponent<Collider2D>();
		bool over = col.enabled && col.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		if (over != hovering)
		{
			hovering = over;
			SendMessage(over ? "OnButtonStartHover" : "OnButtonStopHover", SendMessageOptions.DontRequireReceiver);
		}
		if (over && Input.GetMouseButtonDown(0))
		{
			SendMessageUpwards("OnButtonPress", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
