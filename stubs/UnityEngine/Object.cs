// Stand-in for Unity's Object: "destroyed equals null", Instantiate as a copy, deferred Destroy.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        string _name = "";
        static readonly List<Object> _pendingDestroy = new List<Object>();

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool _IsNull(Object o) { return (object)o == null || o._destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = _IsNull(x), yn = _IsNull(y);
            if (xn || yn)
                return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other)
        {
            // A plain null or a destroyed object equals a destroyed one, as in Unity.
            return (other == null || other is Object) && this == (Object)other;
        }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)InstanceCopier.Copy(original, null, false);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // With no parent it is the plain copy, at the original's world pose.
            return (T)InstanceCopier.Copy(original, parent, parent != null);
        }

        /// <summary>Destroyed at the end of the frame; until then the object still works.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            lock (_pendingDestroy)
                _pendingDestroy.Add(obj);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (obj != null)
                obj._DestroyNow();
        }
        public static void DontDestroyOnLoad(Object target)
        {
            // One scene only in the stand-in: nothing is unloaded.
        }

        internal virtual void _DestroyNow() { _destroyed = true; }

        internal static void _DestroyPending()
        {
            Object[] list;
            lock (_pendingDestroy)
            {
                list = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
            }
            foreach (var o in list)
                if (!o._destroyed)
                    o._DestroyNow();
        }
        internal static void _ClearPending() { lock (_pendingDestroy) _pendingDestroy.Clear(); }
    }
}
