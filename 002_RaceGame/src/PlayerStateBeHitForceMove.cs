/*
 * Pushes a hit player sideways across the road while it keeps driving forward. On entry it takes
 * the current side offset, the target offset and the duration from the hit state, plus the yaw
 * tilt held by a MoveInRoad state it came from. Each frame it interpolates the offset, advances
 * distance by current speed and rebuilds position and rotation from the road curve. Crossing the
 * road edge ends the push into Fly where the road allows flying out, or else into MoveInRoad,
 * which is also the next state once the full duration is reached. Contacts with cars at or ahead
 * of it go to the player's HitCar.
 */
using System.Collections.Generic;
using AlnoLor;
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateBeHitForceMove : BasePlayerState
    {

        private float _enterXOffset;
        private float _targetXOffset;
        private float _targetMoveTime;
        private float _fixedAngle;
        
        public PlayerStateBeHitForceMove(PlayerController owner) : base(owner, EPlayerState.BeHitForceMove)
        {
        }
        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            // Only a MoveInRoad exit state carries a fixed yaw angle to keep; any other entry
            // drives straight along the road.
            if (exitState is PlayerStateMoveInRoad)
            {
                _fixedAngle = (exitState as PlayerStateMoveInRoad).fixedAngle;
            }
            else
            {
                _fixedAngle = 0;
            }
            _enterXOffset = owner.moveInfo.xOffset;
            _targetXOffset = owner.hitCarState.targetXOffset;
            _targetMoveTime = owner.hitCarState.forceMoveTime;
            if (owner.isMainPlayer)
            {
                GlobalUnit.audioManager.Shake(true);
            }
            
        }
        
        protected override void _TriggersEnter(List<Collider> colliders)
        {
            base._TriggersEnter(colliders);
            for (int i = 0; i < colliders.Count; i++)
            {
                var c = colliders[i];
                var centerPos = c.ClosestPointOnBounds(owner.transform.position);
                _OnHit(c.transform, centerPos);
            }
        }
        /// <summary>
        /// Unlike _TriggersEnter, this pass looks only at cars; items reach _OnHitItem only through
        /// _TriggersEnter.
        /// </summary>
        protected override void _CheckTriggers(List<Collider> colliders)
        {
            base._CheckTriggers(colliders);
            for (int i = 0; i < colliders.Count; i++)
            {
                var c = colliders[i];
                var centerPos = c.ClosestPointOnBounds(owner.transform.position);
                _OnHitCar(c.transform, centerPos);
            }
        }
        
        protected override void _DoRunning()
        {
            base._DoRunning();

            var currentSpeed = owner.moveInfo.currentSpeed;
            // Mathf.Lerp clamps t, so toX stays between the entry and target offsets and passes
            // the edge only when one of them lies beyond half the road width.
            var t = (_passTime / _targetMoveTime);
            var toX = Mathf.Lerp(_enterXOffset, _targetXOffset, t);
            if (toX < -owner.halfRoadWidth || toX > owner.halfRoadWidth)
            {
                toX =Mathf.Clamp( toX,-owner.halfRoadWidth , owner.halfRoadWidth);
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
            // Side speed is taken from the old offset before it is overwritten, e.g. moving from
            // 1.0 to 1.2 in 0.02 s gives 10 units per second.
            owner.moveInfo.xSpeed = (toX - owner.moveInfo.xOffset) / _deltaTime;
            owner.moveInfo.lastXOffset = owner.moveInfo.xOffset;
            owner.moveInfo.xOffset = toX;
            owner.moveInfo.moveDistance += _deltaTime * owner.moveInfo.currentSpeed;
            var toPos = GlobalUnit.gameManager.roadManager.EvaluatePos(owner.moveInfo.moveDistance,
                ref owner.moveInfo.searchIndex);
            var toRot = GlobalUnit.gameManager.roadManager.EvaluateRot(owner.moveInfo.moveDistance,
                owner.moveInfo.searchIndex);

            var toRight = toRot * Vector3.right;
            var toOffset = toRight * owner.moveInfo.xOffset;
            toPos.y += owner.config.floor_height;
            var finalPos = toPos + toOffset;
            owner.transform.SetPositionAndRotation(finalPos,  toRot * Quaternion.Euler(0, _fixedAngle, 0));
            if (t >= 1)
            {
                _isFinished = true;
                _nextState = EPlayerState.MoveInRoad;
            }
        }

        private bool _OnHitCar(Transform trans, Vector3 pos)
        {
            if (trans.gameObject.layer != LayerDefine.Car)
            {
                return false;
            }

            var car = GlobalUnit.gameManager.GetCarByTrans(trans);
            if (car == null)
            {
                return false;
            }


            // Cars behind the player are skipped; only a car at or ahead of the player's road
            // distance can be hit.
            if (car.moveInfo.moveDistance < owner.moveInfo.moveDistance)
            {
                return false;
            }
            return owner.HitCar(car, pos);
        }
        private bool _OnHitItem(Transform trans, Vector3 pos)
        {
            var item = trans.GetComponent<BaseItem>();
            if (item == null)
            {
                LTDebug.LogError("碰撞到Item物品,但未检测到item组件:{0}", trans.name);
                return false;
            }
            item.HandleHit(owner);
            return true;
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
	}
	}
