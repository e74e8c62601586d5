// Stand-in for Unity's GameObject: components, active state and the lifecycle it drives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's GameObject also has tags, Find, SendMessage and a constructor taking component
    /// types; none are defined here.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        // Every live GameObject, so that StandInLoop.Reset can destroy them all.
        internal static readonly HashSet<GameObject> _all = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t._gameObject = this;
            _components.Add(t);
            _all.Add(this);
        }

        public Transform transform { get { return (Transform)_components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here, unlike Unity, which accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                var p = transform.parent;
                return _activeSelf && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
                return;
            bool before = activeInHierarchy;
            _activeSelf = value;
            if (before != activeInHierarchy)
                _Propagate(value);
        }

        /// <summary>Runs Awake/OnEnable (or OnDisable) for the behaviours whose activeInHierarchy just changed.</summary>
        internal void _Propagate(bool active)
        {
            var list = new List<Behaviour>();
            _CollectActive(list);
            if (active)
                Behaviour._Activate(list);
            else
                foreach (var b in list)
                    b._SetLive(false);
        }

        // Behaviours of this object and of the children that follow its state (activeSelf true).
        void _CollectActive(List<Behaviour> list)
        {
            foreach (var c in _components)
                if (c is Behaviour b)
                    list.Add(b);
            foreach (var child in transform._children)
                if (child.gameObject._activeSelf)
                    child.gameObject._CollectActive(list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            // Only two required types per attribute are read here, while Unity's RequireComponent
            // holds a third, which Unity also adds.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
            if (type == typeof(RectTransform))
                return transform is RectTransform rt ? rt : _SwapToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (c is Behaviour b && activeInHierarchy)
                Behaviour._Activate(new List<Behaviour> { b });
            return c;
        }

        // A RectTransform takes the place of the Transform, keeping pose and hierarchy.
        internal RectTransform _SwapToRect()
        {
            var old = transform;
            var rt = new RectTransform();
            rt._gameObject = this;
            rt._localPosition = old._localPosition;
            rt._localRotation = old._localRotation;
            rt._localScale = old._localScale;
            rt._parent = old._parent;
            if (old._parent != null)
                old._parent._children[old._parent._children.IndexOf(old)] = rt;
            rt._children.AddRange(old._children);
            foreach (var c in rt._children)
                c._parent = rt;
            _components[0] = rt;
            old._destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components)
                if (c is T t && !c._destroyed)
                    return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
                if (type.IsInstanceOfType(c) && !c._destroyed)
                    return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in _components)
                if (c is T t && !c._destroyed)
                    list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || _activeInSearch)
                _CollectInChildren(list, includeInactive);
            return list.ToArray();
        }
        void _CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            foreach (var c in _components)
                if (c is T t && !c._destroyed)
                    list.Add(t);
            foreach (var child in transform._children)
                if (includeInactive || child.gameObject._activeSelf)
                    child.gameObject._CollectInChildren(list, includeInactive);
        }

        // Set on the hidden root that holds the loaded prefabs.
        internal bool _isTemplateRoot;

        // Active in its hierarchy, where a loaded prefab's hierarchy ends at the prefab's root (as Unity's searches
        // of a prefab asset see it).
        bool _activeInSearch
        {
            get
            {
                for (var go = this; go != null && !go._isTemplateRoot; go = go.transform._parent?.gameObject)
                    if (!go._activeSelf)
                        return false;
                return true;
            }
        }

        internal override void _DestroyNow()
        {
            if (_destroyed)
                return;
            if (activeInHierarchy)
                _Propagate(false);
            _DestroyTree();
            var p = transform._parent;
            if (p != null)
                p._children.Remove(transform);
            transform._parent = null;
        }
        void _DestroyTree()
        {
            foreach (var child in transform._children.ToArray())
                child.gameObject._DestroyTree();
            foreach (var c in _components.ToArray())
            {
                if (c is Transform)
                    c._destroyed = true;
                else
                    c._DestroyNow();
            }
            _destroyed = true;
            _all.Remove(this);
        }
    }
}
