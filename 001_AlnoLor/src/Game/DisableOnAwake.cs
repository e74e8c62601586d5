/*
 * Deactivates its own GameObject as soon as it wakes.
 */
using UnityEngine;

namespace Game
{
    internal class DisableOnAwake : MonoBehaviour
    {
        void Awake()
        {
            gameObject.SetActive(false);
        }
    }
}
