using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stores minimized OSWindows and displays clickable buttons to peek at them.
/// It is a singleton, but can be set to deactivate instance support on scenes where multiple text bars
/// are required.
/// </summary>
public class OSBottomBar : MonoBehaviour {

	public static OSBottomBar instance;
	public GameObject buttonObject;
	public GameObject notificationObject;

	[SerializeField]
	private bool inSceneWithMultipleBottomBars;

	private List<OSWindow> storedWindows = new List<OSWindow>();
	private List<GameObject> buttons = new List<GameObject>();
	private float buttonSpacing = 2.2f; // Spacing between the peek buttons.
	private float anchorPos = -5f; // The initial position of the first button, from the left border.

	private void Awake() {
		// Last one awakened becomes the instance; with multiple bars, enabling a bar reclaims it.
		instance = this;
	}

	private void OnEnable() {
		if (inSceneWithMultipleBottomBars) {
			instance = this;
		}
	}

	/// <summary>
	/// Invoked when a button is pressed.
	/// </summary>
	private void OnButtonPress(GameObject button) {
		// storedWindows and buttons are kept in step by index, so the button's index picks its
		// window; both lists must always be added and removed together.
		ReleaseWindow(storedWindows[buttons.IndexOf(button)]);
		// Destroy the object
		Destroy(button);
		buttons.Remove(button);
		AudioController.Instance.PlaySound("blip2");
		// Re align the user minimized buttons once done.
		ReAlignButtons();
	}

	/// <summary>
	/// Releases a firm grip the bottom socket has on a window. Return it to normal, and make it visible.
	/// </summary>
	private void ReleaseWindow(OSWindow win) {
		storedWindows.Remove(win);
		win.gameObject.SetActive(true);
		win.numNotifications = 0;
		win.minimized = false;
	}

	/// <summary>
	/// Re-aligns the buttons so there they all start from the same position, in a nice, but not perfect pattern.
	/// </summary>
	private void ReAlignButtons() {
		for (int i = 0; i < buttons.Count; i++) {
			// Buttons are placed by world position starting at x = -5 and 2.2 apart, e.g. the
			// third button sits at -0.6.
			buttons[i].transform.position = new Vector2(anchorPos + buttonSpacing * i, transform.position.y);
		}
	}

	/// <summary>
	/// Stores a window by hiding it.
	/// </summary>
	/// <param name="win">The window component to store.</param>
	public void StoreWindow(OSWindow win) {
		if (win != null) {
			storedWindows.Add(win);
			win.gameObject.SetActive(false);
			GameObject button = Instantiate(buttonObject);
			button.SetActive(true);
			buttons.Add(button);
			button.transform.parent = transform;
			TextMesh buttonText = button.GetComponentInChildren<TextMesh>();
			// Add text to the button to indicate the window it is of.
			if (buttonText != null) {
				// The notification badge is only added when the button has a TextMesh.
				buttonText.text = Localization.LocalizeText(win.winName);
				buttonText.GetComponent<RedBlueEffect>().UpdateEffect();
				// If this window has any notifications, add a little badge with the count.
				if (win.numNotifications > 0) {
					GameObject notificationObj = Instantiate(notificationObject);
					notificationObj.transform.parent = button.transform;
					notificationObj.transform.localPosition = new Vector2(0.93f, 0.13f);
					notificationObj.SetActive(true);
					TextMesh notificationText = notificationObj.GetComponentInChildren<TextMesh>();
					notificationText.text = win.numNotifications.ToString();
					notificationText.GetComponent<RedBlueEffect>().UpdateEffect();
				}
			}
			ReAlignButtons();
		}
	}
}
