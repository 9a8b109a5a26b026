/*
 * Small actions that can be called by name with no argument or one string, such as through
 * SendMessage: refreshing red-blue effects below, passing messages up or to a set target,
 * destroying the parent, deactivating, playing a sound or loading a scene.
 */
using UnityEngine;


public class AnimMethods : MonoBehaviour {
	[SerializeField] GameObject messageTarget;

	/// <summary>
	/// Detaching first makes Rebind rebuild the animator's bindings without this object, so the
	/// animator stops driving it; the old parent is then put back.
	/// </summary>
	public static void RemoveObjectFromAnimator (GameObject gameObject, Animator animator) {
		Transform temp = gameObject.transform.parent;
		gameObject.transform.parent = null;
		animator.Rebind ();
		gameObject.transform.parent = temp;
	}

	void UpdateRedBlue () {
		foreach (RedBlueEffect redBlue in GetComponentsInChildren<RedBlueEffect>())
			redBlue.UpdateEffect ();
	}

	void SendMessageUp (string message) {
		SendMessageUpwards(message, SendMessageOptions.DontRequireReceiver);
	}

	void Destroy () {
		Destroy(transform.parent.gameObject);
	}

	void SendMessageToTarget (string message) {
		messageTarget.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}


	void SetInactive () {
		gameObject.SetActive(false);
	}
	
	void PlaySound (string id) {
		AudioController.Instance.PlaySound(id);
	}

	void ChangeScenes (string scene) {
		Application.LoadLevel(scene);
	}

}
