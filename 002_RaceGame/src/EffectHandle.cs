/*
 * Gives one game object name-based control of its child effects and a way to spawn timed one-shot
 * effects. The constructor scans children for EffectTag components, including inactive ones, and
 * switches every tagged object off. It groups the objects by tag name, so all objects that share a
 * name toggle together. PlayEffect gets a fresh copy from the global EffectManager, optionally
 * parents it to the owner, and destroys it after `during`. Items restart a looping effect by
 * calling disable and then enable.
 */
using System.Collections.Generic;
using UnityEngine;

using AlnoLor;

namespace RaceGame
{
    internal class EffectHandle
    {
        private Dictionary<string, List<GameObject>> _effectMap;
        private Transform _parentTrans;
        public EffectHandle(GameObject parent)
        {
            this._parentTrans = parent.transform;
            this._effectMap = new Dictionary<string, List<GameObject>>();
            // The true argument includes inactive children, so effects authored as hidden are
            // still found.
            var effects = parent.GetComponentsInChildren<EffectTag>(true);
            foreach (var item in effects)
            {
                item.gameObject.SetActive(false);
                List<GameObject> list;
                if (!this._effectMap.TryGetValue(item.effectName, out list))
                {
                    list = new List<GameObject>();
                    this._effectMap.Add(item.effectName, list);
                }
                list.Add(item.gameObject);
            }
        }

        /// <summary>
        /// Returns the list stored in the map, so adding to or removing from the result changes
        /// what later toggles affect.
        /// </summary>
        public List<GameObject> GetEffects(string effectName)
        {
            List<GameObject> gameObjects = null;
            if(this._effectMap.TryGetValue(effectName, out gameObjects))
            {
                return gameObjects;
            }
            return null;
        }

        /// <summary>
        /// Unknown names are ignored. Calling with false and then true is how the items restart an
        /// already visible effect.
        /// </summary>
        public void SetEffect(string effectName, bool enable)
        {
            if(enable)
            {
                EnableEffect(effectName);
            }
            else
            {
                DisableEffect(effectName);
            }
        }

        public void PlayEffect(string effectPath, Vector3 pos, Quaternion rot, bool isFollow, float during)
        {
            GameObject effectObj = GlobalUnit.effectManager.GetEffect(effectPath);
            // Returns quietly when EffectManager has no cached template for the path.
            // EffectManager has already logged the error.
            if(effectObj == null)
            {
                return;
            }
            if(isFollow)
            {
                // The parent is set before positioning, so the world pose below still applies;
                // afterwards the effect moves with the owner.
                effectObj.transform.SetParent(this._parentTrans);
            }
            effectObj.transform.SetPositionAndRotation(pos, rot);
            // The destroy timer runs whether or not the effect follows its owner.
            LTTimeManager.instance.AddTimer(during, ()=> {
                GameObject.Destroy(effectObj);
            });
        }

        public void EnableEffect(string effectName)
        {
            List<GameObject> gameObjects = null;
            if (this._effectMap.TryGetValue(effectName, out gameObjects))
            {
                gameObjects.SetActiveEx(true);
            }
        }

        public void DisableEffect(string effectName)
        {
            List<GameObject> gameObjects = null;
            if (this._effectMap.TryGetValue(effectName, out gameObjects))
            {
                gameObjects.SetActiveEx(false);
            }
        }
    }
}
