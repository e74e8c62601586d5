/*
 * Spins its object about local X at 100 times the parent's current speed, in degrees per second.
 * It does nothing without a parent.
 */
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// 控制轮子的滚动
    /// </summary>
    internal class RotateWheel : MonoBehaviour
    {
        public PlayerController parent;

        private void Update()
        {
            if (parent == null) return;
            transform.Rotate(new Vector3(100 * Time.deltaTime * parent.moveInfo.currentSpeed, 0, 0), Space.Self);
        }
    }
}
