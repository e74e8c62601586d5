/*
 * Forwards this object's Unity trigger enter and exit messages to assignable callbacks. An unset
 * callback is skipped.
 */
using System;
using UnityEngine;

namespace RaceGame
{
    internal class TriggerHelper : MonoBehaviour
    {
        public Action<Collider> onTriggerEnter;

        public Action<Collider> onTriggerExit;

        private void OnTriggerEnter(Collider other)
        {
            onTriggerEnter?.Invoke(other);
        }


        private void OnTriggerExit(Collider other)
        {
            onTriggerExit?.Invoke(other);
        }
    }
}
