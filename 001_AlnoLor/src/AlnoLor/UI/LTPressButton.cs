/*
 * Exposes pointer press and release on this object as two optional callbacks, for example for
 * actions that last while held. It raises no click event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace AlnoLor.UI
{
    public class LTPressButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
    {

        public Action onPointerDown;

        public Action onPointerUp;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPointerDown!=null)
            {
                onPointerDown();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onPointerUp!=null)
            {
                onPointerUp();
            }
        }

    }
}
