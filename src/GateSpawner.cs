/*
 * Spawns copies of a gate on a timer that halts while paused. Each copy is parented under the
 * spawner and listed, so Reset can destroy those still alive and restart the timer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends copies of its (inactive) gate toward the runner at a fixed interval.
/// </summary>
public class GateSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject gate;
    [SerializeField]
    private float spawnInterval = 2f;

    private float timer;
    private List<GameObject> gates = new List<GameObject>();

    void Update()
    {
        if (PauseMenu.paused) return;

        timer += Time.deltaTime;
        if (timer >= spawnInterval)
        {
            // Subtracting keeps the overshoot: with an interval of 2, a timer of 2.3 spawns one
            // gate and carries 0.3.
            timer -= spawnInterval;
            GameObject g = Instantiate(gate) as GameObject;
            g.transform.parent = transform;
            g.SetActive(true);
            gates.Add(g);
        }
    }

    public void Reset()
    {
        foreach (GameObject g in gates)
        {
            // Destroyed objects compare equal to null in Unity, so gates already gone are skipped.
            if (g != null) Destroy(g);
        }
        gates.Clear();
        timer = 0f;
    }
}
