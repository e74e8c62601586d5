/*
 * Stops a car on the road after a hit. On entry it reads a slowdown time and a hold time from
 * forceChangeParam. It then eases the speed to zero while still following the road, and returns to
 * MoveInRoad once both times have passed. The heiyan effect runs for the whole state, and isInRoad
 * is cleared on entry.
 */
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateHitStop : BasePlayerState
    {
        private float _smoothZeroTime;
        private float _stopTime;
        private float _enterSpeed;
        private float _totalTime;

        public PlayerStateHitStop(PlayerController owner) : base(owner, EPlayerState.HitStop)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            owner.moveInfo.isInRoad = false;
            // forceChangeParam[0] is the time to reach zero speed and [1] is how long the car then
            // stays stopped; both must be set before the switch to HitStop.
            _smoothZeroTime = (float)owner.forceChangeParam[0];
            _stopTime = (float)owner.forceChangeParam[1];
            _totalTime = _smoothZeroTime + _stopTime;
            _enterSpeed = owner.moveInfo.currentSpeed;
            owner.effectHanle.SetEffect("heiyan_effect", true);
        }

        protected override void _DoRunning()
        {
            base._DoRunning();
            // Mathf.Lerp clamps, so after _smoothZeroTime the speed stays at zero for the hold
            // phase. For example, entering at 20 with a 0.5 slowdown gives a speed of 10 at 0.25.
            owner.moveInfo.currentSpeed = Mathf.Lerp(_enterSpeed, 0, _passTime / _smoothZeroTime);
            owner.moveInfo.moveDistance += _deltaTime * owner.moveInfo.currentSpeed;
            var pos = GlobalUnit.gameManager.roadManager.EvaluatePos(owner.moveInfo.moveDistance, ref owner.moveInfo.searchIndex);
            var rot = GlobalUnit.gameManager.roadManager.EvaluateRot(owner.moveInfo.moveDistance, owner.moveInfo.searchIndex);
            var off = rot * Vector3.right * owner.moveInfo.xOffset;
            pos.y += owner.config.floor_height;
            owner.transform.SetPositionAndRotation(pos + off, rot);
            if (_passTime > _totalTime)
            {
                _isFinished = true;
                _nextState = EPlayerState.MoveInRoad;
            }
        }

        protected override void _DoExit(BasePlayerState enterState)
        {
            base._DoExit(enterState);
            owner.effectHanle.SetEffect("heiyan_effect", false);
        }
    }
}
