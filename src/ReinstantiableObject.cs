using UnityEngine;

/// <summary>
/// Simply used for the clone-base instantiation of a certain type of object.
/// </summary>
public class ReinstantiableObject : MonoBehaviour {

	[HideInInspector]
	public GameObject instantiableClone; // The clone-base object to instantiate
	[HideInInspector]
	public bool createCloneOnStart = true;

	private void Start() {
		if (createCloneOnStart) {
			CreateClone();
		}
	}

	/// <summary>
	/// Creates a clone of this object to be used as an instantiable clone-base.
	/// </summary>
	public void CreateClone() {
		if (instantiableClone != null) {
			Destroy(instantiableClone);
		}
		// The copy is taken while this object is still active, so it runs its own Start when
		// created; that Start calls CreateClone again unless createCloneOnStart is cleared on it.
		instantiableClone = Instantiate(gameObject);
		instantiableClone.SetActive(false);
	}

	/// <summary>
	/// Re-instantiates this object, using the clone as the base, and then destroy this copy. This is useful with
	/// other systems handling the destruction of objects.
	/// </summary>
	public void Reinstantiate() {
		GameObject clone = (GameObject)Instantiate(instantiableClone);
		clone.SetActive(true);
		clone.transform.parent = transform.parent;
		// Cleared so the new object does not make another clone-base in Start but shares this one.
		clone.GetComponent<ReinstantiableObject>().createCloneOnStart = false;
		clone.GetComponent<ReinstantiableObject>().instantiableClone = instantiableClone;

		// Copy the name, and remove the "(Clone)" part!
		clone.name = clone.name.Replace("(Clone)", string.Empty);
		
		// Only this instance is destroyed; the shared clone-base stays alive for later
		// re-instantiation.
		Destroy(gameObject);
	}
}
