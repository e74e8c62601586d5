using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlnoLor
{
    public enum EActionType
    {
        Update,
        LateUpdate,
        /// <summary>
        /// When the helper is destroyed (the app ends).
        /// </summary>
        Destory,
    }

    /// <summary>
    /// Runs registered actions from Unity's Update, LateUpdate and OnDestroy. It lives on its own
    /// GameObject, created on first use and kept across scenes. An action added twice runs once;
    /// actions may be added or removed while the actions run, and a removed one is not called
    /// again.
    /// </summary>
    public class MonoHelper : MonoSingleton<MonoHelper>
    {
        readonly Dictionary<EActionType, List<Action>> _actions = new Dictionary<EActionType, List<Action>>();

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            // Timers run on this helper's Update.
            LTTimeManager.instance._Attach(this);
        }

        public void AddAction(EActionType type, Action action)
        {
            if (!_actions.TryGetValue(type, out var list))
            {
                list = new List<Action>();
                _actions.Add(type, list);
            }
            if (!list.Contains(action))
            {
                list.Add(action);
            }
        }

        public void RemoveAction(EActionType type, Action action)
        {
            if (_actions.TryGetValue(type, out var list))
            {
                list.Remove(action);
            }
        }

        void _Run(EActionType type)
        {
            if (!_actions.TryGetValue(type, out var list))
            {
                return;
            }
            foreach (var action in list.ToArray())
            {
                if (!list.Contains(action))
                {
                    continue;
                }
                // One failing action is logged and does not stop the others.
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    LTDebug.LogException(e);
                }
            }
        }

        private void Update()
        {
            _Run(EActionType.Update);
        }

        private void LateUpdate()
        {
            _Run(EActionType.LateUpdate);
        }

        private void OnDestroy()
        {
            _Run(EActionType.Destory);
        }
    }
}
