/*
 * Builds the race road from a RoadConfig and maps a distance along it to a world position and
 * rotation. LoadRoad places the start scene at the origin, then chains each split piece so it
 * starts where the previous one ended. It keeps parallel lists of cloned animation data, configs,
 * cumulative lengths and cumulative curve key counts, and puts the end scene at the last piece's
 * end. EvaluatePos and EvaluateRot find the piece holding a distance, evaluate its curves at the
 * distance inside it, and transform the result by the piece's start pose.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Threading.Tasks;
using AlnoLor;
using System.Linq;

namespace RaceGame
{
    class RoadManager
    {
        GameObject _roadObj;

        List<AnimData> _animDataList;
        List<SplitRoadConfig> _configList;
        /// <summary>
        /// 长度队列
        /// </summary>
        List<float> _lengthList;

        /// <summary>
        /// Entry i is the number of position curve keys in pieces 0 through i, used to turn a
        /// road-wide search index into one local to a piece.
        /// </summary>
        List<int> _searchIndexList;

        int _totalSearchIndex;

        public float totalLength { get; private set; }

        public float groundHeight { get; private set; }

        public Quaternion endRot { get; private set; }

        public Vector3 endPos { get; private set; }

        /// <summary>
        /// 静态特效句柄
        /// </summary>
        public EffectHandle effectHandle { get; private set; }

        public RoadConfig config;
        public async Task LoadRoad(RoadConfig config)
        {
            totalLength = 0;
            this.config = config;
            _animDataList = new List<AnimData>();
            _configList = new List<SplitRoadConfig>();
            _lengthList = new List<float>();
            _searchIndexList = new List<int>();
            _totalSearchIndex = 0;
            _roadObj = new GameObject(config.name);
            _roadObj.transform.SetParent(GlobalUnit.gameManager.rootObj.transform);
            // Loading progress is reported to the UI at 20 and then at 30 as the stages finish.
            LTEventCenter.SendNotify("REFRESH_UI_Load", 20);

            var startScene = await LTResEx.LoadInstance(LTRes.instance, config.start_scene, _roadObj.transform);
            if (startScene == null)
            {
                LTDebug.LogError("关卡:{0}配置的起始场景:{1}不存在", config.id, config.start_scene);
                return;
            }

            startScene.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
            StaticBatchingUtility.Combine(startScene);
            LTEventCenter.SendNotify("REFRESH_UI_Load", 30);

            AnimData lastAnimData = null;
            for (int i = 0; i < config.split_ids.Length; i++)
            {
                int splitRoadId = config.split_ids[i];
                var splitRoadConfig = ConfigManager.instance.GetConfig<SplitRoadConfigConfig>().GetConfigById(splitRoadId);
                if (splitRoadConfig == null)
                {
                    LTDebug.LogError("不存在的拆分赛道ID:{0}", splitRoadId);
                    continue;
                }
                //对赛道动画数据克隆
                AnimData animData = await LTRes.instance.LoadData<AnimData>(splitRoadConfig.anim_path);
                // The loaded asset is cloned with Instantiate, so writing startPos and startRot
                // below changes only this road's copy.
                animData = GameObject.Instantiate(animData);

                var collider = await LTResEx.LoadInstance(LTRes.instance, splitRoadConfig.collider_path, _roadObj.transform);
                collider.name = _animDataList.Count.ToString();
                var model = await LTResEx.LoadInstance(LTRes.instance, splitRoadConfig.model_path, _roadObj.transform);
                if(lastAnimData == null)
                {
                    model.transform.SetPositionAndRotation(Vector3.zero, Quaternion.Euler(0, 0, 0));
                    collider.transform.SetPositionAndRotation(Vector3.zero, Quaternion.Euler(0, 0, 0));
                }
                else
                {
                    // Each later piece starts at the previous piece's end in world space. Only the
                    // yaw and roll of that end rotation are kept, so the pitch of a slope does not
                    // tilt the next piece.
                    Vector3 eular = lastAnimData.endRot.eulerAngles;
                    //x轴清零
                    eular.x = 0;
                    var fixRot = Quaternion.Euler(eular);
                    var startPos = lastAnimData.startPos + lastAnimData.startRot * lastAnimData.endPos;
                    var startRot = lastAnimData.startRot * fixRot;
                    model.transform.SetPositionAndRotation(startPos, startRot);
                    collider.transform.SetPositionAndRotation(startPos, startRot);
                }
                lastAnimData = animData;

                // The start pose is read back from the placed model; curve values are later moved
                // from the piece's local space by this pose.
                animData.startPos = model.transform.position;
                animData.startRot = model.transform.rotation;
                totalLength += animData.totalLength;


                _totalSearchIndex += animData.posCurve.Count;

                _animDataList.Add(animData);
                _lengthList.Add(totalLength);
               
                _searchIndexList.Add(_totalSearchIndex);
                _configList.Add(splitRoadConfig);

                //不显示飞出区的模型
                if (splitRoadConfig.road_type == (int)ERoadType.NoRoad)
                {
                    model.Destory();
                    collider.Destory();
                }
            }

            Vector3 finalPos = lastAnimData.startPos + lastAnimData.startRot * lastAnimData.endPos;
            // Unlike the chaining above, the final rotation keeps the full end rotation, including
            // pitch.
            Quaternion finalRot = lastAnimData.startRot * lastAnimData.endRot;
            // groundHeight is set 2 units below the height of the road's end.
            groundHeight = (finalPos.y - 2);

            endPos = finalPos;
            endRot = finalRot;

            LTEventCenter.SendNotify("PLAYER_IN");
            var endScene = await LTResEx.LoadInstance(LTRes.instance, config.end_scene, _roadObj.transform);
            endScene.transform.SetPositionAndRotation(finalPos, finalRot);
            StaticBatchingUtility.Combine(endScene);
            LTEventCenter.SendNotify("PLAYER_IN");
            //加载跑道旁边特效
            effectHandle = new EffectHandle(_roadObj);
        }

        public bool CanFlyOut(float distance)
        {
            return distance > config.start_safe_distance;
        }

        public bool IsForceFly(float totalDistance)
        {
            int index = 0;
            for (; index < _lengthList.Count; index++)
            {
                if (totalDistance < _lengthList[index])
                {
                    break;
                }
            }
            if (index == _lengthList.Count)
            {
                index--;
            }
            return _configList[index].road_type == (int)ERoadType.NoRoad;
        }

        AnimData _GetAnimByLength(float totalDistance, out float subDistance, ref int searchIndex)
        {
            // Finds the first piece whose cumulative end is greater than the distance. With ends
            // of 100, 250 and 330, a distance of 260 gives piece 2 and a local distance of 10.
            // Past 330 the lookup stays on piece 2, so the local distance can exceed that piece's
            // length.
            int index = 0;
            for (; index < _lengthList.Count; index++)
            {
                if (totalDistance < _lengthList[index])
                {
                    break;
                }
            }
            if (index == _lengthList.Count)
            {
                index--;
            }
            if (index == 0)
            {
                subDistance = totalDistance;
            }
            else
            {
                subDistance = totalDistance - _lengthList[index - 1];
                // The road-wide search index is made local by subtracting the key count of earlier
                // pieces, so counts of 40 and 100 turn index 55 in piece 1 into 15.
                searchIndex = searchIndex - _searchIndexList[index - 1];
            }
            return _animDataList[index];
        }

        public float CalcTotalDistance(int index, float subProgress)
        {
            // Sums the lengths of the earlier pieces and adds the given fraction of the indexed
            // piece, so lengths 100 and 150 with index 1 and 0.4 give 160.
            float distance = 0;
            for (int i = 0; i < index; i++)
            {
                distance += _animDataList[i].totalLength;
            }
            distance += (_animDataList[index].totalLength * subProgress);
            return distance;
        }

        public Vector3 EvaluatePos(float totalDistance, ref int searchIndex)
        {
            float subDistance;
            // The curve's index is counted from its piece's first key; the caller keeps it counted over the road.
            int offset = searchIndex;
            AnimData data = _GetAnimByLength(totalDistance, out subDistance, ref searchIndex);
            // offset ends up as the key count that was subtracted, so adding it back after
            // Evaluate returns the advanced index in road-wide terms.
            offset -= searchIndex;
            // The curve gives a point in the piece's local space, which the start rotation and
            // start position move into the world.
            Vector3 pos = data.startPos + data.startRot * data.posCurve.Evaluate(subDistance, ref searchIndex);
            searchIndex += offset;
            return pos;
        }

        public Vector3 EvaluatePos(float totalDistance, int searchIndex)
        {
            // Passes a copy, so the caller's index is not changed.
            return EvaluatePos(totalDistance, ref searchIndex);
        }

        public Quaternion EvaluateRot(float totalDistance, ref int searchIndex)
        {
            float subDistance;
            int offset = searchIndex;
            AnimData data = _GetAnimByLength(totalDistance, out subDistance, ref searchIndex);
            offset -= searchIndex;
            // The rotation is the piece's start rotation composed with the curve rotation at the
            // local distance; the index bookkeeping matches EvaluatePos.
            Quaternion rot = data.startRot * data.rotCurve.Evaluate(subDistance, ref searchIndex);
            searchIndex += offset;
            return rot;
        }

        public Quaternion EvaluateRot(float totalDistance, int searchIndex)
        {
            return EvaluateRot(totalDistance, ref searchIndex);
        }
    }
}
