/*
 * Designer curves, keyed by elapsed time, for a knocked-away roadblock: height and forward offset,
 * and pitch.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    internal class HitFlyItem : MonoBehaviour
    {
        public AnimationCurve yFlyCurve;
        public AnimationCurve zFlyCurve;
        public AnimationCurve xRotateCurve;
    }
    
}
