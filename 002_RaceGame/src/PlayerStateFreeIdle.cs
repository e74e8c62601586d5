/*
 * Handles a car that has come to rest after the race. On entry by the main player it ends the race
 * once, opens the end panel and turns the camera into its end rotation. Any car it touches while
 * resting knocks it back into FreeMove, with a push computed from the other car's speed and the
 * two weights.
 */
using DG.Tweening;
using UnityEngine;

namespace RaceGame
{
    internal class PlayerStateFreeIdle : BasePlayerState
    {
        public PlayerStateFreeIdle(PlayerController owner) : base(owner, EPlayerState.FreeIdle)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            // The isEnded flag makes this once-only, so re-entering FreeIdle after a later knock
            // does not open the end panel again.
            if (owner.isMainPlayer && !owner.isEnded)
            {
                owner.isEnded = true;
                GlobalUnit.gameManager.OpenEndPanel();
                GlobalUnit.gameManager.followCamera.SwitchModel(EFollowType.EndRotate);
            }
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
        /// The push points horizontally from the other car toward this one. Its speed is the other
        /// car's speed times this car's share of the total weight, times 0.8. For example, a speed
        /// of 30 with weights 1 (own) and 2 (other) gives 30 / 3 * 1 * 0.8 = 8.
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
            var forceSpeed = targetPlayer.moveInfo.currentSpeed / (owner.config.weight + targetPlayer.config.weight) *
                owner.config.weight * 0.8f;
            // freeVelocity carries only the direction; FreeMove normalizes it on entry and applies
            // freeSpeed on its own.
            owner.moveInfo.freeVelocity = forceDir;
            owner.moveInfo.freeSpeed = forceSpeed;
            _isFinished = true;
            _nextState = EPlayerState.FreeMove;
            return trans != null;
        }

        #endregion
    }
}
