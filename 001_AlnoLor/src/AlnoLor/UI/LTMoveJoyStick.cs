/*
 * Floating joystick: a press moves the background pad bg to the touch point, and each drag then
 * reads the offset from the pad as a clamped stick vector and yaw angle for onDrag. On release, bg
 * gets back the anchors and position saved in Start, the knob, vector and yaw reset to zero, and
 * onDrag receives that zero before onPointUp. The press itself reports no vector, so the first
 * value comes from OnDrag. Start must run first to record the layout and set _radius.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace AlnoLor.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class LTMoveJoyStick : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler
    {
        public RectTransform bg;
        public RectTransform center;
        private bool _isPressed;

        /// <summary>
        /// 控制杆可以偏移的半径
        /// </summary>
        private float _radius;

        /// <summary>
        /// 摁下的监听
        /// </summary>
        public Action<Vector2> onDrag;
        /// <summary>
        /// 摁下松开的监听
        /// </summary>
        public Action onPointUp;

        /// <summary>
        /// 摁下的监听
        /// </summary>
        public Action onPointDown;

        RectTransform __rectTrans;
        RectTransform _rectTrans
        {
            get
            {
                if (__rectTrans==null)
                {
                    __rectTrans = GetComponent<RectTransform>();
                }
                return __rectTrans;
            }
        }

        Vector2 _currentVec2;
        public Vector2 currentVec
        {
            get
            {
                return _currentVec2;
            }
        }

        /// <summary>
        /// 当前偏航角
        /// </summary>
        public float yaw { get; private set; }

        public bool isPressed
        {
            get
            {
                return _isPressed;
            }
        }

        void Start()
        {
            // Start saves bg's layout so that _Clear can restore it after SetPosition has
            // re-anchored it.
            _cacheAnchorMin = bg.anchorMin;
            _cacheAnchorMax = bg.anchorMax;
            _cacheAnchorPos = bg.anchoredPosition;
            // Example: a 200-wide bg with an 80-wide knob lets the knob move 60 from the middle.
            _radius = (bg.sizeDelta.x - center.sizeDelta.x)/2f;
            center.anchoredPosition3D = Vector2.zero;
            _isPressed = false;
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            _isPressed = true;
            SetPosition(eventData.position);

            if (onPointDown!=null)
            {
                onPointDown();
            }
        }

        /// <summary>
        /// 设置摇杆位置
        /// </summary>
        /// <param name="pos"></param>
        public void SetPosition(Vector2 pos)
        {
            // Centered anchors make bg's anchoredPosition count from the middle of its parent. The
            // touch point is turned into this object's local space, relative to its pivot, and
            // used directly as that position.
            bg.anchorMax = new Vector2(0.5f, 0.5f);
            bg.anchorMin = new Vector2(0.5f, 0.5f);

           
            Vector2 pt;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTrans, pos, UIRoot.instance.uiCamera, out pt);
            bg.anchoredPosition = pt;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _Clear();
            if (onPointUp!=null)
            {
                onPointUp();
            }
        }

        /// <summary>
        /// Last drag position in screen pixels, read by _CaculateCenterPoint.
        /// </summary>
        Vector2 _cacheScreenPos;

        void _CaculateCenterPoint()
        {
            // The offset is read in bg's local space, so it is measured from the pad's pivot
            // wherever the press placed it.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(bg, _cacheScreenPos, UIRoot.instance.uiCamera, out _currentVec2);
            // Yaw counts from straight up, clockwise positive: right gives 90 and left gives -90.
            // Clamping below keeps the direction, so the angle stays valid.
            yaw = -Vector2.SignedAngle(Vector2.up, currentVec);
            var currentVecTemp = currentVec;
            // Example: with _radius 60, an offset of (90,120) with length 150 becomes (36,48).
            if (currentVecTemp.magnitude>_radius)
            {
                _currentVec2 = currentVecTemp.normalized * _radius;
            }

            center.anchoredPosition3D = currentVec;

            if (onDrag!=null)
            {
                onDrag(currentVec);
            }
        }
        void _Clear()
        {
            // Undoes SetPosition's re-anchoring using the values cached in Start.
            bg.anchorMax = _cacheAnchorMax;
            bg.anchorMin = _cacheAnchorMin;
            bg.anchoredPosition = _cacheAnchorPos;
            _isPressed = false;
            center.anchoredPosition3D = Vector2.zero;
            _currentVec2 = Vector2.zero;
            yaw = 0;
            if (onDrag != null)
            {
                onDrag(currentVec);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            _cacheScreenPos = eventData.position;
            _CaculateCenterPoint();
        }

        /// <summary>
        /// The three cached values hold bg's layout from Start; _Clear writes them back on every
        /// release.
        /// </summary>
        Vector2 _cacheAnchorPos;

        Vector2 _cacheAnchorMax;

        Vector2 _cacheAnchorMin;
    }
}
