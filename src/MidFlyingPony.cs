/*
 * Moves a winged pony rightward to a target x with a slight vertical bob. The pony dies on
 * touching a file obstacle, or a satan laser while UberSatan is in the midground. On death it
 * notifies its ancestors, hides its visuals and is destroyed 5 seconds later.
 */
using UnityEngine;

public class MidFlyingPony : MonoBehaviour
{
	[SerializeField] private GameObject ponyHead;
	[SerializeField] private GameObject body;
	[SerializeField] private Animator wingsAnim;
	[SerializeField] private ParticleSystem deathParticles;

	private float intendedX;
	private float xMoveSpeed;
	private float movementDelta;

	void Awake()
	{
		wingsAnim.SetBool("unfurled", true);
	}

	public void MoveToXPosition(float xPos, float moveSpeed)
	{
		intendedX = xPos;
		xMoveSpeed = moveSpeed;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.name.Contains("FileObstacle"))
		{
			other.GetComponent<FileObstacle>().Destroy();
			Die();
		}

		if(other.tag == "satanlaser" && UberSatan.instance.currentGrounds == UberSatan.FinaleGrounds.Midground)
		{
			Die();
		}
	}

	void Die()
	{
		// MidFlyingPonies on a parent receives this and spawns a replacement pony.
		SendMessageUpwards("OnFlyingPonyHit", gameObject);
		AudioController.Instance.PlaySound("destroy");
		ScreenEffects.instance.QuickFlash();

		GetComponent<BoxCollider2D>().enabled = false;
		deathParticles.Play();
		body.SetActive(false);
		ponyHead.SetActive(false);
		wingsAnim.gameObject.SetActive(false);
		enabled = false;
		Destroy(gameObject, 5);
	}

	// Update is called once per frame
	void Update()
	{
		if(PauseMenu.paused)
			return;

		// Movement only goes rightward. A pony already at or past intendedX is snapped to it.
		if(transform.position.x < intendedX)
		{
			transform.position += new Vector3(Time.deltaTime * xMoveSpeed, 0, 0);
		}
		else
		{
			transform.position = new Vector3(intendedX, transform.position.y, 0);
		}

		movementDelta += Time.deltaTime;
		// Adds up to ±0.01 to the local y each frame, following a sine of the elapsed time.
		float yOffset = Mathf.Sin(movementDelta) * 0.01f;
		transform.localPosition += new Vector3(0f, yOffset, 0);
	}
}
