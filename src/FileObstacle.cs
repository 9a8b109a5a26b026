using UnityEngine;

/// <summary>
/// A file sliding left across the run; removed when destroyed by a pony.
/// </summary>
public class FileObstacle : MonoBehaviour
{
	[SerializeField] private float speed = 10f;

	void Update()
	{
		if(PauseMenu.paused)
			return;

		transform.position += new Vector3(-speed * Time.deltaTime, 0, 0);
	}

	public void Destroy()
	{
		AudioController.Instance.PlaySound("destroy");
		Destroy(gameObject);
	}
}
