/*
 * Gives each particle slot of this particle system its own trail object. Each frame the trail is
 * moved onto its particle, its TrailRenderer is switched on once the particle is old enough, and
 * switched off as the particle dies.
 */
using UnityEngine;

public class ParticleTrails : MonoBehaviour
{
    public GameObject trailPrefab;

    private GameObject[] trails = new GameObject[100];

    void Update()
    {
        if (PauseMenu.paused) return;

        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[GetComponent<ParticleSystem>().maxParticles];
        GetComponent<ParticleSystem>().GetParticles(particles);

        if (particles.Length == 0) return;

        for (int i = 0; i < particles.Length; i++)
        {
            if (trails[i] == null)
            {
                trails[i] = (GameObject)Instantiate(trailPrefab);
            }
            else
            {
                // A particle's age is startLifetime minus its remaining lifetime. With 3 s at
                // start and 1.4 s left, the age is 1.6, which is over 1.5, so the trail shows.
                if (particles[i].startLifetime - particles[i].lifetime > 1.5f)
                {
                    trails[i].GetComponent<TrailRenderer>().enabled = true;
                }
            }
            trails[i].transform.position = particles[i].position;
            if (particles[i].lifetime < 0.1f)
            {
                trails[i].GetComponent<TrailRenderer>().enabled = false;
            }
        }
    }
}
