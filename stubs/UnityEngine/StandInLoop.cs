// Stand-in for Unity's player loop: frames of a fixed 1/60 s, the main-thread work queue, then the messages.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class StandInLoop
    {
        public const float frameTime = 1f / 60f;
        /// <summary>Trigger checks, between Update and LateUpdate.</summary>
        public static event Action onPhysics;
        /// <summary>After LateUpdate (tweens tick here).</summary>
        public static event Action onAfterLateUpdate;
        /// <summary>Raised by Reset, after every object is destroyed: stand-ins drop their pending work.</summary>
        public static event Action onReset;

        static readonly MainThreadContext _context = new MainThreadContext();
        // Awaiters waiting for a frame (at least minFrame) and a game time (at least time).
        static readonly List<(Action action, int minFrame, double time)> _waits = new List<(Action, int, double)>();
        static double _now;

        /// <summary>One frame: Time, awaiters and the main-thread queue, Start/Update, triggers, LateUpdate, tweens, destroys.</summary>
        public static void RunFrame()
        {
            _Install();
            Time.Advance(frameTime);
            _now += Time.deltaTime;
            _RunWaits();
            _context.RunQueued();
            MonoBehaviour._RunStartUpdate();
            _Safe(onPhysics);
            MonoBehaviour._RunLateUpdate();
            _Safe(onAfterLateUpdate);
            Object._DestroyPending();
        }

        public static void RunFor(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / frameTime - 1e-3); n > 0; n--)
                RunFrame();
        }

        /// <summary>For tests: destroys every object at once, drops queued work and restarts Time.</summary>
        public static void Reset()
        {
            _Install();
            for (int pass = 0; pass < 4 && GameObject._all.Count > 0; pass++)
                foreach (var go in new List<GameObject>(GameObject._all))
                    if (!go._destroyed && go.transform._parent == null)
                        go._DestroyNow();
            GameObject._all.Clear();
            MonoBehaviour._behaviours.Clear();
            Object._ClearPending();
            lock (_waits)
                _waits.Clear();
            _context.Clear();
            Time.Reset();
            _now = 0;
            PlayerPrefs._Drop();
            Application._Restart();
            _Safe(onReset);
        }

        // The main-thread context is installed on the thread that runs the frames.
        static void _Install()
        {
            if (SynchronizationContext.Current == _context)
                return;
            _context._thread = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(_context);
        }

        /// <summary>Runs action on the main thread after the given seconds of game time (below 0: the next frame).</summary>
        internal static void _Wait(Action action, float seconds)
        {
            lock (_waits)
                _waits.Add((action, Time.frameCount + 1, seconds <= 0 ? 0 : _now + seconds));
        }
        internal static void _Post(Action action) { _context.Post(_ => action(), null); }

        static void _RunWaits()
        {
            var due = new List<Action>();
            lock (_waits)
                _waits.RemoveAll(w =>
                {
                    bool ready = Time.frameCount >= w.minFrame && _now >= w.time - 1e-6;
                    if (ready)
                        due.Add(w.action);
                    return ready;
                });
            foreach (var a in due)
                _Safe(a);
        }

        static void _Safe(Action a)
        {
            if (a == null)
                return;
            foreach (Action h in a.GetInvocationList())
                try
                {
                    h();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
        }

        // Single-threaded context: posts from any thread run on the main thread in the next frame.
        sealed class MainThreadContext : SynchronizationContext
        {
            internal int _thread;
            readonly ConcurrentQueue<(SendOrPostCallback, object)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) { _queue.Enqueue((d, state)); }
            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread.ManagedThreadId == _thread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }
            public override SynchronizationContext CreateCopy() { return this; }

            internal void RunQueued()
            {
                for (int n = _queue.Count; n > 0 && _queue.TryDequeue(out var work); n--)
                    _Safe(() => work.Item1(work.Item2));
            }
            internal void Clear()
            {
                while (_queue.TryDequeue(out _)) { }
            }
        }
    }
}
