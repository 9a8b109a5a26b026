using UnityEngine;

/// <summary>
/// Orbits the camera around rotationPoint at 20 degrees per second.
/// </summary>
public class showcasecam : MonoBehaviour {
    public Transform rotationPoint;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (PauseMenu.paused) return;
        transform.RotateAround(rotationPoint.position, Vector3.up, 20 * Time.deltaTime);
	}
}
