/*
 * Large roadblock. A hit forces the car into HitStop with the smoothZeroTime and stopTime values,
 * switches off N2 and any speed change, and replays the car's effect. The collider is disabled so
 * the block reacts only once. After the hit, Update moves the block along the HitFlyItem curves
 * relative to its pose at impact, and removes it once the last key time of the y curve has passed.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    class ItemRoadblock_Big : BaseItem
    {
        public float smoothZeroTime;
        public float stopTime;

        private HitFlyItem _anim;
        private BoxCollider _collider;
        private float _passTime;
        private bool _isFlying;

        private Quaternion _startRot;
        private Vector3 _startPos;
        private float _totalLength;

        private void Awake()
        {
            this.itemType = EItemType.Roadblocks_Big;
            this._anim = this.GetComponent<HitFlyItem>();
            this._collider = GetComponent<BoxCollider>();
            this._isFlying = false;
            // Requires a HitFlyItem whose y curve has at least one key; with none, the index is -1
            // and throws. The flight length comes from this curve alone.
            this._totalLength = this._anim.yFlyCurve.keys[this._anim.yFlyCurve.keys.Length - 1].time;
        }

        public override void HandleHit(PlayerController hitCar)
        {
            base.HandleHit(hitCar);
            this._isFlying = true;
            this._startRot = this.transform.rotation;
            this._startPos = this.transform.position;
            // Disabled so the same car, or another one, cannot hit the block again while it flies.
            this._collider.enabled = false;
            hitCar.AddForceChangeState(EPlayerState.HitStop, this.smoothZeroTime, this.stopTime);
            hitCar.n2State.SetOff();
            // Sets a zero speed change for zero time, which replaces any running speed-up or
            // slow-down.
            hitCar.speedUpState.SetSpeedUp(0, 0);

            hitCar.effectHanle.DisableEffect("zhalan_effect");
            hitCar.effectHanle.EnableEffect("zhalan_effect");
        }

        private void Update()
        {
            if(!this._isFlying)
            {
                return;
            }
            this._passTime += Time.deltaTime;
            float z = this._anim.zFlyCurve.Evaluate(this._passTime);
            float y = this._anim.yFlyCurve.Evaluate(this._passTime);
            Vector3 offsetPos = new Vector3(0, y, z);
            // The offset is rotated by the starting rotation, so the flight follows the block's
            // facing. If the block is turned 180 degrees about y, a positive z curve moves it
            // toward world -z.
            Vector3 newPos = this._startPos + this._startRot * offsetPos;
            float angleX = this._anim.xRotateCurve.Evaluate(this._passTime);
            // The pitch is applied in the block's own frame, after its starting rotation.
            this.transform.SetPositionAndRotation(newPos, this._startRot * Quaternion.Euler(angleX, 0, 0));
            if (this._passTime >= this._totalLength)
            {
                this._FlyEnd();
            }
        }

        private void _FlyEnd()
        {
            GlobalUnit.gameManager.itemManager.RemoveItem(this);
        }
    }
    
}
