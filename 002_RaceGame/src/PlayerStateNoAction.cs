/*
 * Holds a car with no movement after a timeout. On entry by the main player it opens the end panel
 * and switches the camera to its end rotation, with no once-only guard.
 */
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateNoAction : BasePlayerState
    {
        public PlayerStateNoAction(PlayerController owner) : base(owner, EPlayerState.NoAction)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            if (owner.isMainPlayer)
            {
                GlobalUnit.gameManager.OpenEndPanel();
                GlobalUnit.gameManager.followCamera.SwitchModel(EFollowType.EndRotate);
            }
        }
    }
}
