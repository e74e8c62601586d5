using System.Collections.Generic;

namespace AlnoLor
{
    /// <summary>
    /// One state of a StateMachine, registered under its id.
    /// </summary>
    public class BaseState
    {
        public int id { get; protected set; }

        public virtual void OnEnter(BaseState exitState)
        {
        }

        public virtual void OnRuning(float dt)
        {
        }

        public virtual void OnExit(BaseState enterState)
        {
        }
    }

    /// <summary>
    /// currState stays null until the first ChangeState. Changing to the current state exits and
    /// enters it again; an unknown id is logged and the current state is kept.
    /// </summary>
    public class StateMachine<T> where T : BaseState
    {
        readonly Dictionary<int, T> _states = new Dictionary<int, T>();

        public T currState { get; private set; }

        public void Add(T state)
        {
            _states[state.id] = state;
        }

        public void ChangeState(int stateId)
        {
            if (!_states.TryGetValue(stateId, out T next))
            {
                LTDebug.LogError("未注册的状态:{0}", stateId);
                return;
            }
            T prev = currState;
            prev?.OnExit(next);
            currState = next;
            next.OnEnter(prev);
        }

        public void OnRunning(float dt)
        {
            currState?.OnRuning(dt);
        }
    }
}
