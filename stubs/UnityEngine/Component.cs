// Stand-in for Unity's Component, Behaviour and MonoBehaviour, with the message lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _awoken, _live, _started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (_awoken && gameObject.activeInHierarchy)
                    _SetLive(value);
            }
        }
        public bool isActiveAndEnabled { get { return _live; } }

        // Awake (once) then OnEnable, behaviour by behaviour, in DefaultExecutionOrder.
        internal static void _Activate(List<Behaviour> list)
        {
            foreach (var b in list.OrderBy(x => MonoBehaviour._Order(x.GetType())).ToArray())
            {
                if (b._destroyed || !b.gameObject.activeInHierarchy)
                    continue;
                if (!b._awoken)
                {
                    b._awoken = true;
                    (b as MonoBehaviour)?._Awake();
                }
                if (b._enabled && b.gameObject.activeInHierarchy)
                    b._SetLive(true);
            }
        }

        internal void _SetLive(bool live)
        {
            if (_live == live || _destroyed)
                return;
            _live = live;
            (this as MonoBehaviour)?._Send(live ? "OnEnable" : "OnDisable");
        }

        internal override void _DestroyNow()
        {
            if (_destroyed)
                return;
            _SetLive(false);
            if (_awoken)
                (this as MonoBehaviour)?._Send("OnDestroy");
            MonoBehaviour._behaviours.Remove(this as MonoBehaviour);
            _destroyed = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Awoken behaviours in DefaultExecutionOrder, then in the order they woke.
        internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, int> _orders = new Dictionary<Type, int>();

        internal static int _Order(Type t)
        {
            if (!_orders.TryGetValue(t, out int order))
            {
                var attr = (DefaultExecutionOrder)Attribute.GetCustomAttribute(t, typeof(DefaultExecutionOrder), true);
                _orders[t] = order = attr != null ? attr.order : 0;
            }
            return order;
        }

        internal void _Awake()
        {
            int order = _Order(GetType()), i = _behaviours.Count;
            while (i > 0 && _Order(_behaviours[i - 1].GetType()) > order)
                i--;
            _behaviours.Insert(i, this);
            _Send("Awake");
        }

        /// <summary>Calls the message method of that name (any visibility, base classes too) if the class has one.</summary>
        internal bool _Send(string message, params object[] args)
        {
            var type = GetType();
            MethodInfo m;
            lock (_messages)
                if (!_messages.TryGetValue((type, message), out m))
                {
                    for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                        m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                    _messages[(type, message)] = m;
                }
            if (m == null)
                return false;
            try
            {
                // The method's return value is dropped, so an IEnumerator Start never runs its
                // body here, whereas Unity runs such a Start as a coroutine.
                m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void _RunStartUpdate()
        {
            var all = _behaviours.ToArray();
            foreach (var b in all)
                if (b._live && !b._started)
                {
                    b._started = true;
                    b._Send("Start");
                }
            foreach (var b in all)
                if (b._live && b._started)
                    b._Send("Update");
        }

        internal static void _RunLateUpdate()
        {
            foreach (var b in _behaviours.ToArray())
                if (b._live && b._started)
                    b._Send("LateUpdate");
        }
    }
}
