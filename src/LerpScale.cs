using UnityEngine;

/// <summary>
/// Eases the local scale toward a target and disables itself once there.
/// </summary>
public class LerpScale : MonoBehaviour
{
	[SerializeField] private float speed = 5f;
	private Vector2 targetScale;

	void Awake()
	{
		targetScale = transform.localScale;
	}

	public void ScaleTo(Vector2 scale)
	{
		targetScale = scale;
		enabled = true;
	}

	void Update()
	{
		transform.localScale = Vector2.Lerp(transform.localScale, targetScale, speed * Time.deltaTime);
		if (Vector2.Distance(transform.localScale, targetScale) < 0.01f)
		{
			transform.localScale = targetScale;
			enabled = false;
		}
	}
}
