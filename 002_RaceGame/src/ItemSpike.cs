/*
 * Spike strip: forces the car to spin with the rotateCount, rotateTime and xSpeed values, and
 * restarts the item's own spike effect. The strip is not removed.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    class ItemSpike : BaseItem
    {
        public int rotateCount;
        public float rotateTime;
        public float xSpeed;
        private EffectHandle effectHandle;

        private void Awake()
        {
            this.itemType = EItemType.Spike;
            this.effectHandle = new EffectHandle(this.gameObject);
        }

        public override void HandleHit(PlayerController hitCar)
        {
            base.HandleHit(hitCar);
            hitCar.AddForceChangeState(EPlayerState.RotateInRoad, rotateCount, rotateTime, xSpeed);
            effectHandle.SetEffect("dici_effect", false);
            effectHandle.SetEffect("dici_effect", true);
        }
    }
    
}
