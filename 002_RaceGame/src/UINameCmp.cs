using TMPro;
using UnityEngine;

namespace RaceGame
{
    internal class UINameCmp : MonoBehaviour
    {
        /// <summary>
        /// 名称
        /// </summary>
        public TextMeshPro text_name;
        /// <summary>
        /// 排名
        /// </summary>
        public TextMeshPro text_rank;
    }
}
