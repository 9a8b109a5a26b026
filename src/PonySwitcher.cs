/*
 * Switches between pony and devil forms at random intervals. Each switch flashes the screen and
 * swaps the two animation objects. It also gives every gate-tagged object a gate or cross sprite
 * and shows the pentagram only in devil form.
 */
using UnityEngine;

public class PonySwitcher : MonoBehaviour
{
    public GameObject ponyAnim;
    public GameObject devilAnim;
    private float waitMin = 0.5f; // Minimum wait time in seconds between switching
    private float waitMax = 2.5f; // Maximum wait time in seconds between switching
    /// <summary>
    /// Starting at -1.5 delays the first switch by 1.5 s.
    /// </summary>
    private float timer = -1.5f;

    private bool pony = true;

    void Update()
    {
        if (PauseMenu.paused) return;

        timer += Time.deltaTime;

        if (timer > 0f)
        {
            TogglePony();
            // Subtracting keeps the time by which this frame went past zero, and the next switch
            // comes 0.5 to 2.5 s later.
            timer -= Random.Range(waitMin * 1000f, waitMax * 1000f) * 0.001f;
        }
    }

    void TogglePony()
    {
        pony = !pony;
        ScreenEffects.instance.Flash();
        if (pony)
        {
            ponyAnim.SetActive(true);
            devilAnim.SetActive(false);
        }
        else
        {
            ponyAnim.SetActive(false);
            devilAnim.SetActive(true);
        }
        ToggleGates(pony);
        // This requires an object named pentagram in the scene.
        foreach (SpriteRenderer sprite in GameObject.Find("pentagram").GetComponentsInChildren<SpriteRenderer>())
        {
            sprite.enabled = !pony;
        }
    }

    void ToggleGates(bool pony)
    {
        foreach (GameObject gate in GameObject.FindGameObjectsWithTag("gate"))
        {
            foreach(SpriteRenderer renderer in gate.GetComponentsInChildren<SpriteRenderer>())
            {
                renderer.sprite = pony ? Resources.Load<Sprite>("Art/gate") : Resources.Load<Sprite>("Art/cross");
            }
        }
    }
}
