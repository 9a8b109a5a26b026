using UnityEngine;

/// <summary>
/// Times the third phase of the hopeless soul fight; once phaseLength passes it stops and sends
/// OnPhaseComplete upwards.
/// </summary>
public class HopelessSoulPhase3 : MonoBehaviour
{
	[SerializeField] private float phaseLength = 30f;
	private float phaseTime;

	void Update()
	{
		if(PauseMenu.paused)
			return;

		phaseTime += Time.deltaTime;
		if(phaseTime >= phaseLength)
		{
			enabled = false;
			SendMessageUpwards("OnPhaseComplete", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Reset()
	{
		phaseTime = 0f;
	}
}
