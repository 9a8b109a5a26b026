/*
 * Jitters the camera sideways around its starting x: at random intervals it picks a nearby target
 * and eases toward it each frame.
 */
using UnityEngine;

public class CameraJitter : MonoBehaviour 
{
	private float timer;
	private float intendedX;
	private float speed;
	private float xMin;
	private float xMax;
	private float waitMin;
	private float waitMax;
	private Vector3 originalPos;
	
	void Start()
	{
		// A SetMagnitude call made before Start is overwritten by this reset.
		ResetParams();
		originalPos = transform.position;
	}
	
	public void ResetParams()
	{
		speed = 10;
		xMin = -0.01f;
		xMax = 0.005f;
		waitMin = 0.01f;
		waitMax = 0.25f;
	}
	
	public void SetMagnitude(float magnitude)
	{
		speed = 10 * magnitude;
		xMin = -0.01f * magnitude;
		xMax = 0.005f * magnitude;
		// For magnitude 2 the waits become 0.005 to 0.125 s; a magnitude between 0 and 1 leaves
		// them at the 0.01 and 0.25 upper bounds.
		waitMin = Mathf.Clamp(0.01f / magnitude, 0.002f, 0.01f);
		waitMax = Mathf.Clamp(0.25f / magnitude, 0.05f, 0.25f);
	}
	
	void Update()
	{
		if (PauseMenu.paused) return;
		
		timer += Time.deltaTime;
		if (timer > 0)
		{
			intendedX = originalPos.x + Random.Range(xMin * 1000, xMax * 1000) * 0.001f;
			// The timer goes negative by the chosen wait and counts back up, so the next target is
			// picked once that wait has passed.
			timer -= Random.Range(waitMin * 1000, waitMax * 1000) * 0.001f;
		}
		
		transform.position = Vector3.Lerp(transform.position, new Vector3(intendedX, transform.position.y, transform.position.z), speed * Time.deltaTime);
	}
}
