/*
 * Spawns pickups and obstacles along the loaded road and answers lookups for the next one ahead.
 * InitAllItem walks the road from the start safe distance to the end safe distance. It picks item
 * configs by weight and spaces them by each config's pre_gen_distance range. _GenItem loads the
 * model, places it with RoadManager.EvaluatePos and EvaluateRot, and attaches the BaseItem
 * component for its type. _itemList keeps every spawned item, while _distanceItemList keeps only
 * the items registered by InitAllItem, in placement order, for GetCloseItem to scan.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Threading.Tasks;
using AlnoLor;
using System;

namespace RaceGame
{
    class ItemManager
    {
        GameObject _rootObj;
        List<BaseItem> _itemList;
        List<BaseItem> _distanceItemList;
        public ItemManager()
        {
            _itemList = new List<BaseItem>();
            _distanceItemList = new List<BaseItem>();
        }

        async Task<BaseItem> _GenItem(ItemConfig itemConfig, float genDistance, int searchIndex, float randomX)
        {
            BaseItem distanceItem = null;

            // The model is parented under _rootObj, so InitAllItem must create that object before
            // any call.
            var model = await LTResEx.LoadInstance(LTRes.instance, itemConfig.model_path, _rootObj.transform);

            // searchIndex is a local copy: EvaluatePos advances it, and EvaluateRot reuses the
            // advanced value for the same distance.
            var posStart = GlobalUnit.gameManager.roadManager.EvaluatePos(genDistance, ref searchIndex);

            var rot = GlobalUnit.gameManager.roadManager.EvaluateRot(genDistance, searchIndex);
            var posOffset = new Vector3(randomX, itemConfig.gen_height, 0);
            // The offset is in road space, with x as the lateral position and y as the configured
            // height. For example, randomX 2 and gen_height 0.5 rotate (2, 0.5, 0) by the road
            // rotation and add it to the road point.
            var posFinal = posStart + rot * posOffset;
            model.transform.SetPositionAndRotation(posFinal, rot);
            EItemType itemType = (EItemType)itemConfig.item_type;
            // Each case maps the generic param_01 to param_04 slots onto that item type's own
            // fields, so the meaning of a slot depends on the type.
            switch (itemType)
            {
                case EItemType.N2:
                    {
                        var item = model.AddComponent<ItemN2>();
                        item.addValue = itemConfig.param_01;

                        _itemList.Add(item);
                        distanceItem = item;
                    }
                    break;
                case EItemType.Diamond:
                    {
                        var item = model.AddComponent<ItemDiamond>();
                        item.addValue = (int)itemConfig.param_01;

                        _itemList.Add(item);
                        distanceItem = item;
                    }
                    break;
                case EItemType.SpeedUp:
                    {
                        var item = model.AddComponent<ItemSpeedUp>();
                        item.addSpeed = itemConfig.param_01;
                        item.continueTime = itemConfig.param_02;

                        _itemList.Add(item);
                        distanceItem = item;
                    }
                    break;
                case EItemType.SpeedDown:
                    {
                        var item = model.AddComponent<ItemSpeedDown>();
                        item.downSpeed = itemConfig.param_01;
                        item.continueTime = itemConfig.param_02;

                        _itemList.Add(item);
                        distanceItem = item;
                    }
                    break;
                case EItemType.Spike:
                    {
                        var item = model.AddComponent<ItemSpike>();

                        item.rotateCount = (int)itemConfig.param_01;
                        item.rotateTime = itemConfig.param_02;
                        item.xSpeed = itemConfig.param_03;

                        _itemList.Add(item);
                        distanceItem = item;
                    }
                    break;
                case EItemType.Spring:
                    {
                        var item = model.AddComponent<ItemSpring>();
                        item.upSpeed = itemConfig.param_01;
                        _itemList.Add(item);
                        distanceItem = item;
                    }
                    break;
                case EItemType.Roadblocks_Big:
                    {

                        var item = model.AddComponent<ItemRoadblock_Big>();

                        item.smoothZeroTime = itemConfig.param_01;
                        item.stopTime = itemConfig.param_02;

                        _itemList.Add(item);
                        distanceItem = item;
                    }
                    break;
                case EItemType.Roadblocks_Small:
                    {
                        var item1 = model.AddComponent<ItemRoadblock_Small>();

                        item1.downSpeed = itemConfig.param_01;
                        item1.downAddSpeed = itemConfig.param_02;
                        item1.continueTime = itemConfig.param_03;

                        _itemList.Add(item1);
                        distanceItem = item1;


                        // Two clones of the small roadblock are placed param_04 to the left and
                        // right along the road's x axis. They go into _itemList only and are not
                        // returned, so InitAllItem sets distance, xOffset and config on the centre
                        // block alone.
                        var item2 = GameObject.Instantiate(item1.gameObject, item1.transform.parent);
                        var posOffset2 = new Vector3(-itemConfig.param_04, 0, 0);
                        var posFinal2 = posFinal + rot * posOffset2;
                        item2.transform.position = posFinal2;
                        _itemList.Add(item2.GetComponent<ItemRoadblock_Small>());

                        var item3 = GameObject.Instantiate(item1.gameObject, item1.transform.parent);
                        var posOffset3 = new Vector3(itemConfig.param_04, 0, 0);
                        var posFinal3 = posFinal + rot * posOffset3;
                        item3.transform.position = posFinal3;
                        _itemList.Add(item3.GetComponent<ItemRoadblock_Small>());
                    }
                    break;
                // An unknown type logs an error and returns null, while the loaded model stays
                // under _rootObj.
                default:
                    LTDebug.LogError("未处理的道具类型:" + itemConfig.item_type);
                    break;
            }

            return distanceItem;
        }

        public async Task InitAllItem(RoadConfig roadConfig)
        {
            _rootObj = new GameObject("items");
            _rootObj.transform.SetParent(GlobalUnit.gameManager.rootObj.transform);

            // In guided mode, the item id, x offset and distance come from ForceGuideConfig arrays
            // read at the same index. The returned items are not passed to _AddDistanceItem, so
            // GetCloseItem never finds them.
            if (GlobalUnit.gameManager.isForceGuide)
            {
                for (int i = 0; i < ForceGuideConfig.itemIds.Length; i++)
                {
                    var itemConfig = ConfigManager.instance.GetConfig<ItemConfigConfig>().GetConfigById(ForceGuideConfig.itemIds[i]);
                    float xOffset = ForceGuideConfig.itemXOffset[i];
                    float genDistance = ForceGuideConfig.itemDistance[i];
                    await _GenItem(itemConfig, genDistance, 0, xOffset);
                }
            }
            else
            {
                // _rootObj already exists at this point, so an early return still leaves the empty
                // items root in the scene.
                if (roadConfig.item_ids == null || roadConfig.item_ids.Length == 0)
                {
                    LTDebug.Log("当前赛道:{0}未配置生成道具", roadConfig.id);
                    return;
                }
                //首次生成的距离单独处理
                float genDistance = GlobalUnit.gameManager.roadManager.config.start_safe_distance;

                //终点安全区便捷
                float totalLength = GlobalUnit.gameManager.roadManager.totalLength - GlobalUnit.gameManager.roadManager.config.end_safe_distance;

                int searchIndex = 0;
                //第一次生成的距离
                var firstConfig = ConfigManager.instance.GetConfig<ItemConfigConfig>().dataList[0];
                // This spacing from the first config is only a fallback. It is kept when a drawn
                // id has no config, so the loop still advances instead of repeating the same
                // distance.
                float itemGenDistance = UnityEngine.Random.Range(firstConfig.pre_gen_distance[0], firstConfig.pre_gen_distance[1]);
                while (genDistance < totalLength)
                {
                    int itemId = GameUtils.RandomByWeight(roadConfig.item_ids, roadConfig.item_weights);
                    var itemConfig = ConfigManager.instance.GetConfig<ItemConfigConfig>().GetConfigById(itemId);
                    if (itemConfig != null)
                    {
                        itemGenDistance = UnityEngine.Random.Range(itemConfig.pre_gen_distance[0], itemConfig.pre_gen_distance[1]);
                    }

                    // genDistance grows by each step's spacing. For example, a start of 50 with
                    // spacings 12 and 8 places items at 62 and 70, and the first step at or past
                    // totalLength ends the loop before spawning.
                    genDistance += itemGenDistance;
                    if (genDistance >= totalLength)
                    {
                        break;
                    }
                    if (itemConfig == null)
                    {
                        LTDebug.LogError("无效的item ID：{0}", itemId);
                        continue;
                    }

                    //如果强制飞出，则道具跳过该区
                    if (GlobalUnit.gameManager.roadManager.IsForceFly(genDistance))
                    {
                        // Skipped spots still use up their spacing, so distances inside NoRoad
                        // pieces are left empty rather than moved forward.
                        continue;
                    }
                    BaseItem item = null;
                    float randomX = GameUtils.RandomSingle(itemConfig.gen_xpos);

                    item = await _GenItem(itemConfig, genDistance, searchIndex, randomX);

                    if (item != null)
                    {
                        item.xOffset = randomX;
                        item.distance = genDistance;
                        // An is_good value of 1 marks the item as good; any other value marks it
                        // as not good.
                        item.isGood = itemConfig.is_good == 1;
                        item.config = itemConfig;
                        _AddDistanceItem(item);
                    }
                }
            }
        }

        void _AddDistanceItem(BaseItem item)
        {
            _distanceItemList.Add(item);
        }

        public BaseItem GetCloseItem(float distance, float maxDistance)
        {
            // The scan relies on the list being in increasing distance, which InitAllItem produces
            // while spacings are positive. It looks only at the first item strictly ahead and
            // returns null if that item is not within maxDistance, without checking later items.
            // With items at 50 and 80 and a distance of 60, maxDistance 30 returns the item at 80,
            // while maxDistance 15 returns null.
            foreach (var item in _distanceItemList)
            {
                if (item.distance > distance)
                {
                    if (distance + maxDistance > item.distance)
                    {
                        return item;
                    }
                    return null;
                }
            }
            return null;
        }

        public void RemoveItem(BaseItem item)
        {
            // Null is ignored; otherwise the item leaves both lists before its object is
            // destroyed, so later lookups cannot return it.
            if (item == null)
            {
                return;
            }
            _distanceItemList.Remove(item);
            _itemList.Remove(item);
            item.gameObject.Destory();
        }
    }
}
