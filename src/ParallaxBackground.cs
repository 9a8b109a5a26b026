/*
 * Scrolls the texture of the child named BG by scrollSpeed per second, 0.04 by default, and stops
 * while paused; instance is the most recent one to wake.
 */
using UnityEngine;

public class ParallaxBackground : MonoBehaviour
{
	public static ParallaxBackground instance;

	[SerializeField] float scrollSpeed = 0.04f;
	ScrollingTexture BG;

	void Update ()
	{
		if (PauseMenu.paused) {
			return;
		}
		BG.Scroll(scrollSpeed * Time.deltaTime);
	}

	void Awake () {
		instance = this;
		BG = transform.FindChild ("BG").GetComponent<ScrollingTexture>();
	}
}
