using System;
using System.Collections.Generic;

namespace AlnoLor
{
    /// <summary>
    /// Messages by id. Every handler takes the argument as object (null when none is sent) and
    /// handlers run in the order they registered. An id with no handler is ignored. Handlers may
    /// register or remove handlers while a message is sent: one added then waits for the next
    /// message, one removed is not called any more.
    /// </summary>
    public static class LTEventCenter
    {
        static readonly Dictionary<string, List<Action<object>>> _handlers = new Dictionary<string, List<Action<object>>>();

        /// <summary>
        /// A handler already registered for the id is not added twice.
        /// </summary>
        public static void Regist(string msgId, Action<object> handler)
        {
            if (!_handlers.TryGetValue(msgId, out var list))
            {
                list = new List<Action<object>>();
                _handlers.Add(msgId, list);
            }
            if (!list.Contains(handler))
            {
                list.Add(handler);
            }
        }

        public static void Remove(string msgId, Action<object> handler)
        {
            if (_handlers.TryGetValue(msgId, out var list))
            {
                list.Remove(handler);
            }
        }

        public static void SendNotify(string msgId)
        {
            SendNotifyObj(msgId, null);
        }

        public static void SendNotify<T>(string msgId, T arg)
        {
            SendNotifyObj(msgId, arg);
        }

        public static void SendNotifyObj(string msgId, object arg)
        {
            if (!_handlers.TryGetValue(msgId, out var list))
            {
                return;
            }
            foreach (var handler in list.ToArray())
            {
                if (!list.Contains(handler))
                {
                    continue;
                }
                // One failing handler is logged and does not stop the others.
                try
                {
                    handler(arg);
                }
                catch (Exception e)
                {
                    LTDebug.LogException(e);
                }
            }
        }
    }
}
