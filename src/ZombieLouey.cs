/*
 * Eases toward a target point on each unpaused frame, and loses health for every second that a
 * collider whose name contains "laser" stays in its trigger. At zero it tells FinaleScreen once,
 * because disabled is set first, and then destroys itself.
 */
using UnityEngine;

/// <summary>
/// Summoned enemy that eases to its position and wears down under the pony's laser.
/// </summary>
public class ZombieLouey : MonoBehaviour
{
	[SerializeField] private float health = 5f;
	[SerializeField] private float moveSpeed = 2.25f;
	private Vector2 intendedPosition;

	public bool disabled;

	void Awake()
	{
		intendedPosition = transform.position;
	}

	public void MoveToPosition(Vector2 position)
	{
		intendedPosition = position;
	}

	public void Disable()
	{
		disabled = true;
	}

	void Update()
	{
		if(PauseMenu.paused)
			return;

		transform.position = Vector2.Lerp(transform.position, intendedPosition, Time.deltaTime * moveSpeed);
	}

	void OnTriggerStay2D(Collider2D col)
	{
		if(disabled || !col.name.Contains("laser"))
			return;

		// Health counts seconds of contact, so the default 5 lasts five seconds under the laser.
		health -= Time.deltaTime;
		if(health <= 0f)
		{
			disabled = true;
			FinaleScreen.instance.OnLoueyDestroyed();
			Destroy(gameObject);
		}
	}
}
