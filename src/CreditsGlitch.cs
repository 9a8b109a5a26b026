/*
 * Runs only when the credits were entered from the finale. It waits glitchStartTime seconds, stops
 * the music loop with a glitch sound, shows the glitch sprite animation and then loads the
 * end-dialogue scene.
 */
using UnityEngine;
using System.Collections;

public class CreditsGlitch : MonoBehaviour 
{
	[SerializeField] private AnimatingEffectSprite anim;
	[SerializeField] private float glitchStartTime = 47.0f;

	private void Start()
	{
		if(MainMenuCredits.enteringFromFinale)
		{
			StartCoroutine(GlitchSequence());
		}
	}

	private IEnumerator GlitchSequence()
	{
		yield return new WaitForSeconds(glitchStartTime);

		AudioController.Instance.StopLoop();
		AudioController.Instance.PlaySound("tvglitch");

		yield return new WaitForSeconds(0.8f);
		anim.gameObject.SetActive(true);
		anim.enabled = true;

		// The glitch animation gets 0.3 seconds on screen before the scene load replaces it.
		yield return new WaitForSeconds(0.3f);

		Application.LoadLevel("game_ENDDIALOGUE");
	}
}
