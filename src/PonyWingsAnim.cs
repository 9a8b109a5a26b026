/*
 * Turns the child particle emission on when the wings start to unfurl and off when they are fully
 * extended. Outside act III, full extension also flashes the screen, stops time, plays a glitch
 * sound and refreshes the RedBlueEffect on both wings.
 */
using UnityEngine;

public class PonyWingsAnim : MonoBehaviour
{
    [SerializeField]
    private bool isActIII;

    void OnUnfurlStart()
    {
        GetComponentInChildren<ParticleSystem>().enableEmission = true;
    }

    void OnFullExtend()
    {
        if (!isActIII)
        {
            ScreenEffects.instance.QuickFlash();
            ScreenEffects.instance.TimeStop();
            AudioController.Instance.PlaySound("glitch");
            transform.FindChild("wing").GetComponent<RedBlueEffect>().UpdateEffect();
            transform.FindChild("wing2").GetComponent<RedBlueEffect>().UpdateEffect();
        }
        GetComponentInChildren<ParticleSystem>().enableEmission = false;
    }
}
