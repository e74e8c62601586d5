/*
 * N2 pickup: adds addValue to the car's N2 state, replays its eat effect, and removes the item.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    class ItemN2 : BaseItem
    {
        public float addValue;
        private void Awake()
        {
            this.itemType = EItemType.N2;
        }

        public override void HandleHit(PlayerController hitCar)
        {
            base.HandleHit(hitCar);
            hitCar.n2State.AddByValue(this.addValue);
            hitCar.effectHanle.DisableEffect("eat_n2_effect");
            hitCar.effectHanle.EnableEffect("eat_n2_effect");
            GlobalUnit.gameManager.itemManager.RemoveItem(this);
        }
    }
    
}
