/*
 * Returns a curve's span as its last keyframe's time; keyless curves throw.
 */
using UnityEngine;
namespace AlnoLor
{
public static class AnimationCurveEx
{
    public static float TotalLength(this AnimationCurve curve)
    {
        return curve.keys[curve.keys.Length - 1].time;
    }
}
}
