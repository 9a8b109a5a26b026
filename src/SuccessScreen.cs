/*
 * Fills a load bar about once per second. At each fill it raises a level counter shared by all
 * instances and shows the new level with particles and a sound, until the level reaches 100, when
 * an overflow message is shown instead.
 */
using UnityEngine;

public class SuccessScreen : MonoBehaviour
{
    public LoadBar bar;
    public TextMesh levelText;
    public ParticleSystem particles;

    private float percent;
    private float incrementSpeed = 100f;
    /// <summary>
    /// The level is static, so it carries over between screens in a session. Starting from 50, the
    /// 50th fill reaches 100.
    /// </summary>
    private static int level = 50;

    void Update()
    {
        if (PauseMenu.paused) { return; }

        percent += incrementSpeed * Time.deltaTime;

        bar.ShowPercent(percent * 0.01f);

        // Any amount above 100 is dropped when the bar resets to zero.
        if (percent > 100f)
        {
            percent = 0f;

            level++;

            if (level < 100)
            {
                levelText.text = Localization.LocalizeText("LEVEL") + " " + level;
                particles.Play();
                AudioController.Instance.PlaySound("levelup");
            }
            else
            {
                levelText.text = Localization.LocalizeText("!INT OVERFLOW ERROR!");
            }

            levelText.GetComponent<RedBlueEffect>().UpdateEffect();
        }
    }
}
