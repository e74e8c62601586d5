/*
 * Holds the selection rules and member list that LTToggleBtn reads. Awake recreates the list
 * empty, so members come only from buttons that register themselves.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlnoLor.UI
{
    [DefaultExecutionOrder(1)]
    public class LTToggleGroup : MonoBehaviour
    {
        /// <summary>
        /// 允许不选
        /// </summary>
        [Header("是否允许不选")]
        public bool allowNoSelect = false;

        /// <summary>
        /// 是否只能单选
        /// </summary>
        [Header("是否只能单选")]
        public bool isSingleSelect = true;

        [HideInInspector]
        public List<LTToggleBtn> toggleChilds;

        private void Awake()
        {
            toggleChilds = new List<LTToggleBtn>();
        }
    }
}
