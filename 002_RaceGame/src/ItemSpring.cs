/*
 * Spring: forces the car into SpringUp with upSpeed and plays the spring animation. The collider
 * is turned off so that only the first hit launches.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    class ItemSpring : BaseItem
    {
        public float upSpeed;

        private Animator _animator;
        private BoxCollider _boxCollider;

        private void Awake()
        {
            this.itemType = EItemType.Spring;
            this._animator = this.transform.GetComponent<Animator>();
            this._boxCollider = this.transform.GetComponent<BoxCollider>();
        }

        public override void HandleHit(PlayerController hitCar)
        {
            base.HandleHit(hitCar);
            hitCar.AddForceChangeState(EPlayerState.SpringUp, upSpeed);
            this._animator.Play("tanhuang_Spring");
            this._boxCollider.enabled = false;
            // Removal is delayed by a timer rather than done at once, so the object stays present
            // while the animation plays.
            LTTimeManager.instance.AddTimer(1, _Destory);
        }

        private void _Destory()
        {
            GlobalUnit.gameManager.itemManager.RemoveItem(this);
        }
    }
    
}
