/*
 * Holds per-player AI data: an AI flag, its AiConfig, and target fly distance and x offset values.
 */
using AlnoLor;
using UnityEngine;

namespace RaceGame
{
    class AIInfo
    {
        PlayerController _parent;
        public bool isAi = false;
        public AiConfig config;
        public float targetFlyDistance;
        public float targetFlyXOffset;
        public AIInfo(PlayerController parent)
        {
            _parent = parent;
        }
    }
}
