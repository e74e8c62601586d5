/*
 * Component that only exposes an AnimationCurve field.
 */
using UnityEngine;

namespace RaceGame
{
    internal class RotateCurve : MonoBehaviour
    {
        public AnimationCurve rotateCurve;
    }
}
