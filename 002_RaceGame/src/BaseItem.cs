/*
 * Base component for track items: item type, distance along the track, lateral offset and config.
 * Its default hit handling only shakes for the main player.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    internal class BaseItem : MonoBehaviour
    {
        public EItemType itemType;
        public float distance;
        public bool isGood;

        public float xOffset;
        public ItemConfig config;

        public virtual void HandleHit(PlayerController hitCar)
        {
            if(hitCar.isMainPlayer)
            {
                GlobalUnit.audioManager.Shake(true);
            }
        }

        /// <summary>
        /// Inclusive lateral hit test: with xOffset 1 and item_width 2, the span is 0..2, so
        /// offsets 0 and 2 both count.
        /// </summary>
        public bool CheckIsIn(float xOffset)
        {
            float width = this.config.item_width / 2;
            float left = this.xOffset - width;
            float right = this.xOffset + width;
            return left <= xOffset && right >= xOffset;
        }
    }
    
}
