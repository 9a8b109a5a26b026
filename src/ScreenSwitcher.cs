using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Main manager class for switching between screens in the game.
/// </summary>
public class ScreenSwitcher : MonoBehaviour {
	public static ScreenSwitcher instance;
	public static string loadedStartScreen;

	[HideInInspector]// String for the start screen name
	public string startScreen;
	[HideInInspector]
	public List<GameObject> screens = new List<GameObject>();
	[HideInInspector]
	public int editorSelectedScreenIndex; // The index of the screen chosen in the Editor script
	[HideInInspector]
	public int editorToggleEnabledScreenIndex; // The index of the screen with toggle enabled in the Editor script
	[HideInInspector]
	public string previousScreen;

	private string currentScreen;
	private GameObject currentScreenObj;

	// Transitioning
	[SerializeField] [Header("Transitions")]
	private Animation transitionAnimation;
	private string currentTransitionScreen;

	// Flashback
	[Header("Flashback Objects")]
	[SerializeField]
	private GameObject screenObject;
	[SerializeField]
	private GameObject flashbackObject;

	public string GetCurrentScreen() {
		return currentScreen;
	}

	private void Awake() {
		startScreen = "Intro";
		instance = this;
	}

	private void Start() {
		// loadedStartScreen is static, so a value set before the scene loads overrides the default
		// "Intro".
		if (string.IsNullOrEmpty(loadedStartScreen)) {
			SwitchToScreen(startScreen);
		} else {
			SwitchToScreen(loadedStartScreen);
		}
	}

	public void GoToFlashback() {
		Cursor.instance.gameObject.SetActive(false);
		screenObject.SetActive(false);
		// currentScreenObj is only set once SwitchToScreen has found a matching screen, so a
		// flashback before that hits a null.
		currentScreenObj.SetActive(false);
		flashbackObject.SetActive(true);
	}

	public void ReturnFromFlashback() {
		Cursor.instance.gameObject.SetActive(true);
		screenObject.SetActive(true);
		currentScreenObj.SetActive(true);
		flashbackObject.SetActive(false);
	}

	public void TransitionToScreen(string screen) {
		currentTransitionScreen = screen;
		transitionAnimation.gameObject.SetActive(true);
		transitionAnimation.Play();
	}

	/// <summary>
	/// Not referenced here; it is presumably raised by an event on the transition animation, and
	/// switches to the screen stored by TransitionToScreen.
	/// </summary>
	private void OnTransitionAnimation() {
		SwitchToScreen(currentTransitionScreen);
	}

	public void SwitchToScreen(string screen, float delay) {
		StartCoroutine(DoSwitchAfterDelay(screen, delay));
	}

	private IEnumerator DoSwitchAfterDelay(string screen, float delay) {
		yield return new WaitForSeconds(delay);
		SwitchToScreen(screen);
	}

	/// <summary>
	/// Switch to a specific screen.
	/// </summary>
	public void SwitchToScreen(string screenName) {
		previousScreen = currentScreen;
		currentScreen = screenName;

		foreach(GameObject screenObj in screens) {
			// A screen object is matched by its name with every "Screen" removed, so "IntroScreen"
			// answers to "Intro". All other screens are deactivated.
			if (screenName == screenObj.name.Replace("Screen", string.Empty)) {
				screenObj.SetActive(true);
				currentScreenObj = screenObj;
			} else {
				screenObj.SetActive(false);
			}
		}

		if (screenName == "Credits") {
			StartCoroutine(WaitThenResetCredits());
		}

		if (GameManager.instance) {
			GameManager.instance.OnScreenSwitch(screenName);
		}

		// Every switch resets code block statics and saves, including the very first switch from
		// Start.
		CodeBlock.ResetCodeBlockStatics();
		SaveManager.SaveGame();
	}

	/// <summary>
	/// Waits two frames then resets the credits, bc some stupid things were happening with timings.
	/// </summary>
	private IEnumerator WaitThenResetCredits() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		GameObject.Find("CreditsScroller").GetComponent<CreditsScroller>().Reset();
	}

	public void FinalCutscene() {

	}
}
