/*
 * Widens each child bar every frame at its own random rate, fixed once in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ScreenMeltEffect : MonoBehaviour 
{

	private int minSpeed = 20;
	private int maxSpeed = 60;

	private Dictionary<SpriteRenderer, float> screenBars = new Dictionary<SpriteRenderer, float>();
	
	void Awake()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			SpriteRenderer bar = transform.GetChild(i).GetComponent<SpriteRenderer>();
			bar.enabled = true;
			// Integer Random.Range excludes the max, so rates run from 2.0 to 5.9 scale units per
			// second.
			screenBars.Add(bar, Random.Range(minSpeed, maxSpeed) * 0.1f);
		}
	}
	
	public IEnumerator DoEffect(float speedModifier = 1)
	{
		while (true)
		{
			foreach (KeyValuePair<SpriteRenderer, float> pair in screenBars)
				pair.Key.transform.localScale = (Vector2)pair.Key.transform.localScale + new Vector2(pair.Value * Time.deltaTime * speedModifier, 0);
			// There is no exit condition; the caller's coroutine runs until it is stopped.
			yield return new WaitForEndOfFrame();
		}
	}

}
