/*
 * Boost pad: applies addSpeed for continueTime to the car that hit it. It leaves N2 as it is and
 * stays on the track.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    class ItemSpeedUp : BaseItem
    {
        public float addSpeed;
        public float continueTime;
        private void Awake()
        {
            this.itemType = EItemType.SpeedUp;
        }

        public override void HandleHit(PlayerController hitCar)
        {
            base.HandleHit(hitCar);
            hitCar.speedUpState.SetSpeedUp(this.addSpeed, this.continueTime);
        }
    }
    
}
