using UnityEngine;

/// <summary>
/// Simply spins a transform on the Z axis at a given speed.
/// Used mainly for the 3D model ticket.
/// </summary>
public class SpinningTransform : MonoBehaviour {
	/// <summary>
	/// The speed with which the transform will spin per second.
	/// </summary>
	public float speed;

	private void Update() {
		if (PauseMenu.paused) {
			return;
		}
		// Euler angles read back in 0..360, so adding speed times delta each frame keeps rotating
		// smoothly past the wrap.
		transform.localRotation = Quaternion.Euler(0f, 0f, transform.localRotation.eulerAngles.z + speed * Time.deltaTime);
	}
}
