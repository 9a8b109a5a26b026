using UnityEngine;

/// <summary>
/// Scenery that scrolls left and jumps back by wrapWidth once past minX, or is removed there when
/// destroyOnReset is set.
/// </summary>
public class ScrollingScenery : MonoBehaviour
{
	[SerializeField] private float speed = 5f;
	[SerializeField] private float minX = -30f;
	[SerializeField] private float wrapWidth = 60f;

	public bool destroyOnReset;

	void Update()
	{
		if(PauseMenu.paused)
			return;

		transform.position += new Vector3(-speed * Time.deltaTime, 0, 0);
		if(transform.position.x < minX)
		{
			if(destroyOnReset) Destroy(gameObject);
			else transform.position += new Vector3(wrapWidth, 0, 0);
		}
	}
}
