/*
 * Base for AI states. Its sealed overrides wrap the state machine's enter, run and exit callbacks,
 * keep shared bookkeeping, and forward to the _Do hooks. A subclass signals completion by setting
 * _isFinished and _nextState, and GetNextState reports these to the agent.
 */
using AlnoLor;

namespace RaceGame
{
    class BaseAIState : BaseState
    {
        public EAIState currentState { get; protected set; }
        public AgentPlayer owner { get; protected set; }
        protected bool _isFinished;
        protected EAIState _nextState;
        protected float _passTime;
        protected float _deltaTime;
        
        public BaseAIState(AgentPlayer owner, EAIState playerState)
        {
            id = (int)playerState;
            currentState = playerState;
            this.owner = owner;
        }

        public virtual EAIState GetNextState()
        {
            if (!_isFinished)
            {
                return EAIState.None;
            }

            return _nextState;
        }

        public sealed override void OnEnter(BaseState exitState)
        {
            base.OnEnter(exitState);
            // The reset happens before _DoEnter, so a subclass that finishes inside its enter hook
            // keeps that result.
            _isFinished = false;
            _nextState = EAIState.None;
            _passTime = 0;
            _deltaTime = 0;
            _DoEnter(exitState as BaseAIState);
        }

        public sealed override void OnRuning(float dt)
        {
            base.OnRuning(dt);
            // Once a state has finished, _DoRunning is no longer called and _passTime stops
            // growing.
            if (_isFinished)
            {
                return;
            }
            // _passTime is the time accumulated since the last enter, while _deltaTime holds only
            // the latest step.
            _passTime += dt;
            _deltaTime = dt;
            _DoRunning();
        }

        public sealed override void OnExit(BaseState enterState)
        {
            base.OnExit(enterState);
            _DoExit(enterState as BaseAIState);
        }
        protected virtual void _DoEnter(BaseAIState exitState)
        {
            
        }
        protected virtual void _DoRunning()
        {
            
        }
        protected virtual void _DoExit(BaseAIState enterState)
        {
            
        }
    }
}
