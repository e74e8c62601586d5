/*
 * Groups a car's trail renderers. GenInstace clones each one under its grandparent at the same
 * world pose and returns a new group that is active, marked as generating, and holds remainTime.
 */
using System.Collections.Generic;
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    class CarTrail
    {
        public List<TrailRenderer> trails;
        public float remainTime;

        public bool isGening;
        public CarTrail()
        {
            trails = new List<TrailRenderer>();
        }


        public CarTrail GenInstace(float remainTime)
        {
            CarTrail copyTrail = new CarTrail();
            foreach (var item in trails)
            {
                GameObject copy = GameObjectEx.NewInstance(item.gameObject, item.transform.parent.parent);
                copy.transform.SetPositionAndRotation(item.transform.position, item.transform.rotation);
                copy.gameObject.SetActive(true);
                copyTrail.trails.Add(copy.GetComponent<TrailRenderer>());
            }
            copyTrail.remainTime = remainTime;
            copyTrail.isGening = true;
            return copyTrail;
        }

        /// <summary>
        /// Only stops new emission; the trail objects remain until DestroyTrail is called.
        /// </summary>
        public void StopTrail()
        {
            foreach (var item in trails)
            {
                item.emitting = false;
            }
            this.isGening = false;
        }

        /// <summary>
        /// Destroys the renderer objects but leaves them in the list, so this instance should not
        /// be used afterwards.
        /// </summary>
        public void DestroyTrail()
        {
            foreach (var item in trails)
            {
                GameObject.Destroy(item.gameObject);
            }
        }

    }
}
