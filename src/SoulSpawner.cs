/*
 * Turns ponies into escaping souls at the end of the finale. Each group's BoxCollider2D children
 * are handled one after another: each pony is tinted red, then replaced with a soul prefab scaled
 * to the pony.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoulSpawner : MonoBehaviour
{
	private const float BASE_PONY_SIZE = 0.8f;

	[SerializeField] private GameObject escapingSoulPrefab;

	[Header("Ponies")]
	[SerializeField] private BackgroundPonies bgPonies;
	[SerializeField] private MidFlyingPonies flyingPonies;

	public void StartSpawningSouls()
	{
		// The background group starts after 0.5 s and the flying group after 5 s. Scrolling groups
		// whose names contain "Ponies" start at once and are marked destroyOnReset.
		StartCoroutine(SpawnSoulsSequence(bgPonies.gameObject, 0.5f));
		StartCoroutine(SpawnSoulsSequence(flyingPonies.gameObject, 5f));

		foreach(ScrollingScenery s in FindObjectsOfType<ScrollingScenery>())
		{
			if(s.name.Contains("Ponies"))
			{
                s.destroyOnReset = true;
                StartCoroutine(SpawnSoulsSequence(s.gameObject));
			}
		}

	}

	private IEnumerator SpawnSoulsSequence(GameObject poniesParent, float delay = 0f)
	{
		yield return new WaitForSeconds(delay);

		if(poniesParent != null)
		{
			// Children are handled in sequence, about 0.9 s each, so a group of ten ponies takes
			// roughly 9 seconds.
			List<BoxCollider2D> ponyChildren = new List<BoxCollider2D>(poniesParent.transform.GetComponentsInChildren<BoxCollider2D>());
			foreach(BoxCollider2D child in ponyChildren)
			{
				// Ponies can be destroyed while earlier ones are being processed, so both the
				// child and the pony are checked again after each wait.
				if(child != null)
				{
					yield return StartCoroutine(SpawnEscapingSoul(child.gameObject));
				}
			}
		}
	}

	private IEnumerator SpawnEscapingSoul(GameObject pony)
	{

		//make red
		yield return new WaitForSeconds(0.8f);

		if(pony != null)
		{
			foreach(SpriteRenderer s in pony.GetComponentsInChildren<SpriteRenderer>())
			{
				s.color = MaterialHandler.instance.red;
			}
		}

		//out of body soul exit
		yield return new WaitForSeconds(0.1f);

		if(pony != null)
		{
			GameObject soul = Instantiate(escapingSoulPrefab) as GameObject;
			soul.transform.position = pony.transform.position;
			// The soul is scaled by the pony's x scale times 0.8, so a pony scaled 1.25 leaves the
			// prefab's scale unchanged.
			soul.transform.localScale = soul.transform.localScale * (pony.transform.localScale.x * BASE_PONY_SIZE);
			Destroy(pony);
		}
	}

}
