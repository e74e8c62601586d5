using UnityEngine;

namespace AlnoLor
{
    /// <summary>
    /// RotationCurve keyed by time: interpolated between keys, held at the ends. Needs at least two keys.
    /// </summary>
    [System.Serializable]
    public class QuaternionCurve : RotationCurve
    {
        public Quaternion Evaluate(float time)
        {
            return Evaluate(time, 0);
        }
    }
}
