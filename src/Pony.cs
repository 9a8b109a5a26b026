using UnityEngine;

/// <summary>
/// The player's pony in the finale: moves as a FollowingPony, jumps on the jump button while
/// grounded, and reports every trigger it enters upwards as OnPonyCollision.
/// </summary>
public class Pony : FollowingPony
{
	public static Pony instance;

	private const float JUMP_VELOCITY = 15f;

	protected override void Awake()
	{
		instance = this;
		base.Awake();
	}

	protected override void Update()
	{
		if(!PauseMenu.paused && grounded && InputManager.GetJumpButtonDown())
		{
			grounded = false;
			velocityY = JUMP_VELOCITY;
		}
		base.Update();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		SendMessageUpwards("OnPonyCollision", other.gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
