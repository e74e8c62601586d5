// Stand-in for Unity's input module and ExecuteEvents: one finger's pointer events sent to a chosen object.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Touch input for the host and tests. As Unity's input module does, each event goes to the first object
    /// from the one touched up through its parents that has an active and enabled handler for it: down goes
    /// there, up to the object that took the down, drag to the drag handler found at the press, and click
    /// to the click handler under the finger when it is the object that took the press (a Button's click
    /// fires its onClick). The finger starts at the centre of the screen; drags move it.
    /// </summary>
    public static class StandInPointer
    {
        static PointerEventData _data;
        static GameObject _press, _drag;
        static bool _dragging, _eligibleForClick;

        static StandInPointer() { StandInLoop.onReset += () => _data = null; }

        public static void Press(GameObject go)
        {
            if (_data != null)
                Release(go);
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            _data = new PointerEventData { position = centre, pressPosition = centre };
            _press = _Send<IPointerDownHandler>(go, h => h.OnPointerDown(_data)) ?? _Handler<IPointerClickHandler>(go);
            _drag = _Handler<IDragHandler>(go);
            _dragging = false;
            _eligibleForClick = true;
        }

        /// <summary>Moves the finger by delta screen pixels (pressing go first if the finger is up).</summary>
        public static void Drag(GameObject go, Vector2 delta)
        {
            if (_data == null)
                Press(go);
            _data.delta = delta;
            _data.position += delta;
            if (_drag == null)
                return;
            if (!_dragging)
            {
                _dragging = true;
                // A drag taken by another object ends the press: that object gets its up and no click.
                if (_press != null && _press != _drag)
                {
                    _Execute<IPointerUpHandler>(_press, h => h.OnPointerUp(_data));
                    _press = null;
                    _eligibleForClick = false;
                }
            }
            _Execute<IDragHandler>(_drag, h => h.OnDrag(_data));
        }

        /// <summary>Lifts the finger over go.</summary>
        public static void Release(GameObject go)
        {
            if (_data == null)
                return;
            var data = _data;
            data.delta = Vector2.zero;
            _data = null;
            if (_press != null)
                _Execute<IPointerUpHandler>(_press, h => h.OnPointerUp(data));
            var click = _Handler<IPointerClickHandler>(go);
            if (_eligibleForClick && click != null && click == _press)
                _Execute<IPointerClickHandler>(click, h => h.OnPointerClick(data));
        }

        /// <summary>Down, up and click on go.</summary>
        public static void Click(GameObject go)
        {
            Press(go);
            Release(go);
        }

        // The first object from root up through its parents with a handler of type T (ExecuteEvents.GetEventHandler).
        static GameObject _Handler<T>(GameObject root) where T : class, IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (_Handlers<T>(t.gameObject).Count > 0)
                    return t.gameObject;
            return null;
        }

        static GameObject _Send<T>(GameObject root, Action<T> call) where T : class, IEventSystemHandler
        {
            var target = _Handler<T>(root);
            if (target != null)
                _Execute(target, call);
            return target;
        }

        static void _Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            foreach (var h in _Handlers<T>(target))
                try
                {
                    call(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
        }

        static List<T> _Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var list = new List<T>();
            if (go != null && go.activeInHierarchy)
                foreach (var c in go.GetComponents<Component>())
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                        list.Add(h);
            return list;
        }
    }
}
