/*
 * Drives a car along the road in its normal racing state. Each frame it updates the nitro gauge,
 * drift tilt, player or AI steering within the road width, the rope effect at the road edge, the
 * return from the edge, and the turn angle. It then places the car, wheels and body. Trigger
 * contacts are routed to items or to cars ahead. Several checks at the end of the frame pick the
 * next state, and a later one overrides an earlier one: timeout beats reaching the end, which
 * beats a forced jump or flying off the edge.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateMoveInRoad : BasePlayerState
    {
        private float _turn_speed;              //缓动速度
        private float _rot_progress;            //车身转动，由无漂移过度到有漂移
        private bool _isBackCenter;             //漂移绳子断裂，回归赛道后，平滑回到镜头中心
        private float _targetOffset;            //目标位置
        private float _overFlowValue;           //超过的区域值
        private float _bodyZAngle;              //车身做S震动
        private float _bodyZAngleSpeed;         //车身做S震动的缓动速度
        private float _targetBodyZAngle;        //车身目标震动角度
        private EDirType _hitBoarderDir;
        /// <summary>
        /// This is public so other code can read the current drift yaw; it is recomputed every
        /// frame from _rot_progress and owner.driftAngle.
        /// </summary>
        public float fixedAngle;
        private float _continueDriftTime;       //持续漂移时间

        public PlayerStateMoveInRoad(PlayerController owner) : base(owner, EPlayerState.MoveInRoad)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            owner.moveInfo.isInRoad = true;
            _isBackCenter = false;
            _turn_speed = 0;
            _bodyZAngle = 0;
            _bodyZAngleSpeed = 0;
            _targetBodyZAngle = 0;
            _rot_progress = 0;
            if (owner.isMainPlayer)
            {
                GlobalUnit.gameManager.followCamera.SwitchModel(EFollowType.Road);
            }
            _hitBoarderDir = EDirType.None;
        }

        /// <summary>
        /// Steering adds the input delta and the drift drift_x_speed to xOffset. An AI car uses its
        /// target offset instead. The result is clamped to ±halfRoadWidth, and anything clamped
        /// away is kept as the overflow. For example, halfRoadWidth 4, offset 3.5 and delta 1 give
        /// xOff 4.5, so xOffset becomes 4 with an overflow of 0.5.
        /// </summary>
        private void _HandleInput()
        {
            var driftAddOff = 0f;
            var hitEdge = false;
            if (owner.isInDraft)
            {
                driftAddOff = owner.driftDir == EDirType.Left ? -owner.extData.drift_x_speed : owner.extData.drift_x_speed;
            }
            if (owner.isPressed)
            {
                _isBackCenter = false;
                var tarX = owner.input.xDelta;
                var xOff = owner.moveInfo.xOffset + tarX + driftAddOff * _deltaTime;
                if (owner.aiInfo.isAi)
                {
                    xOff = owner.input.targetXOffset;
                }
                hitEdge = false;
                // For AI cars, touching the edge alone counts as flying out. Player cars must
                // overflow by more than flyOutLimit.
                if (xOff < -owner.halfRoadWidth)
                {
                    owner.moveInfo.xOffset = -owner.halfRoadWidth;
                    _overFlowValue = owner.moveInfo.xOffset - xOff;
                    hitEdge = owner.aiInfo.isAi;
                }
                else if (xOff > owner.halfRoadWidth)
                {
                    owner.moveInfo.xOffset = owner.halfRoadWidth;
                    _overFlowValue = xOff - owner.moveInfo.xOffset;
                    hitEdge = owner.aiInfo.isAi;
                }
                else
                {
                    owner.moveInfo.xOffset = xOff;
                    _overFlowValue = 0;
                }
            }
            else
            {
                // Without input, only the drift push moves the car, and the overflow is reset so a
                // released car cannot fly out.
                var endOff = owner.moveInfo.xOffset + driftAddOff * _deltaTime;
                if (endOff < -owner.halfRoadWidth)
                    owner.moveInfo.xOffset = -owner.halfRoadWidth;
                else if (endOff > owner.halfRoadWidth)
                    owner.moveInfo.xOffset = owner.halfRoadWidth;
                else
                    owner.moveInfo.xOffset = endOff;
                _overFlowValue = 0;
            }
            //越界判定
            if(_overFlowValue > owner.flyOutLimit || (hitEdge))
            {
                // The road decides whether flying out is allowed at this distance. Where it is
                // not, the car just stays clamped at the edge.
                if(GlobalUnit.gameManager.roadManager.CanFlyOut(owner.moveInfo.moveDistance))
                {
                    _isFinished = true;
                    _nextState = EPlayerState.Fly;
                }
            }
        }
        protected override void _TriggersEnter(System.Collections.Generic.List<Collider> colliders)
        {
            base._TriggersEnter(colliders);
            for (int i = 0; i < colliders.Count; i++)
            {
                var t = colliders[i];
                var bestPos = t.ClosestPointOnBounds(owner.transform.position);
                _OnHit(t.transform, bestPos);
            }
        }

        /// <summary>
        /// Unlike _TriggersEnter, contacts that are still touching are checked only against cars,
        /// so items react once but a car ahead can keep being hit.
        /// </summary>
        protected override void _CheckTriggers(System.Collections.Generic.List<Collider> colliders)
        {
            base._CheckTriggers(colliders);
            for (int i = 0; i < colliders.Count; i++)
            {
                var t = colliders[i];
                var bestPos = t.ClosestPointOnBounds(owner.transform.position);
                _OnHitCar(t.transform, bestPos);
            }
        }

        
        /// <summary>
        /// _rot_progress rises while drifting and falls otherwise; it is clamped to 0..1 later in
        /// _DoRunning. The same config value also serves as the body roll target, with its sign
        /// flipped for a right drift.
        /// </summary>
        private void _CheckIsInDrift()
        {
            switch (owner.driftDir)
            {
                case EDirType.Left:
                    _rot_progress += _deltaTime * GlobalUnit.gameConfig.forwardCheckSmooth_Enter;
                    _targetBodyZAngle = GlobalUnit.gameConfig.forwardCheckSmooth_Enter;
                    owner.SetDriftEffect(true);
                    break;
                case EDirType.Right:
                    _rot_progress += _deltaTime * GlobalUnit.gameConfig.forwardCheckSmooth_Enter;
                    _targetBodyZAngle = -GlobalUnit.gameConfig.forwardCheckSmooth_Enter;
                    owner.SetDriftEffect(true);
                    break;
                default:
                    _targetBodyZAngle = 0;
                    _rot_progress -= _deltaTime * GlobalUnit.gameConfig.forwardCheckSmooth_Out;
                    owner.SetDriftEffect(false);
                    break;
            }
        }

        protected override void _DoRunning()
        {
            base._DoRunning();
            if (owner.isInDraft)
            {
                owner.n2State.AddByTime(_deltaTime, true);
            }
            else
            {
                owner.n2State.AddByTime(_deltaTime, false);
            }
            _CheckIsInDrift();
            var oldOffset = owner.moveInfo.xOffset;
            _HandleInput();
            // The lateral speed is measured over the whole input step, including clamping, for
            // other code that reads moveInfo.xSpeed.
            owner.moveInfo.xSpeed = (owner.moveInfo.xOffset - oldOffset) / _deltaTime;
            //漂移边界绳子特效
            if(_hitBoarderDir != owner.hitBoarderDir)
            {
                _hitBoarderDir = owner.hitBoarderDir;
                owner.SetFritEffect(owner.hitBoarderDir);
            }
            
            _BackToCenter();
            // deltaTurn is the gap between the offset and its smoothed trail, scaled by 1/6. For
            // example, offset 3 with a trail of 0 gives 0.5, which offset2Angle turns into yaw.
            var deltaTurn = (owner.moveInfo.xOffset - owner.moveInfo.lastXOffset) / 6;//最大值是6
            owner.moveInfo.lastXOffset = Mathf.SmoothDamp(owner.moveInfo.lastXOffset, owner.moveInfo.xOffset, ref _turn_speed, GlobalUnit.gameConfig.turnSmoothTime);
            // Touching the edge cancels the body roll and unwinds the drift angle. If the player
            // is not steering, it also sets a target hitBackDistance inside the edge for
            // _BackToCenter.
            if (_hitBoarderDir != EDirType.None)
            {
                _targetBodyZAngle = 0;
                if (!owner.isPressed)
                {
                    _isBackCenter = true;
                    _targetOffset = _hitBoarderDir == EDirType.Left ? -owner.halfRoadWidth + GlobalUnit.gameConfig.hitBackDistance : owner.halfRoadWidth - GlobalUnit.gameConfig.hitBackDistance ;
                }
                _rot_progress -= _deltaTime * GlobalUnit.gameConfig.hitAngleSpeed;
                owner.SetDriftEffect(false);
            }
            _rot_progress = Mathf.Clamp01(_rot_progress);
            fixedAngle = Mathf.Lerp(0, owner.driftAngle, _rot_progress);
            
            owner.moveInfo.moveDistance += _deltaTime * owner.moveInfo.currentSpeed;
            var pos = GlobalUnit.gameManager.roadManager.EvaluatePos(owner.moveInfo.moveDistance, ref owner.moveInfo.searchIndex);       //pos 左右车抬升位置
            var rot = GlobalUnit.gameManager.roadManager.EvaluateRot(owner.moveInfo.moveDistance, owner.moveInfo.searchIndex);
            var off = rot * Vector3.right * owner.moveInfo.xOffset;//offset 左右偏移
            var resultAngle = deltaTurn * GlobalUnit.gameConfig.offset2Angle + fixedAngle;
            // The sum of turn yaw and drift yaw is capped at ±maxTurnAngle so that drift plus
            // steering cannot spin the car sideways.
            resultAngle = Mathf.Clamp(resultAngle, -GlobalUnit.gameConfig.maxTurnAngle, GlobalUnit.gameConfig.maxTurnAngle);
            var finalPos = pos + off;
            finalPos.y += owner.config.floor_height;
            owner.transform.SetPositionAndRotation(finalPos, rot * Quaternion.Euler(0, resultAngle, 0));

            // The front wheels turn twice as far as the steering part of the body yaw, and take no
            // drift angle.
            var wheelRot = rot * Quaternion.Euler(0, deltaTurn * GlobalUnit.gameConfig.offset2Angle * 2, 0);
            owner.wheelLF.rotation = wheelRot;
            owner.wheelRF.rotation = wheelRot;

            _bodyZAngle = Mathf.SmoothDampAngle(_bodyZAngle, _targetBodyZAngle, ref _bodyZAngleSpeed, 0.1f);
            owner.bodyTrans.localRotation = Quaternion.Euler(0, 0, _bodyZAngle);
            //检测跳跃
            if (GlobalUnit.gameManager.roadManager.IsForceFly(owner.moveInfo.moveDistance))
            {
                _isFinished = true;
                _nextState = EPlayerState.Fly;
            }

            if (owner.moveInfo.moveDistance >= GlobalUnit.gameManager.roadManager.totalLength)
            {
                _isFinished = true;
                _nextState = EPlayerState.End;
            }
            if (owner.isInDraft)
            {
                _continueDriftTime += _deltaTime;
                
            }
            else
            {
                //漂移时间够了驱动了
                if (_continueDriftTime > owner.extData.drift_speed_trigger_time)
                {
                    owner.driftSpeedState.SetSpeedUp(owner.extData.drift_speed_up_value, owner.extData.drift_speed_continue_time);
                }
                _continueDriftTime = 0;
            }

            if(GlobalUnit.gameManager.isTimeOut)
            {
                _isFinished = true;
                _nextState = EPlayerState.TimeOut;
            }
        }

        #region Hit

        private bool _OnHitItem(Transform trans, Vector3 pos)
        {
            var item = trans.GetComponent<BaseItem>();
            if (item == null)
            {
                AlnoLor.LTDebug.LogError("碰撞到Item物品,但未检测到item组件:{0}", trans.name);
                return false;
            }
            item.HandleHit(owner);
            return true;
        }

        /// <summary>
        /// A car behind this one is ignored, so only the car with the greater or equal moveDistance
        /// starts the hit.
        /// </summary>
        private bool _OnHitCar(Transform trans, Vector3 pos)
        {
            if (trans.gameObject.layer != LayerDefine.Car)
                return false;
            var targetPlayer = GlobalUnit.gameManager.GetCarByTrans(trans);
            if (targetPlayer == null)
                return false;
            if (targetPlayer.moveInfo.moveDistance < owner.moveInfo.moveDistance)
                return false;
            return owner.HitCar(targetPlayer, pos);
        }

        private bool _OnHit(Transform trans, Vector3 pos)
        {
            switch (trans.gameObject.layer)
            {
                case LayerDefine.Car:
                    return _OnHitCar(trans, pos);
                case LayerDefine.Item:
                    return _OnHitItem(trans, pos);
                default:
                    return false;
            }
        }

        #endregion

        protected override void _DoExit(BasePlayerState enterState)
        {
            base._DoExit(enterState);
            owner.SetDriftEffect(false);
            owner.SetFritEffect(EDirType.None);
            owner.bodyTrans.localRotation = Quaternion.Euler(0, 0, 0);
            _isBackCenter = false;
            // The wheels are reset in local space, while _DoRunning sets them in world space.
            owner.wheelLF.localRotation = Quaternion.identity;
            owner.wheelRF.localRotation = Quaternion.identity;
        }

        #region 返回中心点

        /// <summary>
        /// This moves xOffset toward _targetOffset at hitBackSmoothSpeed. It snaps and stops when
        /// it would overshoot. Steering or drifting pauses it without clearing it. For example,
        /// target -3, offset -4, speed 2 and a step of 0.1 give -3.8.
        /// </summary>
        private void _BackToCenter()
        {
            if (!_isBackCenter || owner.isPressed || owner.isInDraft)
                return;

            if (owner.moveInfo.xOffset < _targetOffset)
            {
                owner.moveInfo.xOffset += GlobalUnit.gameConfig.hitBackSmoothSpeed * _deltaTime;
                if (owner.moveInfo.xOffset > _targetOffset)
                {
                    owner.moveInfo.xOffset = _targetOffset;
                    _isBackCenter = false;
                }
            }
            else if (owner.moveInfo.xOffset > _targetOffset)
            {
                owner.moveInfo.xOffset -= GlobalUnit.gameConfig.hitBackSmoothSpeed * _deltaTime;
                if (owner.moveInfo.xOffset < _targetOffset)
                {
                    owner.moveInfo.xOffset = _targetOffset;
                    _isBackCenter = false;
                }
            }
        }

        #endregion
    }
}
