/*
 * Random-selection helpers built on UnityEngine.Random, plus a compact formatter for coin counts.
 * The multi-pick methods draw from a new List copy of the input, so the caller's array or list
 * keeps its contents and order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AlnoLor.UI;
using Cysharp.Threading.Tasks;

namespace RaceGame
{
    static class GameUtils
    {

        /// <summary>
        /// Picks up to randomCount distinct positions without repetition; the count is clamped to
        /// the input length, so asking for 5 from 3 items returns all 3 in random order, and an
        /// empty input returns an empty array.
        /// </summary>
        public static T[] RandomMulti<T>(T[] randomValues, int randomCount)
        {

            randomCount = Mathf.Min(randomCount, randomValues.Length);
            T[] result = new T[randomCount];
            List<T> objects = new List<T>(randomValues);

            for (int i = 0; i < result.Length; i++)
            {
                // The integer Range excludes its upper bound, so the index always falls inside the
                // shrinking copy; removing the picked entry prevents the same position from being
                // drawn twice.
                int randomIndex = UnityEngine.Random.Range(0, objects.Count);
                result[i] = objects[randomIndex];
                objects.RemoveAt(randomIndex);
            }

            return result;
        }
        
        /// <summary>
        /// List overload with the same clamping and draw-and-remove rule as the array version.
        /// </summary>
        public static T[] RandomMulti<T>(List<T> randomValues, int randomCount)
        {

            randomCount = Mathf.Min(randomCount, randomValues.Count);
            T[] result = new T[randomCount];
            List<T> objects = new List<T>(randomValues);

            for (int i = 0; i < result.Length; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, objects.Count);
                result[i] = objects[randomIndex];
                objects.RemoveAt(randomIndex);
            }

            return result;
        }

        public static T RandomSingle<T>(T[] randomValues)
        {
            // An empty array gives Range(0, 0), which returns 0, so the following index fails.
            int randomIndex = UnityEngine.Random.Range(0, randomValues.Length);
            return randomValues[randomIndex];
        }

        /// <summary>
        /// Weighted pick where ids and weights are matched by position. The roll lies in [0,
        /// total), and the first index whose running sum exceeds it wins. For example, with weights
        /// {2, 3, 5} the total is 10; a roll of 4 gives running sums 2, then 5, so index 1 is
        /// returned. A zero-weight entry is never chosen.
        /// </summary>
        public static T RandomByWeight<T>(T[] ids, int[] weights)
        {

            int allWeight = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                allWeight += weights[i];
            }

            int randomWeigh = UnityEngine.Random.Range(0, allWeight);

            int index = 0;
            int weighIndex = 0;

            for (; index < weights.Length; index++)
            {
                weighIndex += weights[index];
                if (weighIndex > randomWeigh)
                {
                    break;
                }
            }

            return ids[index];

        }


        public static string GetCoinStr(int coinCount)
        {
            // Only values strictly above 10000 are shortened. For example, 12345 becomes "12.3K",
            // while 10000 stays "10000".
            if (coinCount > 10000)
            {
                return $"{coinCount / 1000f:F1}K";
            }
            
            return $"{coinCount}";
        }

    }

}
