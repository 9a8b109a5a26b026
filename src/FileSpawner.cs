using UnityEngine;

/// <summary>
/// While spawnObstacles is set, sends a copy of its (inactive) obstacle object in at a fixed interval.
/// </summary>
public class FileSpawner : MonoBehaviour
{
	public bool spawnObstacles = true;

	[SerializeField] private GameObject obstacle;
	[SerializeField] private float spawnInterval = 2f;
	private float timer;

	void Update()
	{
		if(PauseMenu.paused || !spawnObstacles)
			return;

		timer += Time.deltaTime;
		if(timer >= spawnInterval)
		{
			timer -= spawnInterval;
			GameObject file = Instantiate(obstacle) as GameObject;
			file.transform.parent = transform;
			file.SetActive(true);
		}
	}
}
