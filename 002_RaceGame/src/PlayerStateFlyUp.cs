/*
 * State for rising flight whose only override, entry, just runs the base entry without adding
 * anything.
 */
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// 飞行上升状态
    /// </summary>
    internal class PlayerStateFlyUp : BasePlayerState
    {
        public PlayerStateFlyUp(PlayerController owner) : base(owner, EPlayerState.FlyUp)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
        }
    }
}
