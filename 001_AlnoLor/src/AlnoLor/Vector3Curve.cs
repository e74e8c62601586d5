using UnityEngine;

namespace AlnoLor
{
    /// <summary>
    /// PositionCurve keyed by time: linear between keys, held at the ends. Needs at least two keys.
    /// </summary>
    [System.Serializable]
    public class Vector3Curve : PositionCurve
    {
        public Vector3 Evaluate(float time)
        {
            return Evaluate(time, 0);
        }
    }
}
