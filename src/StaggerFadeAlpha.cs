/*
 * Steps a sprite's alpha through a list of values, optionally on start, keeping its original RGB.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StaggerFadeAlpha : MonoBehaviour 
{
	[SerializeField] private List<float> fadeSteps;
	[SerializeField] private float fadeTime;
	[SerializeField] private bool fadeOnStart;
	
	void Start () 
	{
		if (fadeOnStart) StartFade();
	}
	
	public void StartFade()
	{
		StartCoroutine(DoFade());
	}
	
	private IEnumerator DoFade()
	{
		Color originalColor = GetComponent<SpriteRenderer>().color;
		foreach (float fadeAmount in fadeSteps)
		{
			GetComponent<SpriteRenderer>().color = new Color(originalColor.r, originalColor.g, originalColor.b, fadeAmount);
			// Steps share the total time evenly, so 4 steps over 2 s hold 0.5 s each; an empty
			// list skips the loop.
			yield return new WaitForSeconds(fadeTime/fadeSteps.Count);
		}
	}
}
