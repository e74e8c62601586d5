/*
 * Finish state entered at the end line: it turns road driving into free motion along the car's
 * facing at its current speed, switches the main player's camera to end follow, reports the finish
 * and hands over to FreeMove at once.
 */
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// 进终点点就进这个状态，会把移动速度设置为当前速度，然后进入自由状态
    /// </summary>
    internal class PlayerStateEnd : BasePlayerState
    {
        public PlayerStateEnd(PlayerController owner) : base(owner, EPlayerState.End)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            owner.moveInfo.isInRoad = false;
            owner.moveInfo.freeVelocity = owner.transform.rotation * Vector3.forward;
            owner.moveInfo.freeSpeed = owner.moveInfo.currentSpeed;
            _isFinished = true;
            _nextState = EPlayerState.FreeMove;
            if (owner == GlobalUnit.gameManager.mainPlayer)
            {
                GlobalUnit.gameManager.followCamera.SwitchModel(EFollowType.EndFollow);
            }
            GlobalUnit.gameManager.PlayerFinished(owner);
        }
    }
}
