/*
 * Drives a short scripted screen. After five seconds, a glitch reveals the soul character and the
 * first dialogue sequence plays; when it completes, a dump button appears. Pressing the button
 * plays a sound, starts screen shake, plays the second sequence and animates a loading label. When
 * that sequence completes, the screen animation plays, and 0.1 seconds later the view switches to
 * the finale and the shake stops. Button presses and sequence completions arrive by name through
 * OnButtonPress and OnSequenceComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RecoveryModeScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject hopelessSoul;

    [SerializeField]
    private GameObject pony;

    [SerializeField]
    private GameObject dumpButton;

    [SerializeField]
    private Sprite soulSprite1, soulSprite2;

    [SerializeField]
    private Animation soulsAnimation;

    [SerializeField]
    private ParticleSystem soulParticles;

    [SerializeField]
    private Animation screenAnimation;

    [SerializeField]
    private PITextMesh loadText;

    private int loadTextCycle;

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(WaitThenSoulDialogue());
	}

    private IEnumerator CycleLoadText()
    {
        // The counter goes 1, 2, 3, 4, 0 and repeats, so the label shows one to four dots, then
        // none, changing every 0.75 seconds.
        while (true)
        {
            loadTextCycle++;
            if (loadTextCycle > 4)
            {
                loadTextCycle = 0;
            }

            // The text is rebuilt from the base string on each pass, so dots don't build up.
            loadText.Text = Localization.LocalizeText("COMMENCING DUMP");

            for (int i = 0; i < loadTextCycle; i++)
            {
                loadText.Text += ".";
            }

            yield return new WaitForSeconds(0.75f);
        }
    }

    private IEnumerator WaitThenSoulDialogue()
    {
        yield return new WaitForSeconds(5f);

        ScreenEffects.instance.Glitch(0.2f, true);

        hopelessSoul.SetActive(true);

        StartCoroutine(GetComponent<DesignTools.DialogueSequencer>().DoSequence(0));
    }

    private void OnPonyAppear()
    {
        ScreenEffects.instance.Glitch(0.2f);

        pony.SetActive(true);
    }

    private void OnButtonPress(GameObject button)
    {
        if (button.name == "DumpOption")
        {
            // The button is hidden at once, so the dump can only be started once.
            button.SetActive(false);

            AudioController.Instance.PlaySound("escape_intro");

            ScreenEffects.instance.StartScreenShake();

            StartCoroutine(GetComponent<DesignTools.DialogueSequencer>().DoSequence(1));

            loadText.gameObject.SetActive(true);

            StartCoroutine(CycleLoadText());
        }
    }

    void OnSequenceComplete(string id)
    {
        if (id == "SoulIntroSequence")
        {
            ScreenEffects.instance.Glitch(0.25f);

            dumpButton.SetActive(true);
        }

        if (id == "ButtonPressedSequence")
        {
            StartCoroutine(JumpToFinaleScreen());
        }
    }

    private IEnumerator JumpToFinaleScreen()
    {
        screenAnimation.Play();

        yield return new WaitForSeconds(0.1f);

        ScreenSwitcher.instance.SwitchToScreen("Finale");

        ScreenEffects.instance.EndScreenShake();
    }

    private void ChangeSoulSprites()
    {
        var soulAnim = hopelessSoul.GetComponentInChildren<DialogueAnimation>();

        if (soulAnim != null) {
            // Sprites only change if the soul has a dialogue animation child. The first sprite is
            // passed in twice.
            soulAnim.ChangeSprites(soulSprite1, soulSprite2, soulSprite1);
        }
    }

    private void StartSoulParticles()
    {
        soulParticles.Play();
    }

    private void StartSoulsAnimation()
    {
        soulsAnimation.Play();
    }
}
