using UnityEngine;

/// <summary>
/// A clickable collider: tells its own object of hover changes and sends OnButtonPress with itself
/// upwards on a left click.
/// </summary>
public class GenericButton : MonoBehaviour
{
	private static int pressFrame = -1;
	private bool hovering;

	void Update()
	{
		if (PauseMenu.paused)
		{
			return;
		}
		bool over = GetComponent<Collider2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		if (over != hovering)
		{
			hovering = over;
			SendMessage(over ? "OnButtonStartHover" : "OnButtonStopHover", SendMessageOptions.DontRequireReceiver);
		}
		// As with Unity's mouse events, one click presses one button, not one moved under it later in the frame.
		if (over && Input.GetMouseButtonDown(0) && pressFrame != Time.frameCount)
		{
			pressFrame = Time.frameCount;
			SendMessageUpwards("OnButtonPress", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
