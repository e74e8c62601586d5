/*
 * Reuses inactive copies of one sample GameObject: construction prefills a stack with defaultSize
 * copies, Get pops one or instantiates a fresh copy when the stack is empty, and Return
 * deactivates an object and pushes it back. Copies take the pool's name and sit under
 * AlnoLorObjPool.instance.poolParent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlnoLor {

    public class AlnoLorObjPollData {

        public string name;
        public int defaultSize { get; private set;}
        GameObject _sample;
        Stack<GameObject> _poolStack;

        public AlnoLorObjPollData(GameObject sample, int defaultSize = 1) {
            _Init(sample.name, sample, defaultSize);
        }

        public AlnoLorObjPollData(string name,GameObject sample, int defaultSize = 1) {
            _Init(name, sample, defaultSize);
        }

        void _Init(string name, GameObject sample, int defaultSize) {
            this.name = name;
            _sample = sample;
            _poolStack = new Stack<GameObject>();
            this.defaultSize = defaultSize;

            // With a defaultSize of 0 or less the loop is skipped and the stack starts empty, so
            // the first Get instantiates a new copy.
            for (int i = 0; i < defaultSize; i++) {
                var go = GameObject.Instantiate(sample);
                go.name = name;
                go.transform.parent = AlnoLorObjPool.instance.poolParent.transform;
                go.SetActive(false);
                Return(go);
            }
        }

        public GameObject Get() {
            GameObject go = null;
            if (_poolStack.Count > 0) {
                // Popped objects are still inactive from Return, so the caller has to activate
                // them.
                go = _poolStack.Pop();
            } else {
                go = GameObject.Instantiate(_sample);
                go.name = name;
                go.transform.parent = AlnoLorObjPool.instance.poolParent.transform;
            }
            return go;
        }

        public void Return(GameObject obj, bool keepParent = false) {
            obj.SetActive(false);
            // Passing keepParent as true leaves the object under its current parent.
            if (!keepParent) {
                obj.transform.SetParent(AlnoLorObjPool.instance.poolParent.transform);
            }
            _poolStack.Push(obj);
        }

    }

    
}
