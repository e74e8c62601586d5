/*
 * Holds a car's movement data on the road and computes its forward speed each step. The data
 * covers distance travelled, curve search index, lateral offset, speed, rank, finish data and
 * free-movement velocity. CalcCurrentSpeed leaves the speed unchanged when the car is off the road
 * and follows the collision target from hitCarState while that state is active. Otherwise it
 * accelerates toward the car config's max_calc_speed, adding bonuses for border contact, drift,
 * slope, rank and boost states.
 */
using AlnoLor;
using UnityEngine;

namespace RaceGame
{
    class MoveInfo
    {
        PlayerController _parent;

        /// <summary>
        /// 是否在赛道中，赛道中的物体直线，转弯有特殊动画，如果滑出去了，后面的动作依赖物理
        /// </summary>
        public bool isInRoad;

        /// <summary>
        /// 移动路程
        /// </summary>
        public float moveDistance;

        /// <summary>
        /// 动画查找索引
        /// </summary>
        public int searchIndex;

        /// <summary>
        /// 横向补正偏移
        /// </summary>
        public float xOffset;

        public float lastXOffset;
        /// <summary>
        /// 横向移动速度[0,1]计算出来的数据
        /// </summary>
        public float xSpeed;

        public float currentSpeed;

        /// <summary>
        /// 当前排名位置(-1没有排名)
        /// </summary>
        public int rankCount;
        public int lastRankCount;


        //开始跑起来之后的时间除以总路程=平均速度
        public float useTime;
        public bool isFinished;

        #region 无限制移动
        public Vector3 freeVelocity;
        //出发方向用玩家forward来定义
        public float freeSpeed;
        #endregion

        public MoveInfo(PlayerController parent)
        {
            _parent = parent;
            isInRoad = true;
            moveDistance = 0;
            searchIndex = 0;
            xOffset = 0;
            xSpeed = 0;
            // Rank starts at 1 rather than the -1 no-rank value.
            rankCount = 1;
        }
        /// <summary>
        /// 赛道中，按距离移动,所有的速度都是在前进速度上叠加
        /// </summary>
        public float CalcCurrentSpeed(float dt)
        {
            if (!_parent.moveInfo.isInRoad)
            {
                return currentSpeed;
            }

            CarConfig config = _parent.config;

            if (_parent.hitCarState.isEnable)
            {
                // The low-speed flag is taken before the speed is replaced, so a car that was
                // below min_move_speed takes the collision target without clamping to either
                // bound.
                bool isLowSpeed = currentSpeed < config.min_move_speed;
                currentSpeed = _parent.hitCarState.targetSpeed;
                if (!isLowSpeed)    //低速不需要限制最大速度
                {
                    currentSpeed = Mathf.Clamp(currentSpeed, config.min_move_speed, config.max_move_speed);
                }
            }
            else
            {
                // The default term pulls the speed toward max_calc_speed in proportion to the gap.
                // For example, a max_calc_speed of 30, a speed of 20 and add_speed_default 0.5 add
                // 5 per second, and the term turns negative above 30.
                float addSpeed = (config.max_calc_speed - currentSpeed) * config.add_speed_default;

                //狗道中+漂移中+上坡加速+下坡减速+根据名次加速
                if (_parent.hitBoarderDir != EDirType.None)
                {
                    addSpeed += config.add_speed_in_hitboard;
                }
                else if (_parent.isInDraft)
                {
                    addSpeed += config.add_speed_in_drift;
                }

                switch (_parent.climbDir)
                {
                    case EDirType.Up:
                        addSpeed += config.add_speed_in_climb;
                        break;
                    case EDirType.Down:
                        addSpeed += config.add_speed_in_downhill;
                        break;
                    default:
                        break;
                }
                var rankConfigs = ConfigManager.instance.GetConfig<RankSpeedConfigConfig>();
                // Only ranks present in RankSpeedConfig add a bonus; other ranks add nothing.
                if (rankConfigs.ContainsKey(_parent.moveInfo.rankCount))
                {
                    addSpeed += rankConfigs[_parent.moveInfo.rankCount].add_value;
                }

                //n2+道具
                addSpeed += _parent.n2State.addSpeed;
                addSpeed += _parent.speedUpState.addSpeed;
                addSpeed += _parent.driftSpeedState.addSpeed;

                // addSpeed is an acceleration, so it is scaled by dt: 5 per second with dt 0.02
                // raises the speed by 0.1.
                float result = dt * addSpeed;
                currentSpeed += result;

                // The clamp is one-sided: a gain is capped at max_move_speed and a loss is floored
                // at min_move_speed. A car below the minimum therefore keeps climbing without
                // being raised to the minimum at once.
                if (result > 0)
                {
                    currentSpeed = Mathf.Min(config.max_move_speed, currentSpeed);
                }
                else
                {
                    currentSpeed = Mathf.Max(currentSpeed, config.min_move_speed);
                }
            }
            return currentSpeed;
        }

    }
}
