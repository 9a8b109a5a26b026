/*
 * Reveals act-select buttons one at a time in a row centred on this object, and later sends an
 * exit trigger to each visible one. MainMenu calls EnableButtons and DisableButtons. The number of
 * buttons shown comes from the saved act progress, or from forcedActProgress when forceActProgress
 * is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActButtons : MonoBehaviour 
{
	[SerializeField] private List<GameObject> buttons;

	[SerializeField] private bool forceActProgress = false;
	[SerializeField] private int forcedActProgress;

	private const float BUTTON_SPACING = 2.1f;
	private const float BUTTON_WAIT_TIME = 0.08f;

	public void EnableButtons()
	{
		StartCoroutine(DoEnableButtons());
	}

	private IEnumerator DoEnableButtons()
	{
		yield return new WaitForSeconds(0.5f);

		int actProgress = forceActProgress ? forcedActProgress : SaveManager.GetActProgress();
		// Each button i sits at (actProgress - 1) * -0.5 * 2.1 + i * 2.1 along x. For example,
		// with actProgress 3 the x positions are -2.1, 0 and 2.1. A button appears every 0.08
		// seconds after the first 0.5-second wait.
		for(int i = 0; i < actProgress; i++)
		{
			buttons[i].SetActive(true);
			
			// Spacing depends on how many buttons are on screen
			buttons[i].transform.localPosition = new Vector2(((actProgress - 1.0f) * -0.5f * BUTTON_SPACING) + (i * BUTTON_SPACING),0.0f);
			
			yield return new WaitForSeconds(BUTTON_WAIT_TIME);
		}
	}

	public void DisableButtons()
	{
		foreach(GameObject button in buttons)
		{
			// The colliders are turned off at once, before the staggered exit animations start, so
			// the buttons take no more clicks while they leave.
			button.GetComponent<BoxCollider2D>().enabled = false;
		}

		StartCoroutine(DoDisableButtons());
	}

	private IEnumerator DoDisableButtons()
	{
		foreach(GameObject button in buttons)
		{
			// A button that was never shown gets no trigger but still uses one 0.08-second wait
			// step.
			if(button.activeInHierarchy)
			{
				button.GetComponent<Animator>().SetTrigger("exit");
			}
			
			yield return new WaitForSeconds(BUTTON_WAIT_TIME);
		}
	}
}
