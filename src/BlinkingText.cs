/*
 * Blinks this object and its child renderers on and off while the game is unpaused, with an
 * optional blip each time they turn on. Restart and Stop let other code resume or freeze the
 * blinking.
 */
using UnityEngine;

public class BlinkingText : MonoBehaviour
{
    public bool reversed;
    private float timer;
    public bool sound = true;
    public float interval = .5f;
    public float onRatio = 1f;
    private bool on = true;

	void Start ()
    {
        if (reversed)
            ToggleRenderers();
	}
	
	void Update ()
    {
        if (PauseMenu.paused)
            return;
        timer += Time.deltaTime;

        // The renderers stay visible for interval × onRatio and hidden for interval × (2 −
        // onRatio). For example, interval 0.5 and onRatio 1.5 give 0.75 s on and 0.25 s off.
        if ((on && timer > interval * onRatio) || (!on && timer > interval * (2f - onRatio)))
        {
            timer = 0f;
            ToggleRenderers();
        }
	}

    public void Restart()
    {
        this.enabled = true;
        this.timer = 0f;
        this.on = false;
        this.ToggleRenderers();
    }

    public void Stop(bool withRenderersOn)
    {
        this.enabled = false;
        this.on = !withRenderersOn;
        this.ToggleRenderers();
    }

    private void ToggleRenderers()
    {
        on = !on;
        // Reads this object's own renderer before the loop changes it, so the sound plays on the
        // off-to-on toggle.
        if (!GetComponent<Renderer>().enabled && sound)
            AudioController.Instance.PlaySound("blip1");
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.enabled = on;
        }
    }
}
