/*
 * Lands a car back on the road after a flight. Each frame it advances along the road, adds a
 * vertical offset from the car's hit-ground curve, and blends from the landing rotation to the
 * road rotation. On entry, the main player's pose is stored as the forced-guide reborn point, the
 * land effect starts, and the speed is scaled. On exit, the turn history is reset, and cars with
 * the HIT_GROUND_SPEED skill get a short burst effect. The state hands over to MoveInRoad.
 */
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateHitRoad : BasePlayerState
    {
        private float _totalLength;
        private float _forwardSpeed;
        private Quaternion _enterQ;
        private AnimationCurve _animationCurve;
        /// <summary>
        /// This flag is never cleared here, so the reborn point is recorded only on this state
        /// object's first landing while forced guide is on.
        /// </summary>
        private bool _hasRecord;

        public PlayerStateHitRoad(PlayerController owner) : base(owner, EPlayerState.HitRoad)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            if (owner.isMainPlayer)
            {
                //记录强引导重生点
                if (GlobalUnit.gameManager.isForceGuide)
                {
                    if (!_hasRecord)
                    {
                        _hasRecord = true;
                        ForceGuideConfig.rebornPos = owner.transform.position;
                        ForceGuideConfig.rebornRot = owner.transform.rotation;
                        ForceGuideConfig.rebornSpeed = owner.moveInfo.currentSpeed;
                        ForceGuideConfig.rebornMoveDistance = owner.moveInfo.moveDistance;
                        ForceGuideConfig.rebornXOffset = owner.moveInfo.xOffset;
                    }
                }
            }
            owner.effectHanle.SetEffect("land_effect", true);
            // The state lasts as long as the global hitGroundJump curve, taken as the time of its
            // last key.
            _totalLength = GlobalUnit.gameConfig.hitGroundJump.keys[GlobalUnit.gameConfig.hitGroundJump.length - 1].time;
            _forwardSpeed = owner.extData.hitGroundSpeedScaler * owner.moveInfo.currentSpeed;
            // The scaled speed is written back, so the slowdown or boost from landing carries into
            // MoveInRoad.
            owner.moveInfo.currentSpeed = _forwardSpeed;
            _enterQ = owner.transform.rotation;
            if (owner.isMainPlayer)
            {
                GlobalUnit.gameManager.followCamera.SwitchModel(EFollowType.Road);
            }
        }

        protected override void _DoRunning()
        {
            base._DoRunning();
            owner.moveInfo.moveDistance += _deltaTime * owner.moveInfo.currentSpeed;
            var pos = GlobalUnit.gameManager.roadManager.EvaluatePos(owner.moveInfo.moveDistance, ref owner.moveInfo.searchIndex);
            var rot = GlobalUnit.gameManager.roadManager.EvaluateRot(owner.moveInfo.moveDistance, owner.moveInfo.searchIndex);
            // The curve's bounce is applied along the road's local up, so it follows banked or
            // sloped sections.
            pos += rot * Vector3.up * owner.extData.hitGroundCurve.Evaluate(_passTime);
            pos.y += owner.config.floor_height;
            var off = rot * Vector3.right * owner.moveInfo.xOffset;
            // Quaternion.Lerp clamps its factor, so the car reaches the road rotation after
            // hitGroundAngleSmoothTime and then simply follows it.
            var resultRot = Quaternion.Lerp(_enterQ, rot, _passTime / GlobalUnit.gameConfig.hitGroundAngleSmoothTime);
            owner.transform.SetPositionAndRotation(pos + off, resultRot);
            // Reaching the end of the road also ends the bounce early, so MoveInRoad can send the
            // car on to End.
            if (_passTime > _totalLength || (owner.moveInfo.moveDistance >= GlobalUnit.gameManager.roadManager.totalLength))
            {
                _isFinished = true;
                _nextState = EPlayerState.MoveInRoad;
            }
        }

        protected override void _DoExit(BasePlayerState enterState)
        {
            base._DoExit(enterState);
            owner.effectHanle.SetEffect("land_effect", false);
            // Setting lastXOffset equal to xOffset makes MoveInRoad's deltaTurn start at zero, so
            // the car does not snap its steering angle on the first frame.
            owner.moveInfo.lastXOffset = owner.moveInfo.xOffset;
            //飞行下砸小喷
            if (owner.skillHandle.GetSkillData(ESkillType.HIT_GROUND_SPEED) != null)
                _PlayXiaoPen();
        }

        /// <summary>
        /// async void is fire-and-forget: the effect is disabled half a second later even if the
        /// car has changed state by then.
        /// </summary>
        private async void _PlayXiaoPen()
        {
            owner.effectHanle.EnableEffect("luodipen_effect");
            await Awaiters.Seconds(0.5f);
            owner.effectHanle.DisableEffect("luodipen_effect");
        }
    }
}
