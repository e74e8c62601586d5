/*
 * Holds one timed speed boost. SetSpeedUp overwrites any running boost with new values and a full
 * timer. addSpeed reports the bonus only while the boost is enabled. UpdateByTime counts down and
 * disables the boost and its effect once the timer drops below zero.
 */
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// 吃到某个道具,策划再设计时，要求 连拿两个c,后一个c覆盖前一个c
    /// </summary>
    internal class SpeedUpState
    {
        private float _addSpeed;
        private PlayerController _parent;
        public float remainTime;
        private string _effectName;
        public bool isEnable { get; private set; }
        public float maxTime { get; private set; }
        public float addSpeed
        {
            get
            {
                if (isEnable)
                {
                    return _addSpeed;
                }
                return 0;
            }
        }

        public SpeedUpState(PlayerController parent, string effectName)
        {
            _effectName = effectName;
            _parent = parent;
            isEnable = false;
            _addSpeed = 0;
        }

        public void SetSpeedUp(float addSpeed,float maxContinueTime)
        {
            maxTime = maxContinueTime;
            remainTime = maxTime;
            this._addSpeed = addSpeed;
            this.isEnable = true;
            // The effect is shown only for a positive bonus.
            if(addSpeed > 0) 
                _parent.effectHanle.EnableEffect(_effectName);
        }

        public void UpdateByTime(float dt)
        {
            // The timer keeps falling after expiry; addSpeed depends only on the enable flag.
            remainTime -= dt;
            if (remainTime < 0 && isEnable)
            {
                isEnable = false;
                _parent.effectHanle.DisableEffect(_effectName);
            }
        }
    }
}
