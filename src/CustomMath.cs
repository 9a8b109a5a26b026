using UnityEngine;

public static class CustomMath
{
    /// <summary>
    /// Wraps an angle in degrees into [0, 360).
    /// </summary>
    public static float WrapAngle(float angle)
    {
        angle %= 360f;
        if (angle < 0f) angle += 360f;
        return angle % 360f;
    }

    /// <summary>
    /// The angle in radians from centre to point, counter-clockwise from +x.
    /// </summary>
    public static float GetAngleOnCircle(Vector2 centre, Vector2 point)
    {
        return Mathf.Atan2(point.y - centre.y, point.x - centre.x);
    }
}
