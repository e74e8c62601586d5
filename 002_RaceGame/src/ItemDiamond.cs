/*
 * Diamond pickup. Only the main player gains diamonds, and the event carries the item's world
 * position. Any car replays its eat effect, and the item is removed.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    class ItemDiamond : BaseItem
    {
        public int addValue;
        private void Awake()
        {
            this.itemType = EItemType.Diamond;
        }

        public override void HandleHit(PlayerController hitCar)
        {
            base.HandleHit(hitCar);
            if(hitCar.isMainPlayer)
            {
                GlobalUnit.gameData.diamondCount += this.addValue;
                LTEventCenter.SendNotifyObj("COLLECT_SINGLE_DIAMOND", this.transform.position);
            }
            hitCar.effectHanle.DisableEffect("eat_n2_effect");
            hitCar.effectHanle.EnableEffect("eat_n2_effect");
            GlobalUnit.gameManager.itemManager.RemoveItem(this);
        }
    }
    
}
