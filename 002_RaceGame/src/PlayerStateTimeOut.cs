/*
 * Keeps a car rolling along the road after the race timer runs out. A private speed changes each
 * frame by the configured timeoutDownAddSpeed. The car moves to NoAction when that speed goes
 * below zero, or to End if it reaches the end of the road first. On exit, the final speed is
 * written back to moveInfo.
 */
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateTimeOut : BasePlayerState
    {
        private float _currentSpeed;
        private float _downAddSpeed;

        public PlayerStateTimeOut(PlayerController owner) : base(owner, EPlayerState.TimeOut)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            _currentSpeed = owner.moveInfo.currentSpeed;
            _downAddSpeed = GlobalUnit.gameConfig.timeoutDownAddSpeed;
        }

        protected override void _DoRunning()
        {
            base._DoRunning();
            _currentSpeed += _downAddSpeed * _deltaTime;
            // A negative speed ends the state at once, without moving the car that frame.
            if (_currentSpeed < 0)
            {
                _isFinished = true;
                _nextState = EPlayerState.NoAction;
            }
            else
            {
                owner.moveInfo.moveDistance += _currentSpeed * _deltaTime;
                var pos = GlobalUnit.gameManager.roadManager.EvaluatePos(owner.moveInfo.moveDistance, ref owner.moveInfo.searchIndex);
                var rot = GlobalUnit.gameManager.roadManager.EvaluateRot(owner.moveInfo.moveDistance, owner.moveInfo.searchIndex);
                var off = rot * Vector3.right * owner.moveInfo.xOffset;
                pos.y += owner.config.floor_height;
                var finalPos = pos + off;
                owner.transform.SetPositionAndRotation(finalPos, rot);
                if (owner.moveInfo.moveDistance >= GlobalUnit.gameManager.roadManager.totalLength)
                {
                    _isFinished = true;
                    _nextState = EPlayerState.End;
                }
            }
        }

        protected override void _DoExit(BasePlayerState enterState)
        {
            base._DoExit(enterState);
            owner.moveInfo.currentSpeed = _currentSpeed;
        }
    }
}
