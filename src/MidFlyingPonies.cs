/*
 * Sends the first mid-flying pony toward x -12 when enabled. When a child pony reports a hit, it
 * counts a lost soul and spawns a replacement under the same parent, 6 units to the left.
 */
using UnityEngine;

public class MidFlyingPonies : MonoBehaviour
{
	private const float NEW_PONY_START_XPOS = -6f;

	[SerializeField] private GameObject flyingPonyPrefab;

	[SerializeField] private GameObject initialPony;

	void OnEnable()
	{
		initialPony.GetComponent<MidFlyingPony>().MoveToXPosition(-12f, 5f);
	}

	void OnFlyingPonyHit(GameObject hitPony)
	{
		FinaleScreen.instance.OnSoulLost();

		//spawn new pony
		GameObject newPony = Instantiate(flyingPonyPrefab) as GameObject;
		newPony.transform.parent = hitPony.transform.parent;
		newPony.GetComponent<MidFlyingPony>().MoveToXPosition(-12f, 5f);
		newPony.transform.position += new Vector3(NEW_PONY_START_XPOS, 0, 0);
	}
}
