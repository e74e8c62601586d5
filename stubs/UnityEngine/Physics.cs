// Stand-in for Unity's Collider, BoxCollider and Rigidbody, with the trigger messages between colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    public sealed class Rigidbody : Component
    {
        // Bodies are moved by their transforms: the mode changes nothing here.
        public CollisionDetectionMode collisionDetectionMode { get; set; }
    }

    public class Collider : Component
    {
        [SerializeField] bool _enabled = true;
        [SerializeField] bool _isTrigger;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isTrigger { get { return _isTrigger; } set { _isTrigger = value; } }

        /// <summary>The closest point to position on the collider's world axis-aligned bounds.</summary>
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            var box = _WorldBox();
            Vector3 ext = box.Extents(), c = box.center;
            return new Vector3(Mathf.Clamp(position.x, c.x - ext.x, c.x + ext.x),
                Mathf.Clamp(position.y, c.y - ext.y, c.y + ext.y), Mathf.Clamp(position.z, c.z - ext.z, c.z + ext.z));
        }

        internal virtual Box _WorldBox() { return new Box(transform.position, transform.rotation, Vector3.zero); }

        // The attached rigidbody: on this object or a parent.
        internal Rigidbody _Body()
        {
            for (var t = transform; t != null; t = t._parent)
            {
                var rb = t.GetComponent<Rigidbody>();
                if (rb != null)
                    return rb;
            }
            return null;
        }

        // An oriented box in world space: centre, axes and half sizes along them.
        internal struct Box
        {
            public Vector3 center;
            public Vector3[] axes;
            public float[] half;

            public Box(Vector3 center, Quaternion rotation, Vector3 halfSize)
            {
                this.center = center;
                axes = new[] { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward };
                half = new[] { Math.Abs(halfSize.x), Math.Abs(halfSize.y), Math.Abs(halfSize.z) };
            }

            public Vector3 Extents()
            {
                var e = Vector3.zero;
                for (int k = 0; k < 3; k++)
                    e += new Vector3(Math.Abs(axes[k].x), Math.Abs(axes[k].y), Math.Abs(axes[k].z)) * half[k];
                return e;
            }

            float _Radius(Vector3 axis)
            {
                return half[0] * Math.Abs(Vector3.Dot(axes[0], axis)) + half[1] * Math.Abs(Vector3.Dot(axes[1], axis))
                    + half[2] * Math.Abs(Vector3.Dot(axes[2], axis));
            }

            // Separating-axis test over the 15 axes: the 3 + 3 face normals and the 9 edge crosses.
            public bool Overlaps(Box o)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (_Separates(axes[i], o) || _Separates(o.axes[i], o))
                        return false;
                    for (int j = 0; j < 3; j++)
                        if (_Separates(Vector3.Cross(axes[i], o.axes[j]), o))
                            return false;
                }
                return true;
            }

            bool _Separates(Vector3 axis, Box o)
            {
                // Parallel edges give no axis; the face normals cover that case. Touching counts as overlap.
                if (axis.sqrMagnitude < 1e-10f)
                    return false;
                return Math.Abs(Vector3.Dot(o.center - center, axis)) > _Radius(axis) + o._Radius(axis) + 1e-5f;
            }
        }

        #region The trigger pass, once a frame between Update and LateUpdate

        static readonly List<Collider> _all = new List<Collider>();
        static readonly Dictionary<long, (Collider a, Collider b)> _pairs = new Dictionary<long, (Collider, Collider)>();
        static int _nextId;
        readonly int _id;

        static Collider()
        {
            // Reset keeps the handlers and drops the colliders it destroyed.
            StandInLoop.onPhysics += _RunTriggers;
            StandInLoop.onReset += () =>
            {
                _all.Clear();
                _pairs.Clear();
            };
        }

        protected Collider()
        {
            _id = ++_nextId;
            _all.Add(this);
        }

        static long _Key(Collider a, Collider b) { return a._id < b._id ? ((long)a._id << 32) | (uint)b._id : ((long)b._id << 32) | (uint)a._id; }
        bool _IsLive() { return !_destroyed && _enabled && _gameObject != null && _gameObject.activeInHierarchy; }

        // Pairs start when live colliders overlap, where one side has a rigidbody (not the same one) and one is a
        // trigger; they end when the boxes part or a side is disabled, deactivated or destroyed. All layers collide.
        static void _RunTriggers()
        {
            _all.RemoveAll(c => c._destroyed);
            var live = _all.FindAll(c => c._IsLive());
            var boxes = live.ConvertAll(c => c._WorldBox());
            var bodies = live.ConvertAll(c => c._Body());
            var now = new HashSet<long>();
            var enters = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && bodies[i] == bodies[j])
                        || (!a._isTrigger && !b._isTrigger) || !boxes[i].Overlaps(boxes[j]))
                        continue;
                    long key = _Key(a, b);
                    now.Add(key);
                    if (!_pairs.ContainsKey(key))
                    {
                        _pairs[key] = (a, b);
                        enters.Add((a, b));
                    }
                }
            var exits = new List<(Collider, Collider)>();
            foreach (var pair in _pairs)
                if (!now.Contains(pair.Key))
                    exits.Add(pair.Value);
            foreach (var (a, b) in exits)
            {
                _pairs.Remove(_Key(a, b));
                _Tell("OnTriggerExit", a, b);
            }
            foreach (var (a, b) in enters)
                _Tell("OnTriggerEnter", a, b);
        }

        // Each side hears of the other on its own object and, when the rigidbody sits elsewhere, on the body's object.
        static void _Tell(string message, Collider a, Collider b)
        {
            _Send(message, a._gameObject, b);
            var ra = a._Body();
            if (ra != null && ra._gameObject != a._gameObject)
                _Send(message, ra._gameObject, b);
            _Send(message, b._gameObject, a);
            var rb = b._Body();
            if (rb != null && rb._gameObject != b._gameObject)
                _Send(message, rb._gameObject, a);
        }

        // Disabled behaviours hear trigger messages too, as in Unity.
        static void _Send(string message, GameObject target, Collider other)
        {
            foreach (var c in target._components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed)
                    mb._Send(message, other);
        }

        #endregion
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 _size = Vector3.one;
        [SerializeField] Vector3 _center;

        public Vector3 size { get { return _size; } set { _size = value; } }
        public Vector3 center { get { return _center; } set { _center = value; } }

        internal override Box _WorldBox()
        {
            var t = transform;
            return new Box(t.TransformPoint(_center), t.rotation, Vector3.Scale(_size, t.lossyScale) * 0.5f);
        }
    }
}
