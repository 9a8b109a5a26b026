/*
 * Steps a SpriteRenderer through a frame list on a timer. StartFromBeginning shows frame 0 and
 * restarts the timer, Clear stops and blanks the sprite, and StartAnimating or StopAnimating
 * resume or halt without moving the position. The frames list must hold at least one sprite.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loops its SpriteRenderer through the frames while animating; enabling it starts the animation.
/// </summary>
public class AnimatingEffectSprite : MonoBehaviour
{
	public List<Sprite> frames = new List<Sprite>();
	[SerializeField] private float frameTime = 0.1f;

	private bool animating;
	private int frame;
	private float timer;

	void OnEnable()
	{
		animating = true;
	}

	void Update()
	{
		if (!animating)
		{
			return;
		}
		timer += Time.deltaTime;
		if (timer >= frameTime)
		{
			// Subtracting keeps the overshoot, so timing does not drift: with frameTime 0.1, a
			// timer of 0.13 advances one frame and carries 0.03.
			timer -= frameTime;
			frame = (frame + 1) % frames.Count;
			GetComponent<SpriteRenderer>().sprite = frames[frame];
		}
	}

	public void StartAnimating()
	{
		animating = true;
	}

	public void StopAnimating()
	{
		animating = false;
	}

	public void StartFromBeginning()
	{
		frame = 0;
		timer = 0f;
		GetComponent<SpriteRenderer>().sprite = frames[0];
		animating = true;
	}

	public void Clear()
	{
		animating = false;
		GetComponent<SpriteRenderer>().sprite = null;
	}
}
