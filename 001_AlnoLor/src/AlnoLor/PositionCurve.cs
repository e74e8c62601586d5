/*
 * Piecewise-linear Vector3 curve keyed by distance, kept in two parallel serialized lists that
 * AddKey extends together. Keys are expected in ascending order, and evaluation needs at least
 * two.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlnoLor
{
    [System.Serializable]
    public class PositionCurve
    {
        [SerializeField] List<float> _keyList;
        [SerializeField] List<Vector3> _posList;

        public int Count { get { return this._keyList.Count; } }

        public PositionCurve()
        {
            this._keyList = new List<float>();
            this._posList = new List<Vector3>();
        }

        public void AddKey(Vector3 pos, float distance)
        {
            this._keyList.Add(distance);
            this._posList.Add(pos);
        }

        public Vector3 Evaluate(float distance, int searchIndex)
        {
            return Evaluate(distance, ref searchIndex);
        }

        /// <summary>
        /// searchIndex is a segment hint that is written back, so a caller moving forward can pass
        /// it again and skip passed keys. Example: keys 0, 10, 20 and distance 15 from hint 0 end
        /// on segment 1, giving delta (15-10)/(20-10) = 0.5.
        /// </summary>
        public Vector3 Evaluate(float distance, ref int searchIndex)
        {
            if (searchIndex < 0)
            {
                searchIndex = 0;
            }

            // The last segment starts at the key before the last one.
            if (searchIndex >= this._keyList.Count - 1)
            {
                searchIndex = this._keyList.Count - 2;
            }

            // A hint whose key lies past the distance means the distance went backward, so the
            // scan restarts from the first key.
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

            Vector3 prePos = this._posList[searchIndex];
            Vector3 nextPos = this._posList[searchIndex + 1];
            float preKey = this._keyList[searchIndex];
            float nextKey = this._keyList[searchIndex + 1];

            float delta = (distance - preKey) / (nextKey - preKey);
            // Vector3.Lerp clamps delta to 0..1, so distances outside the key range give the end
            // positions.
            return Vector3.Lerp(prePos, nextPos, delta);
        }
    }
}
