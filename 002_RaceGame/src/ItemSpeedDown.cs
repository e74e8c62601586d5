/*
 * Slow zone. Each hit applies downSpeed for continueTime through the car's speed-up state,
 * switches off N2, restarts the item's own effect and plays its sound. It neither removes itself
 * nor disables a collider, so more than one hit can trigger it.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    class ItemSpeedDown : BaseItem
    {
        public float downSpeed;
        public float continueTime;

        private EffectHandle effectHandle;
        private void Awake()
        {
            this.itemType = EItemType.SpeedDown;
            this.effectHandle = new EffectHandle(this.gameObject);
        }

        public override void HandleHit(PlayerController hitCar)
        {
            base.HandleHit(hitCar);
            hitCar.speedUpState.SetSpeedUp(this.downSpeed, this.continueTime);
            hitCar.n2State.SetOff();
            this.effectHandle.SetEffect("liqing_effect", false);
            this.effectHandle.SetEffect("liqing_effect", true);
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.liqing_audio);
        }
    }
    
}
