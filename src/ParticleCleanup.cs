/*
 * Destroys its object once its particle system is no longer alive.
 */
using UnityEngine;

public class ParticleCleanup : MonoBehaviour
{
	
	void FixedUpdate ()
    {
        if(!gameObject.GetComponent<ParticleSystem>().IsAlive())
            Destroy(gameObject);
	}
}
