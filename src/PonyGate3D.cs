/*
 * Slides a gate toward negative z at speed units per second and destroys it past z = -500. Pony
 * contact is reported upward as OnPonyCollision, with the gate passed along.
 */
using UnityEngine;

public class PonyGate3D : MonoBehaviour
{
    public float speed;

    void OnTriggerEnter(Collider col)
    {
        if (col.name.Contains("Pony"))
        {
            SendMessageUpwards("OnPonyCollision", this.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Update()
    {
        if (PauseMenu.paused) return;

        transform.position += new Vector3(0f, 0f, -speed * Time.deltaTime);

        if (transform.position.z < -500f)
        {
            Destroy(this.gameObject);
        }
    }
}
