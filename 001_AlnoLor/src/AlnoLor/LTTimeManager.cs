using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlnoLor
{
    /// <summary>
    /// Timers on game time, run by MonoHelper's Update on the main thread. A timer fires every
    /// delay seconds, repeatCount times (-1 for ever), counting from the frame after it was
    /// added. Timers may be added from any thread; they are dropped when MonoHelper is destroyed.
    /// </summary>
    public class LTTimeManager
    {
        class Timer
        {
            public int id;
            public float delay;
            public float remain;
            public int repeat;
            public int frame;
            public Action action;
            public bool removed;
        }

        static readonly object _instanceLock = new object();
        static LTTimeManager _instance;
        public static LTTimeManager instance
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new LTTimeManager();
                    }
                    return _instance;
                }
            }
        }

        readonly object _lock = new object();
        readonly List<Timer> _timers = new List<Timer>();
        int _lastId;

        /// <summary>
        /// Returns the id for RemoveTimer.
        /// </summary>
        public int AddTimer(float delaySeconds, Action onTime, int repeatCount = 1)
        {
            // Creating the helper hooks the timers into its Update.
            var helper = MonoHelper.instance;
            return _Add(delaySeconds, onTime, repeatCount);
        }

        /// <summary>
        /// Delay in milliseconds; safe from any thread (MonoHelper must already exist), the action
        /// still runs on the main thread. 0 runs it on the next frame.
        /// </summary>
        public int AddTimerByInt(int delay, Action onTime, int repeatCount)
        {
            return _Add(delay / 1000f, onTime, repeatCount);
        }

        int _Add(float delay, Action onTime, int repeatCount)
        {
            lock (_lock)
            {
                var timer = new Timer
                {
                    id = ++_lastId,
                    delay = delay,
                    remain = delay,
                    repeat = repeatCount,
                    frame = Time.frameCount,
                    action = onTime,
                };
                _timers.Add(timer);
                return timer.id;
            }
        }

        /// <summary>
        /// An unknown or finished id is ignored.
        /// </summary>
        public void RemoveTimer(int timerId)
        {
            lock (_lock)
            {
                int index = _timers.FindIndex(t => t.id == timerId);
                if (index >= 0)
                {
                    _timers[index].removed = true;
                    _timers.RemoveAt(index);
                }
            }
        }

        internal void _Attach(MonoHelper helper)
        {
            helper.AddAction(EActionType.Update, _OnUpdate);
            helper.AddAction(EActionType.Destory, _Clear);
        }

        void _Clear()
        {
            lock (_lock)
            {
                foreach (var timer in _timers)
                {
                    timer.removed = true;
                }
                _timers.Clear();
            }
        }

        void _OnUpdate()
        {
            Timer[] timers;
            lock (_lock)
            {
                timers = _timers.ToArray();
            }
            foreach (var timer in timers)
            {
                if (timer.removed || timer.frame == Time.frameCount)
                {
                    continue;
                }
                timer.remain -= Time.deltaTime;
                // A small margin, so that 60 frames of 1/60 s make one second.
                if (timer.remain > 1e-4f)
                {
                    continue;
                }
                if (timer.repeat > 0 && --timer.repeat == 0)
                {
                    RemoveTimer(timer.id);
                }
                else
                {
                    timer.remain += timer.delay;
                }
                try
                {
                    timer.action();
                }
                catch (Exception e)
                {
                    LTDebug.LogException(e);
                }
            }
        }
    }
}
