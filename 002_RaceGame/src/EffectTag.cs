/*
 * Marker naming an effect. The skin display hides objects carrying it.
 */
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// 特效标签
    /// </summary>
    internal class EffectTag : MonoBehaviour
    {
        public string effectName;
    }
}
