using UnityEngine;

/// <summary>
/// Puts the player's pony back into the run after it hits an enemy.
/// </summary>
public class FinalePonies : MonoBehaviour
{
	[SerializeField] private float mainPonyStartX = -5.7f;
	[SerializeField] private float dropHeight = 1.2f;

	public void ResetMainPony(GameObject pony)
	{
		ScreenEffects.instance.Flash();
		pony.transform.position = new Vector2(mainPonyStartX, pony.transform.position.y);
		pony.GetComponent<FollowingPony>().DropFrom(dropHeight);
	}
}
