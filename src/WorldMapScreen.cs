/*
 * Keeps a static instance and runs its DialogueSequencer's "KeepReached" sequence as a coroutine.
 */
using UnityEngine;
using DesignTools;

public class WorldMapScreen : MonoBehaviour
{
	public static WorldMapScreen instance;

	void Awake()
	{
		instance = this;
	}

	public void StartKeepReachedSequence()
	{
		StartCoroutine(GetComponent<DialogueSequencer>().DoSequence("KeepReached"));
	}
}
