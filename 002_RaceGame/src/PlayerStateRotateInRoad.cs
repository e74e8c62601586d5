/*
 * Spins a car on the road after a spike hit while it slides sideways at a speed from
 * forceChangeParam[2]. The yaw follows the hitSpikeRotateCurve until its length runs out, and then
 * the car returns to MoveInRoad. Reaching the road edge ends the spin early, sending the car to
 * Fly where the road allows flying out, or to MoveInRoad otherwise.
 */
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateRotateInRoad : BasePlayerState
    {
        private float _rotateTime;
        private float _xSpeed;
        private bool _isMoveLeft;

        public PlayerStateRotateInRoad(PlayerController owner) : base(owner, EPlayerState.RotateInRoad)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            _xSpeed = (float)owner.forceChangeParam[2];
            _rotateTime = AlnoLor.AnimationCurveEx.TotalLength(GlobalUnit.gameConfig.hitSpikeRotateCurve);
            // Random.Range on ints returns 0 to 99, so values 51 to 99 (49 of 100) slide left and
            // the rest slide right.
            _isMoveLeft = Random.Range(0, 100) > 50;
        }

        protected override void _DoRunning()
        {
            base._DoRunning();
            owner.moveInfo.moveDistance += _deltaTime * owner.moveInfo.currentSpeed;
            var rotateAngle = GlobalUnit.gameConfig.hitSpikeRotateCurve.Evaluate(_passTime);
            var pos = GlobalUnit.gameManager.roadManager.EvaluatePos(owner.moveInfo.moveDistance, ref owner.moveInfo.searchIndex);
            var rot = GlobalUnit.gameManager.roadManager.EvaluateRot(owner.moveInfo.moveDistance, owner.moveInfo.searchIndex);
            var off = rot * Vector3.right * owner.moveInfo.xOffset;
            pos.y += owner.config.floor_height;
            var finalPos = pos + off;
            var finalRot = rot * Quaternion.Euler(0, rotateAngle, 0);
            // The pose is set with this frame's old offset; the new lateral offset shows on the
            // next frame.
            owner.transform.SetPositionAndRotation(finalPos, finalRot);
            var xStep = _deltaTime * _xSpeed;
            var tempOff = owner.moveInfo.xOffset + (_isMoveLeft ? -xStep : xStep);
            if (tempOff < -owner.halfRoadWidth || tempOff > owner.halfRoadWidth)
            {
                tempOff = Mathf.Clamp(tempOff, -owner.halfRoadWidth, owner.halfRoadWidth);
                _isFinished = true;
                if (GlobalUnit.gameManager.roadManager.CanFlyOut(owner.moveInfo.moveDistance))
                {
                    _nextState = EPlayerState.Fly;
                }
                else
                {
                    _nextState = EPlayerState.MoveInRoad;
                }
            }
            // The offset is stored clamped even when the edge ends the state, so the next state
            // starts inside the road.
            owner.moveInfo.xOffset = tempOff;

            // If the curve also runs out this frame, this overrides the edge result with
            // MoveInRoad.
            if (_passTime > _rotateTime)
            {
                _isFinished = true;
                _nextState = EPlayerState.MoveInRoad;
            }
        }
    }
}
