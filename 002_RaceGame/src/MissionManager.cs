/*
 * Manages daily missions and achievements on top of the saved game data. Init splits mission
 * configs into fixed and random pools, copies all achievement configs, and builds today's list.
 * _CheckGenMission reuses the saved mission ids when they were generated on the current calendar
 * day; otherwise it draws a new set and resets saved progress. GetMissionList calls it again each
 * time, so a list requested after midnight is regenerated. Mission progress is stored in
 * gameData._missionProgress at the same index as the id in _missionIds, with -1 meaning rewarded.
 * Achievement progress is read from game counters, and rewarded achievement ids are kept in
 * _finishedArchieve.
 */
using System;
using System.Collections.Generic;
using AlnoLor;

namespace RaceGame
{
    class MissionManager
    {
        List<MissionConfig> _missionList;
        List<ArchieveConfig> _archieveList;
        DateTime _genMisionDate;

        //固定任务
        List<MissionConfig> _fixMissionList;
        List<MissionConfig> _randomMissionList;

        public void Init()
        {
            _missionList = new List<MissionConfig>();
            _archieveList = new List<ArchieveConfig>();
            _fixMissionList = new List<MissionConfig>();
            _randomMissionList = new List<MissionConfig>();
            foreach (var config in ConfigManager.instance.GetConfig<MissionConfigConfig>().dataList)
            {
                if (config.gen_type == (int)EMissionGenType.Fixed)
                {
                    _fixMissionList.Add(config);
                }
                else
                {
                    _randomMissionList.Add(config);
                }
            }
            foreach (var config in ConfigManager.instance.GetConfig<ArchieveConfigConfig>().dataList)
            {
                _archieveList.Add(config);
            }
            _CheckGenMission();
        }

        void _CheckGenMission()
        {
            // missionGenTime stores DateTime ticks; the extra zero check makes an unset value
            // always count as a new day.
            DateTime lastTime = new DateTime(GlobalUnit.gameData.missionGenTime);
            DateTime now = DateTime.Now;
            _missionList.Clear();
            if (lastTime.Date == now.Date && GlobalUnit.gameData.missionGenTime != 0)
            {
                // Saved ids are turned back into configs in saved order, and their stored progress
                // is left as it is.
                foreach (var id in GlobalUnit.gameData._missionIds)
                {
                    MissionConfig config = ConfigManager.instance.GetConfig<MissionConfigConfig>().GetConfigById(id);
                    _missionList.Add(config);
                }
                LTDebug.Log("读取旧的:{0}", now.ToLocalTime());
                return;
            }
            GlobalUnit.gameData.missionGenTime = now.Ticks;

            // On a new day, one fixed mission is drawn, then up to 5 distinct random missions are
            // drawn without replacement from a copy of the random pool. A pool of 3 therefore
            // yields 4 missions in all.
            MissionConfig fixMission = _fixMissionList[UnityEngine.Random.Range(0, _fixMissionList.Count)];
            _missionList.Add(fixMission);

            var tempList = LTUtils.CloneList(_randomMissionList);
            for (int i = 0; i < 5; i++)
            {
                if (tempList.Count == 0)
                {
                    break;
                }
                var config = tempList[UnityEngine.Random.Range(0, tempList.Count)];
                tempList.Remove(config);
                _missionList.Add(config);
            }
            //写数据
            GlobalUnit.gameData._missionIds.Clear();
            GlobalUnit.gameData._missionProgress.Clear();
            foreach(var config in _missionList)
            {
                GlobalUnit.gameData._missionIds.Add(config.id);
                GlobalUnit.gameData._missionProgress.Add(0);
            }
            LTDebug.Log("生成新的日常任务:{0}", now.ToLocalTime());
            // Recording the login after the reset gives any DailyLogin mission in the new set a
            // progress of 1 before the data is saved.
            RecordMissionCount(EMissionType.DailyLogin);
            GlobalUnit.SaveAllData();
        }



        public List<ArchieveConfig> GetArchieveList()
        {
            // Sorts the shared list in place, by finish state and then by id, and returns that
            // list rather than a copy.
            _archieveList.Sort(_ArchieveSortFunc);
            return _archieveList;
        }

        public bool CheckNewMission()
        {
            foreach (var config in _missionList)
            {
                if (GetMissionState(config) == EFinishState.Finished)
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckNewArchieve()
        {
            foreach (var config in _archieveList)
            {
                if (GetArchieveState(config) == EFinishState.Finished)
                {
                    return true;
                }
            }
            return false;
        }

        int _ArchieveSortFunc(ArchieveConfig config1, ArchieveConfig config2)
        {
            EFinishState state1 = GetArchieveState(config1);
            EFinishState state2 = GetArchieveState(config2);
            if (state1 != state2)
            {
                // Groups follow the EFinishState values, so their declared order decides which
                // group is listed first.
                return state1.CompareTo(state2);
            }
            return config1.id.CompareTo(config2.id);
        }

        public List<MissionConfig> GetMissionList()
        {
            // Regenerates the list first if the day has changed since it was built.
            _CheckGenMission();
            _missionList.Sort(_DailySortFunc);
            return _missionList;
        }

        public int _DailySortFunc(MissionConfig config1, MissionConfig config2)
        {
            EFinishState state1 = GetMissionState(config1);
            EFinishState state2 = GetMissionState(config2);
            if (state1 != state2)
            {
                return state1.CompareTo(state2);
            }
            return config1.id.CompareTo(config2.id);
        }

        void _DoReward(int rewardType, int rewardValue)
        {
            // rewardType is the raw config int cast to EArchieveRewardType; an unknown type only
            // logs an error.
            switch ((EArchieveRewardType)rewardType)
            {
                case EArchieveRewardType.Coin:
                    GlobalUnit.gameData.coinCount += rewardValue;
                    break;
                case EArchieveRewardType.Diamond:
                    GlobalUnit.gameData.diamondCount += rewardValue;
                    break;
                case EArchieveRewardType.CarLevel:
                    GlobalUnit.gameData.SetUnlockCarLevel(rewardValue, 1);
                    break;
                default:
                    LTDebug.LogError("未处理的奖励类型:{0}", rewardType);
                    break;
            }
        }

        public void GetReward(ArchieveConfig config)
        {
            _DoReward(config.reward_type, config.reward_count);
            // Recording the id is what moves the achievement to Rewarded in GetArchieveState,
            // whatever its progress.
            GlobalUnit.gameData._finishedArchieve.Add(config.id);
        }

        public void GetReward(MissionConfig config)
        {
            _DoReward(config.reward_type, config.reward_count);
            //进度设为-1
            int index = GlobalUnit.gameData._missionIds.IndexOf(config.id);
            GlobalUnit.gameData._missionProgress[index] = -1;
            RecordMissionCount(EMissionType.FinishDailyCount);
        }

        /// <summary>
        /// 记录日常任务完成次数
        /// </summary>
        public void RecordMissionCount(EMissionType missionType)
        {
            // Each active mission of the given type gains 1, while missions already at -1 are left
            // unchanged.
            for (int i = 0; i < _missionList.Count; i++)
            {
                var config = _missionList[i];
                int index = GlobalUnit.gameData._missionIds.IndexOf(config.id);

                if (GlobalUnit.gameData._missionProgress[index] == -1)
                {
                    continue;
                }

                if (config.mission_type == (int)missionType)
                {
                    GlobalUnit.gameData._missionProgress[index]++;
                }
            }
        }

        public int GetMissionProgress(MissionConfig config)
        {
            int index = GlobalUnit.gameData._missionIds.IndexOf(config.id);
            return GlobalUnit.gameData._missionProgress[index];
        }

        public EFinishState GetMissionState(MissionConfig config)
        {
            int value = GetMissionProgress(config);
            if (value == -1)
            {
                return EFinishState.Rewarded;
            }
            // Progress below complete_count is Progress and anything at or above it is Finished,
            // so 3 of 3 can be claimed.
            if (value < config.complete_count)
            {
                return EFinishState.Progress;
            }
            return EFinishState.Finished;
        }


        public int GetArchieveProgress(ArchieveConfig config)
        {
            int value = 0;
            // Each achievement type reads one running counter, and an unknown type yields 0.
            switch ((EArchieveType)config.mission_type)
            {
                case EArchieveType.ChapoinCount:
                    value = GlobalUnit.gameData.chapionCount;
                    break;
                case EArchieveType.FinishMatchCount:
                    value = GlobalUnit.gameData.finishMatchCount;
                    break;
                case EArchieveType.HitPlayerCount:
                    value = GlobalUnit.gameData.hitPlayerCount;
                    break;
                case EArchieveType.LevelId:
                    value = GlobalUnit.gameData.currentLevelId;
                    break;
                case EArchieveType.RebornCount:
                    value = GlobalUnit.gameData.rebornCount;
                    break;
                case EArchieveType.UnlockCarCount:
                    value = GlobalUnit.carManager.unlockedCount;
                    break;
                default:
                    break;
            }
            return value;
        }
        public EFinishState GetArchieveState(ArchieveConfig config)
        {
            // A rewarded id takes precedence over any progress value.
            if (GlobalUnit.gameData._finishedArchieve.Contains(config.id))
            {
                return EFinishState.Rewarded;
            }
            if (GetArchieveProgress(config) < config.complete_count)
            {
                return EFinishState.Progress;
            }
            return EFinishState.Finished;
        }

    }
}
