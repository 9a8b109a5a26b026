/*
 * Oscillates the object along local X or Y around the position it had at Start, and freezes while
 * the game is paused.
 */
using UnityEngine;

public class SinWaveMovement : MonoBehaviour  {

	[SerializeField]
	private float minValue;
	[SerializeField]
	private float maxValue = 1f;
	[SerializeField]
	private float moveSpeed = 1f;
	[SerializeField]
	private bool moveInX = true;

	[SerializeField]
	private float movementDelta;
	private Vector2 originalPosition;

	private void Start() {
		originalPosition = transform.localPosition;
	}

	private void Update() {
		if (PauseMenu.paused) {
			return;
		}
		movementDelta += Time.deltaTime * moveSpeed;
		// The offset swings from minValue minus the range to minValue plus it, so defaults 0 and 1
		// give -1 to 1.
		float moveDistance = minValue + Mathf.Sin(movementDelta) * Mathf.Abs(maxValue - minValue);
		transform.localPosition = new Vector2(originalPosition.x + (moveInX ? moveDistance : 0f), originalPosition.y + (moveInX ? 0f : moveDistance));
	}
}
