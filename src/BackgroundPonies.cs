/*
 * Manages a row of background ponies; each pony killed by a laser reports itself upward, costs a
 * soul and is replaced by a new pony walking in from the left.
 */
using UnityEngine;
using System.Collections.Generic;
using DesignTools;

public class BackgroundPonies : MonoBehaviour 
{
	private const float NEW_PONY_START_XPOS = -30;
	
	[SerializeField] List<BackgroundPony> bgPonies;
	[SerializeField] GameObject bgPonyPrefab;
	
	public void ActivatePonies()
	{
		foreach (BackgroundPony bgPony in bgPonies)
		{
			bgPony.gameObject.SetActive(true);
			bgPony.MoveToXPosition(bgPony.transform.position.x, 5);
			// The target is recorded before this shift, so each pony walks 30 units right at 5 per
			// second and arrives after 6 seconds.
			bgPony.transform.position += new Vector3(NEW_PONY_START_XPOS, 0, 0);
		}
	}
	
	private void OnBackgroundPonyHit(GameObject hitPony)
	{
		FinaleScreen.instance.OnSoulLost();
		
		//spawn a new pony
		GameObject newPony = (GameObject)Instantiate(bgPonyPrefab);
		newPony.transform.parent = hitPony.transform.parent;
		newPony.GetComponent<BackgroundPony>().MoveToXPosition(hitPony.transform.position.x, 5);
		newPony.transform.position += new Vector3(NEW_PONY_START_XPOS, 0, 0);
	}
}
