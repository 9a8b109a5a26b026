using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The controller for the shortcuts bar in the OS: click one of the buttons, and an OSWindow might show up,
/// or reappear.
/// </summary>
public class OSShortcuts : MonoBehaviour {

	// All available windows.
	public List<OSWindow> windows = new List<OSWindow>();

	private void OnButtonPress(GameObject button) {
		string buttonName = button.name.Replace("Shortcut_", string.Empty);
		bool clickedSomething = false;
		foreach (OSWindow win in windows) {
			// Matching is by substring, so a shortcut named "Shortcut_Mail" opens every window
			// whose name contains "Mail".
			if (win != null && win.name.Contains(buttonName)) {
				clickedSomething = true;
				// Minimized windows are skipped so a stored window is not shown twice; break only
				// happens after storing a start-minimized window.
				if (!win.minimized) {
					win.gameObject.SetActive(true);
					if (win.startMinimized) {
						OSBottomBar.instance.StoreWindow(win);
						win.minimized = true;
						break;
					}
				}
			}
		}
		// Flash bright red if the window does not exist.
		if (!clickedSomething) {
			ScreenEffects.instance.Flash();
		}
	}
}
