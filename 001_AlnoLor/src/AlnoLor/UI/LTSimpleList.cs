/*
 * Keeps a flat list of copies of sampleItem, created under the sample's parent, whose length
 * follows itemCount. Setting itemCount to a new value either clones the hidden sample to grow the
 * list or destroys items from the end to shrink it. New items go through the render callback given
 * to SetOnRender, and RefreshItem and RefreshAllItem run it again on existing items. Awake hides
 * the sample and throws if none is assigned. Calling SetOnRender before setting itemCount makes
 * the first items render.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace AlnoLor.UI
{
    public class LTSimpleList : MonoBehaviour
    {
        /// <summary>
        /// 是否自动清除其他child
        /// </summary>
        [Header("是否自动清除其他多余child")]
        public bool clearOtherChild = false;


        public GameObject sampleItem;


        public int itemCount
        {
            get { return _itemCount; }
            set
            {
                // Assigning the current count does nothing; the list rebuilds only when the count
                // changes.
                if (value != _itemCount)
                {
                    _itemCount = value;

                    _ReGenList();
                }
            }
        }

        List<GameObject> _itemList = new List<GameObject>();

        int _itemCount = 0;

        SimpleListRender _rednerFunc;

        void Awake()
        {
            if (sampleItem == null)
            {
                throw new Exception("需要有用于复制的Item");
            }

            sampleItem.gameObject.SetActive(false);

            _itemCount = 0;
        }

        /// <summary>
        /// Ensures the pre-existing children are cleared only once, on the first rebuild.
        /// </summary>
        private bool _hadCleared;

        void _ClearOldChild()
        {
            if (!clearOtherChild)
            {
                return;
            }

            if (_hadCleared)
            {
                return;
            }

            _hadCleared = true;

            var parent = sampleItem.transform.parent;
            // Destroy is deferred to the end of the frame, so the children keep their places and
            // indexing by i visits each one.
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                if (child != sampleItem.transform)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        public void SetOnRender(SimpleListRender renderFunc)
        {
            _rednerFunc = renderFunc;
        }

        /// <summary>
        /// 刷新指定item
        /// </summary>
        public void RefreshItem(int index)
        {
            if (_itemList == null)
            {
                return;
            }

            // An out-of-range index is logged and the call is ignored.
            if (index >= _itemList.Count || index < 0)
            {
                LTDebug.LogError("传入index错误:{0}",index);
                return;
            }

            if (_rednerFunc!=null)
            {
                _rednerFunc(_itemList[index], index);
            }
        }

        /// <summary>
        /// 刷新所有item
        /// </summary>
        public void RefreshAllItem()
        {
            if (_itemList == null)
            {
                return;
            }

            if (_rednerFunc==null)
            {
                return;
            }

            for (int i = 0; i < _itemList.Count; i++)
            {
                _rednerFunc(_itemList[i],i);
            }
        }



        void _ReGenList()
        {
            if (_itemList == null)
            {
                return;
            }

            _ClearOldChild();

            // Example: with 5 items, itemCount 2 gives 3, and the last three items are removed.
            // itemCount 7 gives -2, and two clones are added and rendered with indices 5 and 6.
            var distValue = _itemList.Count - itemCount;
            if (distValue > 0)
            {
                for (int i = 0; i < distValue; i++)
                {
                    var item = _itemList[_itemList.Count - 1];
                    _itemList.Remove(item);
                    _ReturnObj(item);
                }
            }
            else if (distValue < 0)
            {
                for (int i = distValue; i < 0; i++)
                {
                    var item = _GenNewItem();
                    _itemList.Add(item);

                    if (_rednerFunc != null)
                    {
                        _rednerFunc(item, _itemList.Count - 1);
                    }
                }
            }
        }

        void _ReturnObj(GameObject obj)
        {
            Destroy(obj);
        }

        GameObject _GenNewItem()
        {
            // Clones share the sample's parent. SetActive(true) is needed because each copy
            // inherits the inactive state set in Awake.
            var newItem = GameObject.Instantiate(sampleItem,sampleItem.transform.parent);
            newItem.SetActive(true);

            return newItem;
        }

        /// <summary>
        /// Returns null for an out-of-range index instead of throwing.
        /// </summary>
        public GameObject GetItemByIndex(int index)
        {
            if (index < 0 || index >= _itemList.Count)
            {
                return null;
            }
            else
            {
                return _itemList[index];
            }
        }
    }
}
