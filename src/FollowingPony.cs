using UnityEngine;

/// <summary>
/// A runner pony that walks right to a target x and falls back to its starting height, as
/// BackgroundPony does. Pony adds the player's jump to it.
/// </summary>
public class FollowingPony : MonoBehaviour
{
	private float intendedX;
	private float xMoveSpeed;

	private float originalY;
	protected float velocityY;
	protected bool grounded;

	protected virtual void Awake()
	{
		originalY = transform.position.y;
		intendedX = transform.position.x;
	}

	protected virtual void Update()
	{
		if(PauseMenu.paused)
			return;

		if(transform.position.x < intendedX) transform.position += new Vector3(Time.deltaTime * xMoveSpeed, 0, 0);
		else transform.position = new Vector3(intendedX, transform.position.y, 0);

		transform.position += new Vector3(0, velocityY * Time.deltaTime, 0);
		if(!grounded) velocityY -= 27.5f * Time.deltaTime;

		if(transform.position.y <= originalY)
		{
			transform.position = new Vector2(transform.position.x, originalY);
			velocityY = 0f;
			grounded = true;
		}
	}

	public void MoveToXPosition(float xPos, float moveSpeed)
	{
		intendedX = xPos;
		xMoveSpeed = moveSpeed;
	}

	public void DropFrom(float yHeight)
	{
		grounded = false;
		transform.position = new Vector3(transform.position.x, yHeight, 0);
	}
}
