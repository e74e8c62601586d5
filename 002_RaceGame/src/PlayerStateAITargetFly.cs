/*
 * Flight state for AI players that moves the car along a straight, timed glide to a chosen point
 * on the road. On entry it computes the landing point, backs off two seconds of a constant
 * velocity to find the start point and teleports there; each frame then interpolates between the
 * two points. A late road hit snaps road distance and side offset to the nearest road point and
 * hands over to HitRoad, and the end box hands over to EndHit.
 */
using System.Collections.Generic;
using AlnoLor;
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateAITargetFly : BasePlayerState
    {
        private Vector3 _startPos;
        private Vector3 _endPos;
        private float _flyTime;

        public PlayerStateAITargetFly(PlayerController owner) : base(owner, EPlayerState.AITargetFly)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            owner.moveInfo.isInRoad = false;
            // The main player's search index seeds the road lookup; EvaluatePos takes it by ref,
            // and the resulting index is then passed to EvaluateRot.
            var searchIndex = GlobalUnit.gameManager.mainPlayer.moveInfo.searchIndex;
            var customDis = owner.aiInfo.targetFlyDistance;
            var endPos = GlobalUnit.gameManager.roadManager.EvaluatePos(customDis, ref searchIndex);
            var endRot = GlobalUnit.gameManager.roadManager.EvaluateRot(customDis, searchIndex);
            var endOffset = (endRot * Vector3.right) * owner.aiInfo.targetFlyXOffset;
            endPos.y += owner.config.floor_height;
            _endPos = endPos + endOffset;
            // The velocity is in world axes, not road-relative: with v = (0, -5, 20) and a flight
            // time of 2, the start point is the end point minus (0, -10, 40), that is 10 up and 40
            // back along world Z.
            var v = new Vector3(0, GlobalUnit.gameConfig.flyMaxDownSpeed, GlobalUnit.gameConfig.flyForwardMinSpeed);
            var currentPos = owner.transform.position;
            var toMove = _endPos - currentPos;
            _flyTime = 2;
            _startPos = _endPos - v * _flyTime;
            // Yaw is measured about world up from the pre-teleport position toward the end point.
            var toAngle = Vector3.SignedAngle(Vector3.forward, toMove, Vector3.up);
            var endQ = Quaternion.Euler(GlobalUnit.gameConfig.flyAngleX, toAngle, GlobalUnit.gameConfig.flyAngleZ);
            owner.transform.SetPositionAndRotation(_startPos, endQ);
            owner.effectHanle.EnableEffect("fly_effect");
        }

        protected override void _DoRunning()
        {
            base._DoRunning();
            // Vector3.Lerp clamps its fraction, so after two seconds the car stays at the end
            // point until a trigger ends the state.
            var toPos = Vector3.Lerp(_startPos, _endPos, _passTime / _flyTime);
            owner.transform.position = toPos;
        }

        protected override void _TriggersEnter(List<Collider> colliders)
        {
            base._TriggersEnter(colliders);
            for (int i = 0; i < colliders.Count; i++)
            {
                _OnHitObj(colliders[i].gameObject);
            }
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
        
        private void _OnHitRoad(GameObject hitObj)
        {
            // With a flight time of 2, road contacts before 1.9 s are ignored.
            if (_passTime < _flyTime-0.1f)
            {
                return;
            }

            _isFinished = true;
            _nextState = EPlayerState.HitRoad;
            // The road piece's parent name is parsed as the road id and its own name as a distance
            // on that road; non-numeric names make the parse throw.
            var roadId = int.Parse(hitObj.transform.parent.name);
            var currentRoadDistance = float.Parse(hitObj.name);
            var currentPos = owner.transform.position;
            var totalDistance = GlobalUnit.gameManager.roadManager.CalcTotalDistance(roadId, currentRoadDistance);
            var searchIndex = 0;
            var minDistance = float.MaxValue;
            var findPos = Vector3.zero;
            var findRot = Quaternion.identity;
            var distance = totalDistance;
            // Steps forward from that distance by 0.1 for up to 10 units while the road point
            // keeps getting closer; at the first step that moves away, it steps back one to the
            // closest sample.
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
            var dotValue = Vector3.Dot(findRight, playerDir);
            // The signed side offset is the projection of player-minus-road-point onto the road's
            // right vector, clamped to half the road width.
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
