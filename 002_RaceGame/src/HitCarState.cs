/*
 * Tracks a temporary target speed set by collisions with other cars. SetHitCar sets the target
 * from the other car's speed and starts a countdown. UpdateByTime runs the countdown down; when it
 * passes zero it disables the state and resets the target to the car's own speed. While isEnable
 * is set, MoveInfo.CalcCurrentSpeed uses targetSpeed in place of its normal acceleration.
 */
using AlnoLor;
using UnityEngine;

namespace RaceGame
{
    class HitCarState
    {
        PlayerController _parent;

        public float targetSpeed
        {
            get;
            private set;
        }

        public float remainTime
        {
            get;
            private set;
        }

        public bool isEnable = false;

        public float targetXOffset = 0;

        public float forceMoveTime = 0;

        public PlayerController hitCar;

        public HitCarState(PlayerController parent)
        {
            _parent = parent;
        }

        public void UpdateByTime(float dt)
        {
            if (!isEnable)
            {
                return;
            }
            remainTime -= dt;
            // The test is strictly below zero, so a countdown that lands exactly on zero keeps the
            // state for one more update.
            if (remainTime < 0)
            {
                isEnable = false;
                targetSpeed = _parent.moveInfo.currentSpeed;
            }
        }

        public void SetHitCar(PlayerController other, bool isAdd)
        {
            //不在撞击中时，以自身当前速度为准
            if (!isEnable)
            {
                targetSpeed = _parent.moveInfo.currentSpeed;
            }
            // The boosted car takes the larger of its target and the other car's speed times
            // hitCarWinSpeed. For example, own speed 20, other 25 and a factor of 1.1 give a
            // target of 27.5. A hit during an active state compares against the existing target,
            // not the current speed.
            if (isAdd)
            {
                float otherTotal = other.moveInfo.currentSpeed * GlobalUnit.gameConfig.hitCarWinSpeed;
                targetSpeed = Mathf.Max(targetSpeed, otherTotal);
                if (other.currentState == EPlayerState.HitStop)
                {
                    //后车保持惯性直行
                    other.AddForceChangeState(EPlayerState.MoveInRoad);
                }
            }
            else
            {
                float otherTotal = other.moveInfo.currentSpeed;
                targetSpeed = Mathf.Min(targetSpeed, otherTotal);
            }

            isEnable = true;
            remainTime = GlobalUnit.gameConfig.hitCarSpeedSmoothBackTime;
        }
    }
}
