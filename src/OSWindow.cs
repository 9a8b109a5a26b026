using UnityEngine;

public class OSWindow : MonoBehaviour {

	public string winName; // The window's name.
	public int numNotifications; // Number of notifications waiting in this window.
	public bool startMinimized; // Does the window start as minimized?
	public bool minimized; // Is this window minimized?

	/// <summary>
	/// Shake the window and any content within.
	/// </summary>
	public void Shake() {
		ScreenEffects.instance.Glitch(0.3f, true);
		GetComponent<Animation>().Play();
	}

	private void OnButtonPress(GameObject button) {
		// Any drag in progress is cancelled before closing or minimizing so the window does not
		// keep following the cursor.
		GetComponent<Draggable>().CancelDrag();
		if (button.name == "Close") {
			AudioController.Instance.PlaySound("blip2");
			gameObject.SetActive(false);
		} else {
			if (button.name == "Minimize") {
				if (OSBottomBar.instance) {
					OSBottomBar.instance.StoreWindow(this);
				}
				AudioController.Instance.PlaySound("blip2");
				// Set even when no bottom bar exists, in which case the window stays visible yet
				// is marked minimized.
				minimized = true;
			}
		}
	}
}
