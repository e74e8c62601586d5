/*
 * Tracks a car's N2 gauge and boost. AddByTime and AddByValue fill currentValue. When the gauge
 * passes gameConfig.maxN2Value, the boost turns on, the gauge resets to 0, the timer starts and
 * the effects are shown. UpdateByTime then counts the timer down to SetOff. While the boost is
 * enabled, addSpeed returns the car's n2_add_speed, which MoveInfo adds to its acceleration.
 */
using AlnoLor;
using UnityEngine;

namespace RaceGame
{
    class N2State
    {
        float _remainTime;
        public float currentValue;
        PlayerController _parent;
        public bool isEnable { get; private set; }

        public float progress { get { return (currentValue / GlobalUnit.gameConfig.maxN2Value); } }

        public float activeProgress { get { return (_remainTime / _parent.config.n2_continue_time); } }

        public float addSpeed
        {
            get
            {
                if(isEnable)
                {
                    return _parent.config.n2_add_speed;
                }
                return 0;
            }
        }

        public N2State(PlayerController parent)
        {
            _parent = parent;
            isEnable = false;
            _remainTime = 0;
            currentValue = 0;
        }

        public void AddByValue(float value)
        {
            currentValue += value;
            // The test is strictly greater, so a gauge exactly at maxN2Value does not fire yet. A
            // direct AddByValue during a boost still counts and can restart the timer.
            if (currentValue > GlobalUnit.gameConfig.maxN2Value)
            {
                isEnable = true;
                _remainTime = _parent.extData.n2_continue_time;
                currentValue = 0;

                _parent.effectHanle.SetEffect("n2_effect", true);
                // The camera effect is shown only for the main player.
                if(_parent.isMainPlayer)
                {
                    GlobalUnit.gameManager.followCamera.effectHandle.SetEffect("effect_n2", true);
                }
            }
        }

        public void SetOff()
        {
            _remainTime = 0;
            isEnable = false;
            _parent.effectHanle.SetEffect("n2_effect", false);
            if (_parent.isMainPlayer)
            {
                GlobalUnit.gameManager.followCamera.effectHandle.SetEffect("effect_n2", false);
            }
        }

        public void AddByTime(float dtTime, bool isDrift)
        {
            // The gauge does not charge while boosting, and the rate is per second: 10 per second
            // against a max of 100 fills in just over 10 seconds.
            if (isEnable)
            {
                return;
            }
            AddByValue(dtTime *
                (isDrift ? _parent.config.n2_collect_speed_drift : _parent.extData.n2_collect_speed_normal));
        }

        public void UpdateByTime(float dtTime)
        {
            if (isEnable)
            {
                _remainTime -= dtTime;
                if (_remainTime < 0)
                {
                    SetOff();
                }
            }
        }
    }
}
