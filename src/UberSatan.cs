using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UberSatan : MonoBehaviour
{
	public static UberSatan instance;

	[SerializeField] private Animator anim;
	[SerializeField] private GameObject groundSpikeObject;

	[SerializeField] private ParticleSystem hitParticles;

	/// <summary>
	/// NUM_GROUNDS sits before Foreground, so ChooseRandomGrounds only returns Background or
	/// Midground. Foreground is reached only through an explicit SwitchGrounds call.
	/// </summary>
	public enum FinaleGrounds
	{
		Background,
		Midground,
		NUM_GROUNDS,
		Foreground
	}
	public FinaleGrounds currentGrounds = FinaleGrounds.Midground;

	private const float MOVE_CENTER = 3f;
	private const float MOVE_BOUND = 5f;
	private const float MOVE_MIN = 2.5f;
	private const float MOVE_MAX = 5f;

	private const float STATE_CHANGE_TIME = 1f;

	private Vector2 intendedPosition;
	public bool stopStateChanging;
	private float movespeed = 4f;

	private Vector2 lastPosition;

	public bool dying;
	private float health = 25f;

	private float stateTimer;

	private State currentState;
	private enum State
	{
		Idle,
		Moving,
		SwitchingGrounds,
		Lasering,
		GroundPounding
	}

	private bool switchingGrounds;

	private bool hitAnimating;
	private int attackCounter;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		intendedPosition = new Vector2(0f, 4f);
	}

	// Update is called once per frame
	void Update()
	{
		if(PauseMenu.paused)
			return;

		//do "brain" functions, aka picking what action to take next
		if(!stopStateChanging)
		{
			// Only Idle has decision logic. Other states return to Idle through the
			// OnLaserAnimComplete or OnGroundPound events, by arriving, or through
			// DoSwitchGrounds.
			switch(currentState)
			{
				case(State.Idle):
					stateTimer += Time.deltaTime;
					if(stateTimer > STATE_CHANGE_TIME)
					{
						//at random points through the fight, switch grounds no matter what attack was pending
						//if he's attacked a lot on one ground, switch grounds
						if(Random.Range(0, 4) == 0 && attackCounter > 2 || attackCounter > 6)
						{
							attackCounter = 0;
							SwitchStates(State.SwitchingGrounds);
						}
						else
						{
							attackCounter++;

							//else, pick an attack and throw it at the ponies. ground pound only available in midground
							if(Random.Range(0, 2) == 0 && currentGrounds == FinaleGrounds.Midground)
							{
								SwitchStates(State.GroundPounding);
							}
							else
							{
								SwitchStates(State.Lasering);
							}
						}

						stateTimer = 0f;
					}
					break;
			}
		}

		//move satan
		transform.position = Vector2.Lerp(transform.position, intendedPosition, Time.deltaTime * movespeed);

		if(Vector2.Distance(transform.position, intendedPosition) < 0.2f)
		{
			transform.position = intendedPosition;
			if(currentState == State.Moving)
			{
				SwitchStates(State.Idle);
			}
		}

		//update this after to capture movement and turnaround animations
		anim.SetBool("movingLeft", lastPosition.x > transform.position.x);
		anim.SetBool("movingRight", lastPosition.x < transform.position.x);
		lastPosition = transform.position;
	}

	private void SwitchStates(State state)
	{
		switch(state)
		{
			case(State.Idle):
				// currentState is assigned after this switch, so the Moving state set by
				// RandomMove is overwritten with Idle and the idle timer keeps running while he
				// moves.
				if(currentState != State.Moving) //so random move switches specifically back to idle
					RandomMove();
				break;
			case(State.SwitchingGrounds):
				FinaleGrounds nextGrounds = ChooseRandomGrounds();
				// Re-rolls until the ground differs. From Foreground, any roll differs.
				while(nextGrounds == currentGrounds)
				{
					nextGrounds = ChooseRandomGrounds();
				}

				SwitchGrounds(nextGrounds);
				break;
			case(State.Lasering):
				anim.SetTrigger("laser");
				break;
			case(State.GroundPounding):
				anim.SetTrigger("groundpound");
				break;
		}

		currentState = state;
	}

	public void SwitchGrounds(FinaleGrounds grounds)
	{
		// currentGrounds changes at once, while position, scale and layer follow 2 seconds later
		// in DoSwitchGrounds.
		currentGrounds = grounds;
		StartCoroutine(DoSwitchGrounds(grounds));
	}

	public void MoveToPosition(Vector2 position, float speed)
	{
		//take priority from any other actions and start moving
		currentState = State.Moving;
		movespeed = speed;
		intendedPosition = position;
	}

	private void RandomMove()
	{
		//move a random step from the ends of your travel extremes
		float currentPosition = transform.position.x;

		bool moveLeft = (Random.Range(0, 2) == 0);
		// If a minimum step would pass x -2 on the left or x 8 on the right, the direction flips.
		// For example, at x -1 a left step is refused and the new x lands between 1.5 and 4, then
		// is clamped to ±5.
		if(currentPosition - MOVE_MIN < MOVE_CENTER - MOVE_BOUND && moveLeft == true)
			moveLeft = false;
		if(currentPosition + MOVE_MIN > MOVE_CENTER + MOVE_BOUND && moveLeft == false)
			moveLeft = true;

		float newPosition = Mathf.Clamp(currentPosition + Random.Range(MOVE_MIN, MOVE_MAX) * (moveLeft ? -1 : 1), -MOVE_BOUND, MOVE_BOUND);
		MoveToPosition(new Vector2(newPosition, transform.position.y), 6f);
	}

	private FinaleGrounds ChooseRandomGrounds()
	{
		//return new grounds
		return((FinaleGrounds)Random.Range(0, (int)FinaleGrounds.NUM_GROUNDS));
	}

	private IEnumerator DoSwitchGrounds(FinaleGrounds ground)
	{
		// switchingGrounds blocks laser damage for the whole 4 seconds of the switch.
		switchingGrounds = true;
		//lift and lower with wings
		anim.SetTrigger("wingLift");
		AudioController.Instance.PlaySound("heavy_swoosh");

		yield return new WaitForSeconds(2f);

		//apply visual effects
		switch(ground)
		{
			case(FinaleGrounds.Background):
				intendedPosition = new Vector2(0, 6);
				transform.localScale = new Vector2(4, 4);
				SetLayerRecursively(gameObject, LayerMask.NameToLayer("back"));
				break;
			case(FinaleGrounds.Midground):
				intendedPosition = new Vector2(0, 4);
				transform.localScale = new Vector2(7.5f, 7.5f);
				SetLayerRecursively(gameObject, LayerMask.NameToLayer("Default"));
				break;
			case(FinaleGrounds.Foreground):
				intendedPosition = new Vector2(0, 11);
				transform.localScale = new Vector2(17, 17);
				SetLayerRecursively(gameObject, LayerMask.NameToLayer("Default"));
				break;
		}

		yield return new WaitForSeconds(2f);
		SwitchStates(State.Idle);
		switchingGrounds = false;
	}

	void OnTriggerStay2D(Collider2D col)
	{
		//take damage when caught by a beam, but only in the midground
		if(currentGrounds == FinaleGrounds.Midground && !switchingGrounds && col.name.Contains("laser"))
		{
			health -= Time.deltaTime;

			if(!hitAnimating)
			{
				StartCoroutine(TakeHit());
			}

			//die when first pony reaches 26 of 27, seal off the ending even if player dies at 27
			if(health < 0 && FinaleScreen.instance.normalizedProgress > 0.85f)
			{
				StartCoroutine(DeathSequence());
			}
		}
	}

	private IEnumerator TakeHit()
	{
		//ouch

		if(hitParticles != null)
		{
			hitParticles.transform.localPosition = new Vector2(Random.value * 0.25f, Random.value * 0.8f - 0.5f);
			hitParticles.Play();
		}

		hitAnimating = true;
		AudioController.Instance.PlaySound("destroy");
		SetColorRecursive(Color.black);
		yield return new WaitForSeconds(0.1f);
		SetColorRecursive(Color.white);
		yield return new WaitForSeconds(0.1f);
		//stall hurt response until end
		hitAnimating = false;
	}

	private void SetColorRecursive(Color c)
	{
		foreach(SpriteRenderer s in transform.GetComponentsInChildren<SpriteRenderer>())
		{
			// Renderers named "laser" keep their colour through the hit flash.
			if(!s.name.Contains("laser"))
			{
				s.color = c;
			}
		}
	}

	private IEnumerator DeathSequence()
	{
		dying = true;

		anim.SetBool("movingLeft", false);
		anim.SetBool("movingRight", false);

		//do blast out into black/wings, with screen effect. 
		anim.SetTrigger("death");

		//freeze actions from now on
		enabled = false;
		// Trigger callbacks still reach a disabled component, so the collider is turned off to
		// stop OnTriggerStay2D from starting DeathSequence again.
		GetComponent<BoxCollider2D>().enabled = false;

		yield return new WaitForSeconds(3.5f);
		ScreenEffects.instance.Flash();

		Destroy(gameObject);
	}

	private void OnGroundPound()
	{
		ScreenEffects.instance.Glitch(0.1f, true);
		ScreenEffects.instance.TimeStop();

		GameObject sp = Instantiate(groundSpikeObject) as GameObject;
		sp.transform.parent = transform.parent;
		// The spike appears at the boss's x, 1.6 below the prefab's own height.
		sp.transform.position = new Vector2(transform.position.x, sp.transform.position.y - 1.6f);

		//unlock satan to do other actions
		SwitchStates(State.Idle);
	}

	private void OnWingLiftAnimation()
	{
		//rise from the ground before moving (fake
		intendedPosition = (Vector2)transform.position + new Vector2(0f, 20f);
	}

	private void OnLaserAnimComplete()
	{
		SwitchStates(State.Idle);
	}

	private void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;

		foreach(Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}
}
