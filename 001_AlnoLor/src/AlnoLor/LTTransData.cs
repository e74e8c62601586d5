/*
 * Plain holder that pairs a position with a rotation.
 */
using UnityEngine;

namespace AlnoLor
{
    public class LTTransData
    {
        public Vector3 position;
        public Quaternion rotation;
    }
}
