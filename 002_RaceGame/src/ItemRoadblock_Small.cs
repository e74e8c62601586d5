/*
 * Small roadblock. A hit adds downSpeed directly to the car's current speed, clamped to the car's
 * config range. A nonzero downAddSpeed also starts a timed speed change for continueTime. N2 is
 * switched off, and the car's effect is replayed. Unlike the large block, it does not force a
 * state change. The collider is disabled after the first hit. The block then flies along its
 * HitFlyItem curves from its pose at impact and is removed after the last key time of the y curve.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    class ItemRoadblock_Small : BaseItem
    {
        public float downSpeed;
        public float downAddSpeed;
        public float continueTime;

        private HitFlyItem _anim;
        private BoxCollider _collider;
        private float _passTime;
        private bool _isFlying;

        private Quaternion _startRot;
        private Vector3 _startPos;
        private float _totalLength;

        private void Awake()
        {
            this.itemType = EItemType.Roadblocks_Small;
            this._anim = this.GetComponent<HitFlyItem>();
            this._collider = GetComponent<BoxCollider>();
            this._isFlying = false;
            // Requires a y curve with at least one key, or this index is -1 and throws.
            this._totalLength = this._anim.yFlyCurve.keys[this._anim.yFlyCurve.keys.Length - 1].time;
        }

        public override void HandleHit(PlayerController hitCar)
        {
            base.HandleHit(hitCar);
            this._isFlying = true;
            hitCar.moveInfo.currentSpeed += this.downSpeed;
            // With speed 30, downSpeed -10, min 5 and max 40, the speed becomes 20. From speed 12
            // it would be 2, which is raised to 5.
            hitCar.moveInfo.currentSpeed = Mathf.Clamp(hitCar.moveInfo.currentSpeed,
                hitCar.config.min_move_speed, hitCar.config.max_move_speed);
            // When downAddSpeed is zero the call is skipped, so any timed speed change already
            // running is left untouched.
            if (downAddSpeed != 0)
            {
                hitCar.speedUpState.SetSpeedUp(this.downAddSpeed, this.continueTime);
            }
            hitCar.n2State.SetOff();
            this._startRot = this.transform.rotation;
            this._startPos = this.transform.position;
            this._collider.enabled = false;

            hitCar.effectHanle.DisableEffect("sanjiaozhuang_effect");
            hitCar.effectHanle.EnableEffect("sanjiaozhuang_effect");
        }

        private void Update()
        {
            if (!this._isFlying)
            {
                return;
            }
            this._passTime += Time.deltaTime;
            float z = this._anim.zFlyCurve.Evaluate(this._passTime);
            float y = this._anim.yFlyCurve.Evaluate(this._passTime);
            Vector3 offsetPos = new Vector3(0, y, z);
            // The offset is rotated by the starting rotation, so the flight direction follows the
            // block's facing.
            Vector3 newPos = this._startPos + this._startRot * offsetPos;
            float angleX = this._anim.xRotateCurve.Evaluate(this._passTime);
            this.transform.SetPositionAndRotation(newPos, this._startRot * Quaternion.Euler(angleX, 0, 0));
            // _passTime and _isFlying are never reset, so the object is not reusable after it has
            // flown.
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
