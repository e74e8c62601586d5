/*
 * One player's state held as public fields: currency, counters, settings, lists paired by index
 * for best road times and unlocked car levels, mission and achievement lists, and try counts keyed
 * by int. SafeCheck fills in whatever a fresh or partly loaded object lacks. The read and set
 * methods need SafeCheck to have run first, because they call IndexOf on lists that start null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using AlnoLor;
namespace RaceGame
{
    // LitJson writes the int keys as strings and cannot read them back: it adds each key as a string, its value as JsonData.
    internal class TryCountDict : Dictionary<int, int>, System.Collections.IDictionary
    {
        /// <summary>
        /// The string key goes through int.Parse, so "3" becomes 3 and a non-number throws
        /// FormatException. The JsonData value is cast to int, and a repeated key throws
        /// ArgumentException from Add.
        /// </summary>
        void System.Collections.IDictionary.Add(object key, object value) { Add(int.Parse((string)key), (int)(LitJson.JsonData)value); }
    }

    internal class GameData
    {
        public int coinCount;
        public int diamondCount;
        public int rebornCount;
        public int currentLevelId = 1;
        public int finishMatchCount;
        public int chapionCount;
        public int hitPlayerCount;
        public int useCarIndex;
        public string playerName = "你";
        public bool isMusicOn =false;
        public bool isShakeOn =true;
        public List<int> _saveRoadTypes;
        public List<float> _saveRoadTimes;

        //-- 已经解锁的车辆Id
        public List<int> _unlockCarIds;
        //-- 已经解锁的车辆等级
        public List<int> _unlockCarLevels;

        public long missionGenTime;
        public System.Collections.Generic.List<int> _missionIds;
        public System.Collections.Generic.List<int> _missionProgress;
        public System.Collections.Generic.List<int> _finishedArchieve;
        
        public TryCountDict tryUnlockDict;
        public long _lastUserGuideShowTick;
        public bool shouldShowUserGuide;

        
        public bool hadEnterForceGuide;

        public bool hadShowTrySkin;

        /// <summary>
        /// Each list pair is created together when its first list is null, so both lists start
        /// empty and aligned.
        /// </summary>
        public void SafeCheck()
        {
            if(_saveRoadTypes == null)
            {
                _saveRoadTypes = new List<int>();
                _saveRoadTimes = new List<float>();
            }
            if(_unlockCarIds == null)
            {
                _unlockCarIds = new List<int>();
                _unlockCarLevels = new List<int>();
            }
            if(string.IsNullOrWhiteSpace(playerName))
            {
                playerName = "你";
            }
            if(_missionIds == null)
            {
                _missionIds = new List<int>();
                _missionProgress = new List<int>();
            }
            if(_finishedArchieve == null)
            {
                _finishedArchieve = new List<int>();
            }
            if(tryUnlockDict == null)
            {
                tryUnlockDict = new TryCountDict();
            }
            
           // A zero tick means the guide was never shown. DateTime(0) falls on day 1, so without
           // the == 0 test a first start on 1 January would skip the guide. Otherwise the guide
           // shows when the day of year differs, and only then does the tick move to now.
           System.DateTime lastShowDate = new System.DateTime(_lastUserGuideShowTick);
           System.DateTime now = System.DateTime.Now;
           if(now.DayOfYear !=lastShowDate.DayOfYear || _lastUserGuideShowTick == 0)
           {
                _lastUserGuideShowTick = now.Ticks;
                shouldShowUserGuide = true;
           }else
           {
               shouldShowUserGuide = false;
           }

            // This runs on every check, so a saved true is always reset.
            isMusicOn = false;
        }
        /// <summary>
        /// Returns the level at the id's index in the paired list, or 0 for a car that is not in
        /// _unlockCarIds.
        /// </summary>
        public int ReadUnlockCarLevel(int carId)
        {
            int index = _unlockCarIds.IndexOf(carId);
            if(index <0)
            {
                return 0;
            }
            return _unlockCarLevels[index];
        }

        public void SetUnlockCarLevel(int carId,int carLevel)
        {
            int index = _unlockCarIds.IndexOf(carId);
            if(index<0)
            {
                _unlockCarIds.Add(carId);
                _unlockCarLevels.Add(carLevel);
            }else
            {
                _unlockCarLevels[index] = carLevel;
            }
        }
        /// <summary>
        /// Returns 200 when the road has no saved time. SetFastTime overwrites the stored time
        /// without comparing it to the new one.
        /// </summary>
        public float ReadFastTime(int roadId)
        {
            int index = _saveRoadTypes.IndexOf(roadId);
            if(index<0)
            {
                return 200f;
            }
            return _saveRoadTimes[index];
        }

        public void  SetFastTime(int roadId,float time)
        {
            int index = _saveRoadTypes.IndexOf(roadId);
            if (index < 0)
            {
                _saveRoadTypes.Add(roadId);
                _saveRoadTimes.Add(time);
            }
            else
            {
                _saveRoadTimes[index] = time;
            }
        }
    }
}
