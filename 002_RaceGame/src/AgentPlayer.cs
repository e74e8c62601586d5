/*
 * Drives one AI-controlled player through a state machine of BaseAIState subclasses found by
 * reflection. InitFsm creates one instance of each registered type, each bound to this agent, and
 * starts in Judge. After that, LogicUpdate asks the current state for a successor before running
 * it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AlnoLor;

namespace RaceGame
{
    class AgentPlayer
    {
        public PlayerController realPlayer { get; private set; }
        public AiConfig config { get; private set; }
        private StateMachine<BaseAIState> _fsm;
        
        public AgentPlayer(PlayerController player)
        {
            realPlayer = player;
            config = player.aiInfo.config;
            _fsm = new StateMachine<BaseAIState>();
        }

        /// <summary>
        /// Static, so all agents share it and the assembly scan runs only once; only direct
        /// subclasses of BaseAIState are registered, not deeper descendants.
        /// </summary>
        private static List<Type> _registTypes = null;
        public void InitFsm()
        {
            if (_registTypes == null)
            {
                _registTypes = new List<Type>();
                Type baseType = typeof(BaseAIState);
                foreach (var assemblyInfo in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (var classInfo in assemblyInfo.GetTypes())
                    {
                        if (classInfo.BaseType == baseType)
                        {
                            _registTypes.Add(classInfo);
                        }
                    }
                }
            }
            
            foreach (var registType in _registTypes)
            {
                // Each type needs a public constructor that takes a single AgentPlayer; the id
                // each state sets from its EAIState is the value that ChangeState later selects
                // by.
                BaseAIState instance = registType.Assembly.CreateInstance(registType.FullName, false, BindingFlags.Default, null, new object[]{this}, null, null) as BaseAIState;
                _fsm.Add(instance);
            }
            
            _fsm.ChangeState((int)EAIState.Judge);
        }

        public void LogicUpdate(float dt)
        {
            var curState = _fsm.currState;
            if (curState == null)
            {
                return;
            }

            // Asking before running means a state that finished during its enter hook is replaced
            // on the next update.
            var nextState = curState.GetNextState();
            if (nextState != EAIState.None)
            {
                _fsm.ChangeState((int)nextState);
            }
            
            _fsm.OnRunning(dt);
        }
    }
}
