/*
 * Quaternion counterpart of PositionCurve: rotations keyed by distance in parallel serialized
 * lists, evaluated by linear interpolation between the two keys around a distance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlnoLor
{
    [System.Serializable]
    public class RotationCurve
    {
        [SerializeField] List<float> _keyList;
        [SerializeField] List<Quaternion> _rotList;

        public int Count { get { return this._keyList.Count; } }

        public RotationCurve()
        {
            this._keyList = new List<float>();
            this._rotList = new List<Quaternion>();
        }

        public void AddKey(Quaternion rot, float distance)
        {
            this._keyList.Add(distance);
            this._rotList.Add(rot);
        }

        /// <summary>
        /// The hint is passed by value here, so the updated segment index is discarded.
        /// </summary>
        public Quaternion Evaluate(float distance, int searchIndex)
        {
            return Evaluate(distance, ref searchIndex);
        }

        public Quaternion Evaluate(float distance, ref int searchIndex)
        {
            // Clamping keeps the hint on a valid segment start, from 0 to Count-2, since the last
            // segment begins at the second-to-last key.
            searchIndex = Mathf.Clamp(searchIndex, 0, this._keyList.Count - 2);
            if (this._keyList[searchIndex] > distance)
            {
                LTDebug.LogWarning("传入参数超出预期,已自动重置searchIndex:{0}, distance:{1}, getDistance:{2}", new object[] { searchIndex, distance, this._keyList[searchIndex] });
                searchIndex = 0;
            }

            for (int i = searchIndex + 1; i < this._keyList.Count; i++)
            {
                float key = this._keyList[i];
                searchIndex = i - 1;
                if (key > distance)
                {
                    break;
                }
            }

            Quaternion preRot = this._rotList[searchIndex];
            Quaternion nextRot = this._rotList[searchIndex + 1];
            float preKey = this._keyList[searchIndex];
            float nextKey = this._keyList[searchIndex + 1];

            float delta = (distance - preKey) / (nextKey - preKey);
            // Quaternion.Lerp clamps delta and normalizes its result, so distances outside the key
            // range give the end rotations.
            return Quaternion.Lerp(preRot, nextRot, delta);
        }
    }

}
