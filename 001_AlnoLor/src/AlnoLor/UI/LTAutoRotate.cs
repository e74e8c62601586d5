/*
 * Spins its object about local Z by -rotateSpeed degrees per second each frame.
 */
using UnityEngine;

namespace AlnoLor.UI
{
    class LTAutoRotate : MonoBehaviour
    {
        public float rotateSpeed = -180;
        void Update()
        {
            this.transform.Rotate(Vector3.forward, -rotateSpeed * Time.deltaTime);
        }
    }
}
