/*
 * Enabling the screen cross-fades to the escape_nointro loop and turns off the main camera. The
 * handlers are called by name: a pony collision flashes the screen and resets the soul, and phase
 * completion hides the UI, fades the music and plays the EndPhase3 dialogue, whose completion
 * gives movement back to the pony.
 */
using DesignTools;
using UnityEngine;
using UnityEngine.UI;

public class SoulPhase3Screen : MonoBehaviour {
	[SerializeField] Camera mainCamera;
	[SerializeField] HopelessSoulPhase3 hopelessSoul;
	[SerializeField] Animator staticAnim;
	[SerializeField] GameObject screenUI;
	[SerializeField] PonyController3D ponyController;



	void OnEnable () {
		AudioController.Instance.CrossFadeLoop ("escape_nointro", 1f, 0.5f, 1f);
		mainCamera.enabled = false;
	}

	void OnPhaseComplete () {
		hopelessSoul.Reset ();
		screenUI.SetActive (false);
		AudioController.Instance.FadeOutLoop ();
		// Stopping comes before StartCoroutine, which runs the new sequence on this component, so
		// the new sequence is not cut off.
		StopAllCoroutines ();
		GetComponent<DialogueSequencer> ().StopCurrentSequence ();
		StartCoroutine (GetComponent<DialogueSequencer> ().DoSequence ("EndPhase3"));
	}

	void OnSequenceComplete (string ID) {
		if (ID == "EndPhase3") {
			ponyController.movementControlsEnabled = true;
		}
	}

	void OnPonyCollision () {
		ScreenEffects.instance.Flash ();
		hopelessSoul.Reset ();
		staticAnim.SetTrigger ("flash");
	}
}
