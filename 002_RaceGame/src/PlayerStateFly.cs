/*
 * Free flight after leaving the road. On entry it sets a local velocity of forward, up and an
 * optional side kick, and a yaw that starts at the road's heading. Each frame the velocity is
 * turned by that yaw and applied, then decays: vertical speed toward a down cap, forward speed
 * toward a minimum and side speed toward zero. Pitch and roll ease toward the configured fly
 * angles with a looping roll curve on top, and drag input turns the yaw. After a delay, a road hit
 * leads to HitRoad and the end box to EndHit. Falling below ground leads to FlyDead, or to a
 * respawn in the forced guide, and a time-out leads to NoAction.
 */
using System.Collections.Generic;
using AlnoLor;
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// 飞行状态
    /// </summary>
    internal class PlayerStateFly : BasePlayerState
    {
        private float _enterAngleX;
        private float _enterAngleY;
        private float _enterAngleZ;
        private float _smoothTimeX;
        private float _smoothTimeZ;
        /// <summary>
        /// Yaw in degrees: it starts at the road heading, is shifted by the side kick and is
        /// changed by drag input.
        /// </summary>
        public float currentAngleY;
        private Vector3 _flyVelocity;
        private float _minForwardSpeed;
        private bool _isColliderEnable;

        /// <summary>
        /// Exposes the current local-frame velocity, which PlayerStateFlyDead keeps using after a
        /// crash.
        /// </summary>
        public Vector3 flyDownSpeed
        {
            get { return _flyVelocity; }
        }

        public PlayerStateFly(PlayerController owner) : base( owner, EPlayerState.Fly)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            owner.moveInfo.isInRoad = false;
            var roadRot = GlobalUnit.gameManager.roadManager.EvaluateRot(owner.moveInfo.moveDistance,
                owner.moveInfo.searchIndex);
            var currentAngle = owner.transform.eulerAngles;
            _enterAngleX = currentAngle.x;
            _enterAngleY = currentAngle.y;
            _enterAngleZ = currentAngle.z;
            // Each smoothing time is the angle gap divided by the angular speed, e.g. entering at
            // pitch 0 with a fly pitch of 30 and 60 degrees per second gives 0.5 s.
            _smoothTimeX = Mathf.Abs(Mathf.DeltaAngle(_enterAngleX, GlobalUnit.gameConfig.flyAngleX)) /
                           GlobalUnit.gameConfig.flySmoothAngleXSpeed;
            _smoothTimeZ = Mathf.Abs(Mathf.DeltaAngle(_enterAngleZ, GlobalUnit.gameConfig.flyAngleZ)) /
                           GlobalUnit.gameConfig.flySmoothAngleZSpeed;
            currentAngleY = roadRot.eulerAngles.y;
            _minForwardSpeed = owner.extData.minFlyForwardSpeed;
            _flyVelocity = Vector3.forward * GlobalUnit.gameConfig.flyInitForwardSpeed;
            
            
            _flyVelocity.y = owner.extData.fly_up_speed;
            // Leaving a spring-up replaces the upward speed with the spring's force.
            if (exitState is PlayerStateSpringUp)
            {
                _flyVelocity.y = (exitState as PlayerStateSpringUp).forceUpSpeed;
            }
            // Outside force-fly stretches and spring-ups, the car is kicked toward the side given
            // by its offset and turned by flyYAngle that way; an offset of exactly zero counts as
            // the right side.
            if (!(GlobalUnit.gameManager.roadManager.IsForceFly(owner.moveInfo.moveDistance) ||
                exitState is PlayerStateSpringUp))
            {
                _flyVelocity.x = owner.moveInfo.xOffset < 0f ? -GlobalUnit.gameConfig.flyXSpeed : GlobalUnit.gameConfig.flyXSpeed;
                currentAngleY = owner.moveInfo.xOffset < 0f
                    ? currentAngleY - GlobalUnit.gameConfig.flyYAngle
                    : currentAngleY + GlobalUnit.gameConfig.flyYAngle;
            }
          
            // Contacts are ignored until flyColliderEnableTime passes, so touching the road right
            // at take-off does not end the flight.
            _isColliderEnable = false;

            if (owner.isMainPlayer)
            {
                GlobalUnit.gameManager.followCamera.SwitchModel(EFollowType.Fly);
            }
            owner.effectHanle.EnableEffect("fly_effect");

            if (owner.isMainPlayer)
            {
                GlobalUnit.missionManager.RecordMissionCount(EMissionType.EnterFlyCount);
            }
        }
        
        protected override void _TriggersEnter(List<Collider> colliders)
        {
            base._TriggersEnter(colliders);

            if (!_isColliderEnable)
            {
                return;
            }
            
            for (int i = 0; i < colliders.Count; i++)
            {
                _OnHitObj(colliders[i].gameObject);
            }
        }
        
        protected override void _DoRunning()
        {
            base._DoRunning();
            
            // In the forced guide, the main player's game pauses at guide step 3 once the flight
            // passes the guide's fly time.
            if (GlobalUnit.gameManager.isForceGuide && owner.isMainPlayer &&
                ForceGuideConfig.cacheGuideIndex == 3 && _passTime > ForceGuideConfig.flyTime)
            {
                GlobalUnit.gameManager.GuidePauseGame();
            }
            if (!_isColliderEnable)
            {
                if (_passTime > GlobalUnit.gameConfig.flyColliderEnableTime)
                {
                    _isColliderEnable = true;
                }
            }
            
            if (owner.isPressed)
            {
                currentAngleY += owner.input.xDelta * owner.flyDragSensitive;
            }

            // LerpAngle takes the shorter way round and clamps its fraction, so the angles stop at
            // their targets after their smoothing times.
            var toAngleX =
                Mathf.LerpAngle(_enterAngleX, GlobalUnit.gameConfig.flyAngleX, _passTime / _smoothTimeX);
            var toAngleZ = Mathf.LerpAngle(_enterAngleZ, GlobalUnit.gameConfig.flyAngleZ, _passTime / _smoothTimeZ);
            // The roll curve repeats with the period from PlayerExtData, using the remainder of
            // the elapsed time.
            var zCurveValue = owner.extData.fly_rotate_curve.Evaluate(_passTime % owner.extData.fly_rotate_length);
            
            var finalAngleZ = zCurveValue + toAngleZ;
            var toQ = Quaternion.Euler(toAngleX, currentAngleY, finalAngleZ);
            // This frame's movement uses the velocity from before the decay steps below.
            var toOffset = (Quaternion.Euler(0,currentAngleY,0) * _flyVelocity * _deltaTime);
            var toPos = owner.transform.position + toOffset;
            
            // Vertical speed changes by flyDownAddSpeed per second only while above
            // flyMaxDownSpeed, so it stops changing once it reaches or passes that cap.
            if (_flyVelocity.y > GlobalUnit.gameConfig.flyMaxDownSpeed)
            {
                _flyVelocity.y += owner.flyDownAddSpeed * _deltaTime;
            }

            if (_flyVelocity.z > _minForwardSpeed)
            {
                _flyVelocity.z -= GlobalUnit.gameConfig.flyForwardDownAddSpeed * _deltaTime;
            }

            // Side speed shrinks in size by flyXDownSpeed per second, keeps its sign and stops at
            // zero, e.g. 3 with a decay of 10 reaches zero after 0.3 s.
            var xSpeed = Mathf.Abs(_flyVelocity.x);
            if (xSpeed > 0)
            {
                xSpeed -= GlobalUnit.gameConfig.flyXDownSpeed * _deltaTime;
                if (xSpeed < 0)
                {
                    xSpeed = 0;
                }

                _flyVelocity.x = _flyVelocity.x < 0 ? -xSpeed : xSpeed;
            }
            
            owner.transform.SetPositionAndRotation(toPos, toQ);

            if (owner.transform.position.y < GlobalUnit.gameManager.roadManager.groundHeight)
            {
                _isFinished = true;
                // The guide's main player is placed at a preset spot with preset speed, distance
                // and offset. Its n2 state is switched off and then given 1000, a notice is shown,
                // and the guide moves to step 4 before landing via HitRoad.
                if (GlobalUnit.gameManager.isForceGuide && owner.isMainPlayer)
                {
                    owner.n2State.SetOff();
                    owner.transform.SetPositionAndRotation(ForceGuideConfig.rebornPos, ForceGuideConfig.rebornRot);
                    owner.moveInfo.currentSpeed = ForceGuideConfig.rebornSpeed;
                    owner.moveInfo.moveDistance = ForceGuideConfig.rebornMoveDistance;
                    owner.moveInfo.xOffset = ForceGuideConfig.rebornXOffset;
                    owner.n2State.AddByValue(1000);
                    _ShowNotice();
                    ForceGuideConfig.cacheGuideIndex = 4;
                    owner._lastCheckDistance = 0;
                    _nextState = EPlayerState.HitRoad;
                }
                else
                    _nextState = EPlayerState.FlyDead;
            }
            // This check comes last, so a time-out overrides any next state chosen above.
            if(GlobalUnit.gameManager.isTimeOut)
            {
                _isFinished = true;
                _nextState = EPlayerState.NoAction;
            }
        }

        /// <summary>
        /// Fire-and-forget: it opens the guide UI, waits time_03 seconds and then closes it.
        /// </summary>
        private async void _ShowNotice()
        {
            LTEventCenter.SendNotifyObj("OPEN_UI_ForceGuide",new object[]{"调整好方向飞向终点吧","nothing"});
            await Awaiters.Seconds(ForceGuideConfig.time_03);
            LTEventCenter.SendNotify("CLOSE_UI_ForceGuide");
        }
        
        private void _OnHitObj(GameObject hitObj)
        {
            switch (hitObj.layer)
            {
                case LayerDefine.Road:
                    _OnHitRoad(hitObj);
                    break;
                case LayerDefine.EndBox:
                    _OnHitEnd(hitObj);
                    break;
            }
        }
        
        private void _OnHitEnd(GameObject hitObj)
        {
            _isFinished = true;
            _nextState = EPlayerState.EndHit;
        }
        
        /// <summary>
        /// Same landing search as PlayerStateAITargetFly but with no minimum flight time: road
        /// distance comes from the parent and object names, then 0.1 steps up to 10 units ahead
        /// find the closest road point.
        /// </summary>
        private void _OnHitRoad(GameObject hitObj)
        {
            _isFinished = true;
            _nextState = EPlayerState.HitRoad;
            var roadId = int.Parse(hitObj.transform.parent.name);
            var currentRoadDistance = float.Parse(hitObj.name);
            var currentPos = owner.transform.position;
            var totalDistance = GlobalUnit.gameManager.roadManager.CalcTotalDistance(roadId, currentRoadDistance);
            var searchIndex = 0;
            var minDistance = float.MaxValue;
            var findPos = Vector3.zero;
            var findRot = Quaternion.identity;
            var distance = totalDistance;
            for (; distance <totalDistance+10; distance += 0.1f)
            {
                findPos = GlobalUnit.gameManager.roadManager.EvaluatePos(distance, ref searchIndex);
                var dis = (findPos - currentPos).magnitude;
                if (minDistance >= dis)
                {
                    minDistance = dis;
                }
                else
                {
                    distance -= 0.1f;
                    break;
                }
            }
            findPos = GlobalUnit.gameManager.roadManager.EvaluatePos(distance, ref searchIndex);
            var findRight = GlobalUnit.gameManager.roadManager.EvaluateRot(distance, searchIndex) * Vector3.right;
            var playerDir = currentPos - findPos;
            // The side offset is the projection onto the road's right vector, clamped to half the
            // road width.
            var dotValue = Vector3.Dot(findRight, playerDir);
            dotValue = Mathf.Clamp(dotValue, -owner.halfRoadWidth, owner.halfRoadWidth);
            owner.moveInfo.moveDistance = distance;
            owner.moveInfo.xOffset = dotValue;
        }
        
        protected override void _DoExit(BasePlayerState enterState)
        {
            base._DoExit(enterState);
            owner.effectHanle.DisableEffect("fly_effect");
        }
    }
}
