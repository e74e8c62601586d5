/*
 * Turns pointer input on a round pad into a clamped stick vector and a yaw angle. OnPointerDown
 * and OnDrag convert the screen point into the pad's local space, clamp it to _radius, move the
 * center knob there and pass the vector to onDrag. OnPointerUp resets the knob, vector and yaw,
 * and sends a zero vector to onDrag before calling onPointUp. With isFixed off, a press moves the
 * whole pad to the touch point instead of reading a vector, so the first vector comes from OnDrag.
 * Start must run before any input so that _radius is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace AlnoLor.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class LTJoyStick : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler
    {
        /// <summary>
        /// 是否使用固定摇杆
        /// 关闭该选项后，摇杆将以每次设置的位置为准
        /// </summary>
        public bool isFixed = true;

        public RectTransform center;
        RectTransform _rectTrans;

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

        /// <summary>
        /// Lazily caches the RectTransform, which RequireComponent ensures is present.
        /// </summary>
        public RectTransform rectTrans
        {
            get
            {
                if (_rectTrans==null)
                {
                    _rectTrans = GetComponent<RectTransform>();
                }
                return _rectTrans;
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

        private bool _isPressed;
        public bool isPressed
        {
            get
            {
                return _isPressed;
            }
        }

        void Start()
        {
            // The knob can travel half of the pad width minus the knob width. Example: a 200-wide
            // pad with an 80-wide knob gives 60.
            _radius = (rectTrans.sizeDelta.x - center.sizeDelta.x)/2f;
            center.anchoredPosition3D = Vector2.zero;
            _isPressed = false;
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            _isPressed = true;

            if (isFixed)
            {
                _cacheScreenPos = eventData.position;
                _CaculateCenterPoint();
            }
            else
            {
                SetPosition(eventData.position);
            }

            if (onPointDown != null)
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
            // Zero anchors measure anchoredPosition from the parent's bottom-left corner; the screen
            // position is turned into the parent's units through the UI camera first.
            rectTrans.anchorMax = new Vector2(0, 0);
            rectTrans.anchorMin = new Vector2(0, 0);
            var parent = (RectTransform)rectTrans.parent;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, pos, UIRoot.instance.uiCamera, out pos);
            rectTrans.anchoredPosition = pos - parent.rect.min;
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
        /// Last pointer position in screen pixels, set on press and drag and read by
        /// _CaculateCenterPoint.
        /// </summary>
        Vector2 _cacheScreenPos;

        void _CaculateCenterPoint()
        {
            // The offset is measured from the pad's pivot, in the pad's local units.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTrans, _cacheScreenPos, UIRoot.instance.uiCamera, out _currentVec2);
            // Yaw is measured from straight up and grows clockwise: a vector pointing right gives
            // 90 and one pointing left gives -90. It is taken before clamping, which keeps the
            // direction unchanged.
            yaw = -Vector2.SignedAngle(Vector2.up, currentVec);
            var currentVecTemp = currentVec;
            // Clamp example: with _radius 60, a touch at (90,120) has length 150 and becomes
            // (0.6,0.8) * 60 = (36,48).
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
            _isPressed = false;
            center.anchoredPosition3D = Vector2.zero;
            _currentVec2 = Vector2.zero;
            yaw = 0;
            // The zero vector tells onDrag listeners the stick is released, and it arrives before
            // onPointUp fires.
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
    }
}
