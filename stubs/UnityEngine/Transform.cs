// Stand-in for Unity's Transform and RectTransform: hierarchy and world/local pose.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = new Vector3(1, 1, 1);

        internal Transform() { }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// lossyScale here multiplies the scales axis by axis and leaves rotation out; Unity
        /// derives it from the world matrix, so under a rotated parent with uneven scale the two
        /// give different values.
        /// </summary>
        public Vector3 lossyScale { get { return _parent == null ? _localScale : _Scale(_parent.lossyScale, _localScale); } }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = _localPosition + _localRotation * _Scale(_localScale, p);
            return _parent == null ? p : _parent.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null)
                p = _parent.InverseTransformPoint(p);
            var s = Quaternion.Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(_Div(s.x, _localScale.x), _Div(s.y, _localScale.y), _Div(s.z, _localScale.z));
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                _localRotation = _localRotation * q;
            else
                rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            // Quaternion.AngleAxis, written out.
            float m = System.MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (m < 1e-6f)
                return;
            float h = angle * System.MathF.PI / 360f, s = System.MathF.Sin(h) / m;
            var q = new Quaternion(axis.x * s, axis.y * s, axis.z * s, System.MathF.Cos(h));
            if (relativeTo == Space.Self)
                _localRotation = _localRotation * q;
            else
                rotation = q * rotation;
        }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent)
                return;
            for (var a = p; a != null; a = a._parent)
                if (a == this)
                {
                    Debug.LogError("SetParent: a transform cannot be its own ancestor");
                    return;
                }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                _localScale = p == null ? scale : new Vector3(_Div(scale.x, p.lossyScale.x), _Div(scale.y, p.lossyScale.y), _Div(scale.z, p.lossyScale.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
                gameObject._Propagate(!wasActive);
        }

        /// <summary>A direct child by name, or a path "a/b" of direct children.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (var c in t._children)
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        internal override void _DestroyNow()
        {
            Debug.LogError("Destroying the transform component is not allowed.");
        }

        static Vector3 _Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static float _Div(float a, float b) { return b == 0 ? 0 : a / b; }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        // As in Unity, the anchored position is measured from the anchor point inside the parent's rect
        // (between two anchors, the point the pivot picks); centred anchors in a centred parent: the local position.
        public Vector2 anchoredPosition
        {
            get { var a = _AnchorPoint(); return new Vector2(_localPosition.x - a.x, _localPosition.y - a.y); }
            set { var a = _AnchorPoint(); _localPosition = new Vector3(value.x + a.x, value.y + a.y, _localPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { var p = anchoredPosition; return new Vector3(p.x, p.y, _localPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); _localPosition.z = value.z; }
        }
        /// <summary>
        /// rect here is sized by sizeDelta alone; in Unity the size is sizeDelta plus the parent's
        /// size times (anchorMax - anchorMin), so stretched anchors give a larger rect there.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }

        Vector2 _AnchorPoint()
        {
            var parent = _parent as RectTransform;
            if (parent == null)
                return Vector2.zero;
            var r = parent.rect;
            return new Vector2(r.x + r.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                r.y + r.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
        public Vector2 size { get { return new Vector2(width, height); } }
        public Vector2 min { get { return new Vector2(x, y); } }
        public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
    }
}
