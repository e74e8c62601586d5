/*
 * Crash state after a flight that never landed. On entry it takes the velocity of the Fly state it
 * came from, stops the main player's camera follow and reports the death. For ten seconds it keeps
 * moving the car by that unchanged velocity turned by the car's yaw, then stops moving it.
 */
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// 飞行后，飞行阶段未落地死亡状态
    /// 保持飞行的速度飞行，10S后停止移动
    /// </summary>
    internal class PlayerStateFlyDead : BasePlayerState
    {
        private Vector3 _flyDownSpeed;
        private float _maxTime = 10f;

        public PlayerStateFlyDead(PlayerController owner) : base(owner, EPlayerState.FlyDead)
        {
        }

        protected override void _DoEnter(BasePlayerState exitState)
        {
            base._DoEnter(exitState);
            if (exitState is PlayerStateFly)
            {
                _flyDownSpeed = (exitState as PlayerStateFly).flyDownSpeed;
            }
            if (owner.isMainPlayer)
            {
                GlobalUnit.gameManager.followCamera.StopFollow();
            }
            
            GlobalUnit.gameManager.PlayerDead(owner);
        }

        protected override void _DoRunning()
        {
            base._DoRunning();
            if (_passTime > _maxTime)
            {
                return;
            }
            var angle = owner.transform.eulerAngles;
            var offset = Quaternion.Euler(0, angle.y, 0) * (_deltaTime * _flyDownSpeed);
            owner.transform.position += offset;
        }
    }
}
