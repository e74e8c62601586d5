/*
 * Enters and immediately hands over to Fly, keeping forceChangeParam[0] as the public forceUpSpeed
 * for other code to read.
 */
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateSpringUp : BasePlayerState
    {
        public float forceUpSpeed;

        public PlayerStateSpringUp(PlayerController owner) : base(owner, EPlayerState.SpringUp)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            _isFinished = true;
            forceUpSpeed = (float)owner.forceChangeParam[0];
            _nextState = EPlayerState.Fly;
        }
    }
}
