/*
 * Adapts the generic BaseState to player states. The sealed OnEnter, OnRuning and OnExit overrides
 * reset shared timing fields and then call protected _Do hooks, so subclasses override the hooks
 * and never the base lifecycle itself. A subclass ends itself by setting _isFinished and
 * _nextState, and a caller polls GetNextState, which reports None until then. Trigger lists are
 * passed unchanged to the _CheckTriggers and _TriggersEnter hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    /// <summary>
    /// 玩家状态，状态ID使用EPlayerState枚举
    /// </summary>
    class BasePlayerState : BaseState
    {
        public EPlayerState currentState
        {
            get;
            private set;
        }
        public PlayerController owner
        {
            get;
            private set;
        }
        public BasePlayerState(PlayerController owner, EPlayerState playerState) 
        {
            // The numeric id used by BaseState is the EPlayerState value cast to int, so the id
            // and currentState always name the same state.
            id = (int)playerState;
            currentState = playerState;
            this.owner = owner;
        }

        protected bool _isFinished = false;
        protected EPlayerState _nextState = EPlayerState.None;

        /// <summary>
        /// 获取下一个状态
        /// </summary>
        public EPlayerState GetNextState()
        {
            if (!_isFinished)
            {
                return EPlayerState.None;
            }
            return _nextState;
        }

        protected float _passTime = 0;
        protected float _deltaTime = 0;
        public void TriggersEnter(List<Collider> colliders)
        {
            _TriggersEnter(colliders);
        }

        public void CheckTriggers(List<Collider> colliders)
        {
            _CheckTriggers(colliders);
        }

        public sealed override void OnEnter(BaseState exitState)
        {
            base.OnEnter(exitState);

            // Resetting here lets one state object be entered again: without it, a state that
            // finished earlier would at once report its old next state.
            _isFinished = false;
            _nextState = EPlayerState.None;
            _passTime = 0;
            _deltaTime = 0;
            // exitState is cast with as, so the hook receives null when the previous state is not
            // a BasePlayerState.
            _DoEnter(exitState as BasePlayerState);
        }

        public sealed override void OnRuning(float dt)
        {
            base.OnRuning(dt);
            // Once finished, time stops accumulating and _DoRunning is no longer called, though
            // base.OnRuning still runs first.
            if(_isFinished)
            {
                return;
            }
            _passTime += dt;
            _deltaTime = dt;
            _DoRunning();
        }

        public sealed override void OnExit(BaseState enterState)
        {
            base.OnExit(enterState);

            _DoExit(enterState as BasePlayerState);
        }

        protected virtual void _DoEnter(BasePlayerState exitState)
        {

        }

        protected virtual void _DoRunning()
        {

        }
        protected virtual void _DoExit(BasePlayerState enterState)
        {

        }

        protected virtual void _CheckTriggers(List<Collider> colliders)
        {

        }
        protected virtual void _TriggersEnter(List<Collider> colliders)
        {

        }



    }
}
