/*
 * Plays a landing bounce after hitting the end box. Height follows the global hit-ground curve
 * above the end point, and the car glides along its flattened facing at half its entry speed.
 * Pitch and roll blend to the end rotation while yaw is kept. Once the curve's last key time has
 * passed, speed is zeroed and the state hands over to FreeIdle.
 */
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// 终点碰撞状态,角色与终点碰撞就会进入该状态
    /// 弹跳效果持续到落地曲线结束，角色自动执行终点运动
    /// </summary>
    internal class PlayerStateEndHit : BasePlayerState
    {
        private Quaternion _enterQ;
        private Quaternion _targetQ;
        private float _totalLength;
        private float _forwardSpeed;
        private Vector3 _forwardDir;
        private float _targetY;
        private float _enterSpeed;

        public PlayerStateEndHit(PlayerController owner) : base(owner, EPlayerState.EndHit)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            owner.moveInfo.isInRoad = false;
            _targetY = GlobalUnit.gameManager.roadManager.endPos.y + owner.config.floor_height;
            // Total length is the time of the curve's last key, so the curve needs at least one
            // key.
            _totalLength = GlobalUnit.gameConfig.hitGroundJump.keys[GlobalUnit.gameConfig.hitGroundJump.length - 1].time;
            _forwardSpeed = GlobalUnit.gameConfig.hitGroundForwardSpeedScale * owner.moveInfo.currentSpeed;
            _forwardDir = owner.transform.rotation * Vector3.forward;
            _forwardDir.y = 0;
            _enterQ = owner.transform.rotation;
            var targetAngle = GlobalUnit.gameManager.roadManager.endRot.eulerAngles;
            targetAngle.y = _enterQ.eulerAngles.y;
            _targetQ = Quaternion.Euler(targetAngle);
            // Road distance is set to the road's full length as the player is marked finished.
            owner.moveInfo.moveDistance = GlobalUnit.gameManager.roadManager.totalLength;
            _enterSpeed = owner.moveInfo.currentSpeed / 2;
            if (owner.isMainPlayer)
            {
                GlobalUnit.gameManager.followCamera.SwitchModel(EFollowType.EndFollow);
            }
            
            GlobalUnit.gameManager.PlayerFinished(owner);
            owner.effectHanle.SetEffect("land_effect",true);
        }

        protected override void _DoRunning()
        {
            base._DoRunning();
            // Quaternion.Lerp clamps t, so the rotation stays at the target after
            // hitGroundAngleSmoothTime.
            var t = _passTime / GlobalUnit.gameConfig.hitGroundAngleSmoothTime;
            var toQ = Quaternion.Lerp(_enterQ, _targetQ, t);
            var nextPos = owner.transform.position;
            // Height is set absolutely each frame rather than accumulated; only horizontal
            // position carries over between frames.
            nextPos.y = GlobalUnit.gameConfig.hitGroundJump.Evaluate(_passTime) + _targetY;
            var toPos = nextPos + _forwardDir * _enterSpeed * _deltaTime;
            //自动进终点
            owner.transform.SetPositionAndRotation(toPos, toQ);
            if (_passTime > _totalLength)
            {
                _isFinished = true;
                owner.moveInfo.currentSpeed = 0;
                _nextState = EPlayerState.FreeIdle;
            }
        }
        protected override void _DoExit(BasePlayerState enterState)
        {
            base._DoExit(enterState);
            owner.effectHanle.SetEffect("land_effect",false);
        }
    }
}
