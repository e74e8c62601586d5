/*
 * Builds car upgrade chains from the car config, tracks the highest display stats, and unlocks
 * cars by coins, diamonds or trial count, storing state in GlobalUnit.gameData. Init must run
 * first. It makes each type-1, level-1 config the head of a chain, follows next_id to append
 * higher levels, and unlocks free heads. A car index is a chain's position in config order, and a
 * level selects an entry within that chain.
 */
using System.Collections.Generic;
using AlnoLor;
using UnityEngine;

namespace RaceGame
{
    internal class CarManager
    {
        /// <summary>
        /// Number of chains, one per level-1 type-1 config.
        /// </summary>
        public int totalCarCount { get; private set; }
        public int maxSpeed { get; private set; }
        public int maxWeight { get; private set; }
        public int maxControl { get; private set; }
        public int maxEnergy { get; private set; }

        /// <summary>
        /// Each inner list is one car's chain, with the level-1 config at index 0.
        /// </summary>
        private List<List<CarConfig>> _configList;


        public void Init()
        {
            _configList = new List<List<CarConfig>>();
            var carConfigConfig = ConfigManager.instance.GetConfig<CarConfigConfig>();
            foreach (var carConfig in carConfigConfig.dataList)
            {
                if (carConfig.car_type != 1)
                    continue;
                if (carConfig.level == 1)
                {
                    var curList = new List<CarConfig>();
                    curList.Add(carConfig);
                    _configList.Add(curList);
                }

                // The maxima span every type-1 config, not only level-1 ones, and never drop below
                // 200: if every speed_display is 150, maxSpeed is 200.
                maxSpeed = Mathf.Max(carConfig.speed_display, maxSpeed, 200);
                maxWeight = Mathf.Max(carConfig.weight_display, maxWeight, 200);
                maxControl = Mathf.Max(carConfig.control_display, maxControl, 200);
                maxEnergy = Mathf.Max(carConfig.energy_display, maxEnergy, 200);
            }

            totalCarCount = _configList.Count;

            foreach (var list in _configList)
            {
                var startCarConfig = list[0];
                // unlock_type 0 cars are granted level 1 only when the saved level is 0 or below,
                // so a higher saved level is kept.
                if (startCarConfig.unlock_type == 0 &&
                    GlobalUnit.gameData.ReadUnlockCarLevel(startCarConfig.id) <= 0)
                {
                    GlobalUnit.gameData.SetUnlockCarLevel(startCarConfig.id, 1);
                }

                var nextId = startCarConfig.next_id;
                var carConfig = carConfigConfig.GetConfigById(nextId);
                // Appends configs along next_id until GetConfigById returns null, so list position
                // follows the upgrade order.
                while (carConfig != null)
                {
                    list.Add(carConfig);
                    carConfig = carConfigConfig.GetConfigById(carConfig.next_id);
                }
            }
        }

        /// <summary>
        /// Dispatches on the chain head's unlock_type: 1 pays coins, 2 pays diamonds, and any other
        /// type is logged and returns false.
        /// </summary>
        public bool UnlockCarByIndex(int index)
        {
            var carConfig = GlobalUnit.carManager.GetCarByIndex(index, 1);
            switch (carConfig.unlock_type)
            {
                case 1:
                    return _UnLockCoinCar(carConfig);
                case 2:
                    return _UnLockDiamondCar(carConfig);
                default:
                    LTDebug.LogError("未处理的解锁类型:{0}", carConfig.unlock_type);
                    return false;
            }
        }

        private static bool _UnLockDiamondCar(CarConfig carConfig)
        {
            // Deducts only when the balance covers the cost; otherwise it shows a toast and leaves
            // the balance unchanged.
            var cost = carConfig.unlock_value;
            if (GlobalUnit.gameData.diamondCount >= cost)
            {
                GlobalUnit.gameData.diamondCount -= cost;
                GlobalUnit.gameData.SetUnlockCarLevel(carConfig.id, 1);
                return true;
            }

            LTEventCenter.SendNotify("OPEN_UI_Toast", "钻石不足");
            return false;
        }

        private static bool _UnLockCoinCar(CarConfig carConfig)
        {
            var cost = carConfig.unlock_value;
            if (GlobalUnit.gameData.coinCount >= cost)
            {
                GlobalUnit.gameData.coinCount -= cost;
                GlobalUnit.gameData.SetUnlockCarLevel(carConfig.id, 1);
                return true;
            }

            LTEventCenter.SendNotify("OPEN_UI_Toast", "金币不足");
            return false;
        }

        public int GetCarTryCount(int carId)
        {
            // A car never tried has no entry, so count stays 0.
            GlobalUnit.gameData.tryUnlockDict.TryGetValue(carId, out var count);
            return count;
        }

        /// <summary>
        /// 记录试驾次数
        /// </summary>
        public void RecordTryCount(int carId)
        {
            // Each call adds one trial. When the count reaches try_get_count the car unlocks at
            // level 1 and its entry is removed, so with try_get_count 3 the third call unlocks it.
            // Every call saves all data.
            var count = GetCarTryCount(carId) + 1;
            GlobalUnit.gameData.tryUnlockDict[carId] = count;
            var carConfig = ConfigManager.instance.GetConfig<CarConfigConfig>().GetConfigById(carId);
            if (carConfig.try_get_count <= count)
            {
                GlobalUnit.gameData.SetUnlockCarLevel(carId, 1);
                GlobalUnit.gameData.tryUnlockDict.Remove(carId);
            }

            GlobalUnit.SaveAllData();
        }

        /// <summary>
        /// Returns null for an out-of-range index. Level is 1-based and clamped to the chain, so in
        /// a three-entry chain level 5 gives index 2 and level 0 gives index 0.
        /// </summary>
        public CarConfig GetCarByIndex(int index, int level)
        {
            if (index < 0 || index >= _configList.Count)
                return null;
            var list = _configList[index];
            var levelIndex = level - 1;
            levelIndex = Mathf.Clamp(levelIndex, 0, list.Count - 1);
            var carConfig = list[levelIndex];
            return carConfig;
        }

        /// <summary>
        /// Level-1 config of the chain at the saved useCarIndex.
        /// </summary>
        public CarConfig useCar => GlobalUnit.carManager.GetCarByIndex(GlobalUnit.gameData.useCarIndex, 1);
        public int unlockedCount => GlobalUnit.gameData._unlockCarIds.Count;

        /// <summary>
        /// An index with no chain reports false, meaning not locked.
        /// </summary>
        public bool IsLocked(int index)
        {
            var carConfig = GetCarByIndex(index, 1);
            if (carConfig == null)
                return false;
            return IsCarLocked(carConfig.id);
        }

        /// <summary>
        /// A car counts as locked while its saved level is 0 or below.
        /// </summary>
        public bool IsCarLocked(int configId)
        {
            return GlobalUnit.gameData.ReadUnlockCarLevel(configId) <= 0;
        }
    }
}
