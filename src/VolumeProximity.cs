/*
 * Scales this object's AudioSource volume by mouse distance: full at zero, silent from about 5.4
 * world units.
 */
using UnityEngine;

public class VolumeProximity : MonoBehaviour  {

	private void Update() {
		if (PauseMenu.paused) {
			return;
		}
		Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		float distance = Vector2.Distance(mousePos, transform.position);
		float distanceToVolume = Mathf.Clamp(10f - Mathf.Pow(distance * 4f, 0.75f), 0f, 10f);
		GetComponent<AudioSource>().volume = distanceToVolume / 10f;
	}
}
