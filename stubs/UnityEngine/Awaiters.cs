// Stand-in for the "Async Await Support" plug-in (Awaiters, awaitable WaitForSeconds/AsyncOperation) and the
// Unity yield instructions it awaits. Continuations run on the main thread, in the frame loop.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class Awaiters
{
    /// <summary>A fresh instruction on every read; awaiting it resumes on the next frame.</summary>
    public static WaitForUpdate NextFrame { get { return new WaitForUpdate(); } }
    /// <summary>Resumes after that many seconds of game time (the next frame when 0 or less).</summary>
    public static WaitForSeconds Seconds(float seconds) { return new WaitForSeconds(seconds); }
}

public class WaitForUpdate : YieldInstruction { }

public static class IEnumeratorAwaitExtensions
{
    public static SimpleCoroutineAwaiter GetAwaiter(this WaitForUpdate instruction) { return new SimpleCoroutineAwaiter(-1); }
    public static SimpleCoroutineAwaiter GetAwaiter(this WaitForSeconds instruction) { return new SimpleCoroutineAwaiter(instruction._seconds); }
    public static SimpleCoroutineAwaiter<AsyncOperation> GetAwaiter(this AsyncOperation instruction)
    {
        var awaiter = new SimpleCoroutineAwaiter<AsyncOperation>();
        instruction.completed += op => awaiter._Complete(op);
        return awaiter;
    }
}

public class SimpleCoroutineAwaiter : INotifyCompletion
{
    readonly float _seconds;
    bool _done;
    internal SimpleCoroutineAwaiter(float seconds) { _seconds = seconds; }
    public bool IsCompleted { get { return _done; } }
    public void GetResult() { }
    public void OnCompleted(Action continuation)
    {
        StandInLoop._Wait(() => { _done = true; continuation(); }, _seconds);
    }
}

public class SimpleCoroutineAwaiter<T> : INotifyCompletion
{
    readonly object _lock = new object();
    bool _done;
    T _result;
    Action _continuation;
    public bool IsCompleted { get { lock (_lock) return _done; } }
    public T GetResult() { return _result; }
    public void OnCompleted(Action continuation)
    {
        lock (_lock)
        {
            if (!_done)
            {
                _continuation = continuation;
                return;
            }
        }
        StandInLoop._Post(continuation);
    }
    internal void _Complete(T result)
    {
        Action c;
        lock (_lock)
        {
            _result = result;
            _done = true;
            c = _continuation;
            _continuation = null;
        }
        if (c != null)
            StandInLoop._Post(c);
    }
}

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        readonly object _lock = new object();
        Action<AsyncOperation> _completed;
        bool _isDone;
        public bool isDone { get { lock (_lock) return _isDone; } }
        public float progress { get; protected internal set; }
        /// <summary>Called once the operation is done (at once when it already is).</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                lock (_lock)
                    if (!_isDone)
                    {
                        _completed += value;
                        return;
                    }
                value(this);
            }
            remove { lock (_lock) _completed -= value; }
        }
        /// <summary>For the request types: marks the operation done and calls the completed handlers.</summary>
        protected internal void SetDone()
        {
            Action<AsyncOperation> c;
            lock (_lock)
            {
                if (_isDone)
                    return;
                _isDone = true;
                progress = 1;
                c = _completed;
                _completed = null;
            }
            c?.Invoke(this);
        }
    }
}
