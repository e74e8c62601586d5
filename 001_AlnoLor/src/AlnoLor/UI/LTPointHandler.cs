/*
 * Forwards pointer down, up, click and drag events to optional Action callbacks and tracks whether
 * the pointer is held. Drag passes eventData.delta, the movement since the last drag event, not an
 * absolute position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace AlnoLor.UI
{
    public class LTPointHandler : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerClickHandler,IDragHandler
    {
        public bool isPointPressed
        {
            get;
            private set;
        }

        public System.Action onPointDown;

        public System.Action onPointUp;

        public System.Action onPointClick;

        public System.Action<Vector2> onPointDrag;


        public void OnDrag(PointerEventData eventData)
        {
            if (onPointDrag != null)
            {
                onPointDrag(eventData.delta);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onPointClick!=null)
            {
                onPointClick();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPointDown!=null)
            {
                onPointDown();
            }

            // The flag is set after onPointDown runs, so a callback reading it still sees false.
            // OnPointerUp likewise clears it only after onPointUp has run.
            isPointPressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onPointUp!=null)
            {
                onPointUp();
            }

            isPointPressed = false;
        }

    }
}
