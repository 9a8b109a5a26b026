/*
 * Lets the player drag an object along one local axis between xMin and xMax, and publishes its
 * position as sliderAmount on each unpaused frame. When xAxis is false, the same xMin and xMax
 * bound the local y instead.
 */
using UnityEngine;

public class BaseSlider : MonoBehaviour
{
    [SerializeField]
    private float xMin;

    [SerializeField]
    private float xMax;

    [SerializeField]
    private bool xAxis = true;

    public float sliderAmount;
    private bool dragging = false;

    protected virtual void Update()
    {
        if (PauseMenu.paused)
            return;
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (GetComponent<Collider2D>().OverlapPoint(mousePos) && Input.GetMouseButtonDown(0))
        {
            dragging = true;
        }
        if (dragging && Input.GetMouseButtonUp(0))
        {
            dragging = false;
        }

        if (dragging)
        {
            // The world position follows the mouse first, and then the local coordinate is
            // clamped, so the limits apply in the parent's space.
            this.transform.position = xAxis ? new Vector2(mousePos.x, transform.position.y) : new Vector2(this.transform.position.x, mousePos.y);
            float axisValue = Mathf.Clamp(xAxis ? transform.localPosition.x : transform.localPosition.y, xMin, xMax);
            transform.localPosition = xAxis ? new Vector2(axisValue, transform.localPosition.y) : new Vector2(transform.localPosition.x, axisValue);
        }
        // Recomputed every frame, even when not dragging. With xMin -2, xMax 2 and a local value
        // of 0, it is 0.5 × 0.85 = 0.425, so the value tops out at 0.85.
        sliderAmount = ((xAxis ? transform.localPosition.x : transform.localPosition.y) - xMin) / Mathf.Abs(xMax - xMin) * (0.85f);

    }
}
