/*
 * Places a pointer along a 9-unit bar: progress 0 puts it at x = 4.5, progress 1 at -4.5, and 0.5
 * at the centre.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public Transform pointer;
    private float barLength = 9f;

    public void SetProgress(float normalizedValue)
    {
        pointer.localPosition = new Vector2(-barLength / 2f + (1f - normalizedValue) * barLength, pointer.localPosition.y);
    }
}
