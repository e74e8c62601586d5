/*
 * Reports pointer down, up and click on one list item to callbacks. Each call is tagged with the
 * item's index, so one handler method can serve every item.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlnoLor.UI
{
    public class LTPointHandlerForList : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        /// <summary>
        /// The code building the list must set index. It is hidden from the Inspector and stays 0
        /// until assigned.
        /// </summary>
        [HideInInspector]
        public int index;
        public Action<int> onPointDown;
        public Action<int> onPointUp;
        public Action<int> onPointClick;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onPointClick != null)
            {
                onPointClick(index);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPointDown != null)
            {
                onPointDown(index);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onPointUp != null)
            {
                onPointUp(index);
            }
        }
    }
}
