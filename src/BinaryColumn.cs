/*
 * Fills a TextMesh with a random grid of '0' and '1' characters, width columns by height rows, and
 * does nothing while the pause menu is up. While auto is set, Update redraws the grid every
 * cycleTime seconds. ExpandToSize drops the size to zero, and Update then grows both dimensions
 * toward the targets, so later redraws fill a larger block. After each redraw, the RedBlueEffect
 * found in Start, if any, is asked to update.
 */
using UnityEngine;
using System.Linq;
using System.Text.RegularExpressions;

public class BinaryColumn : MonoBehaviour
{
    public int height = 20;
    public int width = 2;
    public bool auto = false;
    public float cycleTime = 0.1f;
    private float timer = 0.0f;
    private RedBlueEffect effect;
    private TextMesh textmesh;

    // expanding buildup
    private float expandSpeed;
    private float expandFactor;
    private int targetWidth;
    private int targetHeight;
    private bool expanding = false;

    void Start()
    {
        effect = GetComponent<RedBlueEffect>();
        textmesh = GetComponent<TextMesh>();
    }

    void Update()
    {
        if (PauseMenu.paused)
        {
            return;
        }
        if (auto)
        {
            timer += Time.deltaTime;

            if (timer > cycleTime)
            {
                // The timer resets to zero instead of subtracting cycleTime, so time past the
                // threshold is dropped.
                timer = 0.0f;
                RandomizeText();
            }
        }

        if (expanding)
        {
            UpdateExpanding();
        }
    }

    public void ExpandToSize(int expandWidth, int expandHeight, float speed)
    {
        width = 0;
        height = 0;
        expandSpeed = speed;
        expandFactor = 0.0f;
        targetWidth = expandWidth;
        targetHeight = expandHeight;
        expanding = true;
    }

    void UpdateExpanding()
    {
        // expandFactor rises by expandSpeed per second and is truncated, so at speed 10, after
        // 0.35 s, both sizes are 3. Each size stops changing once it reaches its target.
        expandFactor += Time.deltaTime * expandSpeed;

        if (width < targetWidth)
        {
            width = (int)expandFactor;
        }
        if (height < targetHeight)
        {
            height = (int)expandFactor;
        }
    }

    public void SetColor(Color c)
    {
        if(textmesh)
        {
            textmesh.color = c;
        }
    }

    public void RandomizeText()
    {
        var chars = "01";
        var random = new System.Random();
        var randomChars = new string(Enumerable.Repeat(chars, height * width)
            .Select(s => s[random.Next(s.Length)]).ToArray());
        // The pattern adds a newline after every run of width characters, so width 2 and height 3
        // give three lines of two digits.
        textmesh.text = Regex.Replace(randomChars, @"(.{" + width + "})", "$1" + System.Environment.NewLine);
        if(effect != null)
        {
            effect.UpdateEffect();
        }
    }
}
