/*
 * ScriptableObject asset for one named animation: position and rotation curves, start and end
 * pose, and total length. The start pose is hidden in the Inspector.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    [SerializeField]
    public class AnimData : ScriptableObject
    {
        public string animName;
        [HideInInspector]
        public Vector3 startPos;
        [HideInInspector]
        public Quaternion startRot;
        public PositionCurve posCurve;
        public RotationCurve rotCurve;
        public Vector3 endPos;
        public Quaternion endRot;
        public float totalLength;
    }
}
