/*
 * Creates one AgentPlayer per AI car, each with its state machine initialised, and forwards every
 * logic tick to all of them. While the forced guide is active the list stays empty, so LogicUpdate
 * does nothing.
 */
using AlnoLor;
using System.Collections.Generic;
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// AI管理器
    /// </summary>
    internal class AIManager
    {
        private List<AgentPlayer> _agentPlayers;

        public AIManager()
        {
            this._agentPlayers = new List<AgentPlayer>();
        }

        public void InitAgentPlayers(List<PlayerController> aiPlayers)
        {
            // Cleared before the guide check, so agents from a previous race never carry over,
            // even when no new ones are made.
            this._agentPlayers.Clear();
            if (GlobalUnit.gameManager.isForceGuide)
            {
                return;
            }
            foreach (var item in aiPlayers)
            {
                AgentPlayer agentPlayer = new AgentPlayer(item);
                agentPlayer.InitFsm();
                this._agentPlayers.Add(agentPlayer);
            }
        }
        
        public void LogicUpdate(float dt)
        {
            foreach (var item in this._agentPlayers)
            {
                item.LogicUpdate(dt);
            }
        }
    }

}
