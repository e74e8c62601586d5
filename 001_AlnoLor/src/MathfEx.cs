/*
 * Wraps angles into 0 to 360: -30 becomes 330, 725 becomes 5.
 */
using UnityEngine;

public static class MathfEx
{
    public static float ClampAngle(float angle)
    {
        angle %= 360f;
        if (angle < 0f)
        {
            angle += 360f;
        }
        return angle;
    }
}
