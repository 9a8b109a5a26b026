/*
 * While enabled, moves its sprite to a random spot at a random uniform scale every 0.1 s;
 * StartEffect and StopEffect toggle both the sprite and this component, so Update runs only during
 * the effect.
 */
using UnityEngine;

public class ScreenObscureEffect : MonoBehaviour 
{
	private const float SCALE_MIN = 1;
	private const float SCALE_MAX = 6;

	private const float JUMP_TIME = 0.1f;
	private readonly Vector2 JUMP_RANGE = new Vector2(9, 5);
	
	private float jumpTimer;
	
	public void StartEffect()
	{
		GetComponent<SpriteRenderer>().enabled = true;
		this.enabled = true;
	}
	
	public void StopEffect()
	{
		GetComponent<SpriteRenderer>().enabled = false;
		this.enabled = false;
	}
	
	void Update()
	{
		if (PauseMenu.paused) return;

		jumpTimer += Time.deltaTime;
		if (jumpTimer > JUMP_TIME)
		{
			jumpTimer = 0;
			// x lands in -9..9 and y in -5..5.
			transform.position = new Vector2(-JUMP_RANGE.x + Random.value * JUMP_RANGE.x * 2, -JUMP_RANGE.y + Random.value * JUMP_RANGE.y * 2);
			float scale = SCALE_MIN + Random.value * (SCALE_MAX - SCALE_MIN);
			transform.localScale = new Vector2(scale, scale);
		}
	}
}
