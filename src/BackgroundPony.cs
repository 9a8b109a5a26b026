/*
 * Drives one background pony: each frame it slides right toward a target x, rises or falls under
 * gravity and lands back on the height it started at. Trigger contacts either kill it, when a
 * laser hits while the boss is in the background, or launch a short or long jump.
 */
using UnityEngine;

public class BackgroundPony : MonoBehaviour 
{
	[SerializeField] GameObject ponyHead;
	[SerializeField] GameObject body;
	[SerializeField] ParticleSystem deathParticles;
	
	private float intendedX;
	private float xMoveSpeed;
	
	private float originalY;
	private float velocityY;
	private bool grounded;
	
	void Awake()
	{
		originalY = transform.position.y;
		intendedX = transform.position.x;
	}
	
	void Update()
	{
		if (PauseMenu.paused) return;

		//moving
		if (transform.position.x < intendedX) transform.position += new Vector3(Time.deltaTime * xMoveSpeed, 0, 0);
		else transform.position = new Vector3(intendedX, transform.position.y, 0);
		
		//jumping and falling
		transform.position += new Vector3(0, velocityY * Time.deltaTime, 0);
		// Gravity is 27.5 units per second squared, so a long jump at 17.5 peaks about 5.6 units
		// up (17.5² / 55) and a short one at 6 about 0.65.
		if (!grounded) velocityY -= 27.5f * Time.deltaTime;
		
		if (transform.position.y <= originalY)
		{
			transform.position = new Vector2(transform.position.x, originalY);
			grounded = true;
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "satanlaser")
		{
			// A laser only kills while the boss is in the background; at other times it passes through
			// harmlessly.
			if (UberSatan.instance.currentGrounds == UberSatan.FinaleGrounds.Background) Die();
		}
		else if (other.name.Contains("Jump"))
		{
			bool large = other.name.Contains("Long");
			JumpWithVelocity(large? 17.5f : 6f);
		}
	}
	
	private void Die()
	{
		SendMessageUpwards("OnBackgroundPonyHit", gameObject);
		
		AudioController.Instance.PlaySound("destroy");
		ScreenEffects.instance.QuickFlash();
		
		// Disabling the collider stops further trigger hits and disabling this component stops
		// Update, while the particles play out before the object is destroyed 3 seconds later.
		GetComponent<BoxCollider2D>().enabled = false;
		deathParticles.Play();
		body.SetActive(false);
		ponyHead.SetActive(false);
		
		enabled = false;
		Destroy(gameObject, 3f);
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
	
	private void JumpWithVelocity(float velocity)
	{
		grounded = false;
		velocityY = velocity;
	}
}
