/*
 * Slides a car along a fixed horizontal direction after a collision, slowing it at the configured
 * end rate until it stops in FreeIdle. Entry reads the direction and speed that the previous state
 * left in freeVelocity and freeSpeed. Another car hit during the slide writes new values and
 * re-enters FreeMove, so each knock restarts the slide.
 */
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateFreeMove : BasePlayerState
    {
        /// <summary>
        /// Despite its name, this holds a unit direction; the speed is kept in
        /// moveInfo.currentSpeed.
        /// </summary>
        private Vector3 _forwardSpeed;

        public PlayerStateFreeMove(PlayerController owner) : base(owner, EPlayerState.FreeMove)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            _forwardSpeed = owner.moveInfo.freeVelocity.normalized;
            // Copying freeSpeed into currentSpeed lets _DoRunning decay a single value, and lets a
            // car hit by this one read its live speed.
            owner.moveInfo.currentSpeed = owner.moveInfo.freeSpeed;
        }

        protected override void _TriggersEnter(System.Collections.Generic.List<Collider> colliders)
        {
            base._TriggersEnter(colliders);
            for (int i = 0; i < colliders.Count; i++)
            {
                var t = colliders[i];
                _OnHitCar(t.transform);
            }
        }

        #region Hit

        /// <summary>
        /// Unlike FreeIdle, both cars' speeds add up here. For example, speeds 30 and 10 with
        /// weights 1 and 1 give 40 / 2 * 1 * 0.8 = 16.
        /// </summary>
        private bool _OnHitCar(Transform trans)
        {
            if (trans.gameObject.layer != LayerDefine.Car)
                return false;
            var targetPlayer = GlobalUnit.gameManager.GetCarByTrans(trans);
            if (targetPlayer == null)
                return false;
            //击中碰撞发生
            var forceDir = Vector3Ex.YZero(owner.transform.position - trans.position).normalized;

            //两车相碰时，对方+自身速度来计算冲击力
            var forceSpeed = (targetPlayer.moveInfo.currentSpeed + owner.moveInfo.currentSpeed) / (owner.config.weight + targetPlayer.config.weight) *
                owner.config.weight * 0.8f;
            owner.moveInfo.freeVelocity = forceDir;
            owner.moveInfo.freeSpeed = forceSpeed;
            _isFinished = true;
            _nextState = EPlayerState.FreeMove;
            return trans != null;
        }

        #endregion

        protected override void _DoRunning()
        {
            base._DoRunning();
            // The speed falls linearly each frame. Once it goes below zero it is set to zero, and
            // the car stops in FreeIdle without a final move that frame.
            owner.moveInfo.currentSpeed -= _deltaTime * GlobalUnit.gameConfig.endDownSpeed;
            if (owner.moveInfo.currentSpeed < 0)
            {
                owner.moveInfo.currentSpeed = 0;
                _isFinished = true;
                _nextState = EPlayerState.FreeIdle;
            }
            else
                owner.transform.position += _forwardSpeed * owner.moveInfo.currentSpeed * _deltaTime;
        }
    }
}
