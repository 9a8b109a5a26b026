using UnityEngine;
using System.Collections;

/// <summary>
/// Waits a given amount of time before switching to a given screen.
/// </summary>
public class WaitThenScreenSwitch : MonoBehaviour {
	public float waitTime;
	public string nextScreen;
	public bool doTransition;
	[SerializeField]
	private bool waitOnStart = true;

	private void Start() {
		if (waitOnStart) {
			StartCoroutine(DoWait());
		}
	}

	// If waiting on enable.
	private void OnEnable() {
		// With waitOnStart off, the wait restarts every time the object is enabled, including the
		// first time.
		if (!waitOnStart) {
			StartCoroutine(DoWait());
		}
	}

	/// <summary>
	/// Performs the waiting part.
	/// </summary>
	private IEnumerator DoWait() {
		// WaitForSeconds is scaled time, so a paused timeScale of 0 holds the switch.
		yield return new WaitForSeconds(waitTime);
		if (doTransition) {
			ScreenSwitcher.instance.TransitionToScreen(nextScreen);
		} else {
			ScreenSwitcher.instance.SwitchToScreen(nextScreen);
		}
	}
}
