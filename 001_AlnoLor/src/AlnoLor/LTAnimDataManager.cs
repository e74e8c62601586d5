/*
 * Loads keyframed transform animation assets named in a JSON list and looks them up by animation
 * name, while LTRuntimeAnimData plays one back relative to a start position and rotation.
 * LoadAllAnimData reads the list and hands every asset path to LTMultiLoader. _OnLoaded then fills
 * the name table and calls the caller's callback. Reset and GetAnimData throw for a name that is
 * not in that table, so they depend on loading having finished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlnoLor
{
    public class LTAnimData : ScriptableObject
    {
        public string animName;
        public float length;
        public bool isLoop;
        public Vector3Curve positionCurve;
        public QuaternionCurve rotationCurve;
        public Vector3Curve scaleCurve;
    }

    public class LTRuntimeAnimData
    {
        public LTAnimData animData;
        public Vector3 startPosition;
        public Quaternion startRotation;
        public float startTime;
        public float length
        {
            get
            {
                return animData == null ? 0 : animData.length;
            }
        }

        public void Reset(string animName, Vector3 position, Quaternion rotation)
        {
            this.startPosition = position;
            this.startRotation = rotation;
            this.animData = LTAnimDataManager.instance.GetAnimData(animName);
        }

        /// <summary>
        /// For looping clips, time is pulled back by whole lengths until it is no more than length,
        /// e.g. length 2 and time 5 give 3, then 1; non-looping clips get the time unchanged.
        /// </summary>
        public Vector3 GetPosition(float time)
        {
            if (this.animData.isLoop)
            {
                while (time > this.length)
                {
                    time = time - this.length;
                }
            }
            // The curve's offset is rotated by the start rotation, so it acts in the start's local
            // frame before being added to the start position.
            return this.startPosition + this.startRotation * this.animData.positionCurve.Evaluate(time);
        }

        public Quaternion GetRotation(float time)
        {
            if (this.animData.isLoop)
            {
                while (time > this.length)
                {
                    time = time - this.length;
                }
            }
            // The curve rotation is applied after the start rotation, so it is relative to the
            // start's orientation.
            return this.startRotation * this.animData.rotationCurve.Evaluate(time);
        }
    }

    public class LTAnimDataManager
    {
        private static LTAnimDataManager _instance = null;
        public static LTAnimDataManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LTAnimDataManager();
                }
                return _instance;
            }
        }

        private Dictionary<string, LTAnimData> _dataDict;
        private System.Action _onLoaded;
        private List<string> _loadList;

        private LTAnimDataManager()
        {
        }

        public async void LoadAllAnimData(string configPath, System.Action onLoaded)
        {
            this._onLoaded = onLoaded;
            // A fresh table on each call drops any data from an earlier load.
            this._dataDict = new Dictionary<string, LTAnimData>();
            var textAsset = await LTRes.instance.LoadData<TextAsset>(configPath + "_animList.json");
            // The list is a JSON array of file names, and each name becomes configPath + name +
            // .asset.
            List<string> animFileList = LitJson.JsonMapper.ToObject<List<string>>(textAsset.text);
            _loadList = new List<string>();
            foreach (var f in animFileList)
            {
                _loadList.Add(configPath + f + ".asset");
            } 
            var loader = new AlnoLor.Res.LTMultiLoader();
            loader.AddLoadDatas(_loadList);
            loader.StartLoad(_OnLoaded);
        }

        private void _OnLoaded(AlnoLor.Res.LTMultiLoader loader)
        {
            foreach (var p in this._loadList)
            {
                var data = loader.GetObj(p) as LTAnimData;
                if (data != null)
                {
                    // Keyed by the asset's own animName, not its file name. A later asset with the
                    // same name replaces an earlier one, and results that are not LTAnimData are
                    // skipped.
                    this._dataDict[data.animName] = data;
                }
            }

            if (this._onLoaded != null)
            {
                this._onLoaded();
            }
        }

        public LTAnimData GetAnimData(string animName)
        {
            LTAnimData data = null;
            if (this._dataDict.TryGetValue(animName, out data))
            {
                return data;
            }
            throw new System.Exception("不存在指定动画数据" + animName);
        }
    }
}
