using UnityEngine;

/// <summary>
/// Eases the position toward intendedPos every frame.
/// </summary>
public class LerpPosition : MonoBehaviour
{
	[SerializeField] private float speed = 10f;
	[HideInInspector] public Vector2 intendedPos;

	void Awake()
	{
		intendedPos = transform.position;
	}

	void Update()
	{
		transform.position = Vector2.Lerp(transform.position, intendedPos, speed * Time.deltaTime);
	}
}
