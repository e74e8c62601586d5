using UnityEngine;

namespace RaceGame
{
    public class AiConfig
    {
        public int id;

        public string name;

        /// <summary>
        /// 是否吃到好资源概率
        /// </summary>
        public int eat_good_rate;
        /// <summary>
        /// 是否避开坏资源概率
        /// </summary>
        public int hide_bad_rate;

        /// <summary>
        /// Ai控制的时候水平速度
        /// </summary>
        public float[] x_speed;

        /// <summary>
        /// 前方检查的资源距离
        /// </summary>
        public float   forward_check_distance;

        /// <summary>
        /// 变化时间
        /// </summary>
        public float[] change_time;

        /// <summary>
        /// 绑定,持续时间
        /// </summary>
        public float hit_continue_time;

        /// <summary>
        /// 绑定概率
        /// </summary>
        public int hit_rate;

        /// <summary>
        /// 绑定时候的速度;
        /// </summary>
        public float[] hit_speed;

        /// <summary>
        /// 起飞概率
        /// </summary>
        public int auto_fly_rate;

        /// <summary>
        /// 起飞检查距离
        /// </summary>
        public float fly_check_distance;

        /// <summary>
        /// 起飞,持续时间
        /// </summary>
        public float fly_check_time;

        /// <summary>
        /// 飞行概率,飞行点在自己前面
        /// </summary>
        public int fly_front_rate;

        /// <summary>
        /// 飞行间隔,飞行点在自己前面
        /// </summary>
        public float[] fly_front_distance;

        /// <summary>
        /// 飞行点x偏移,飞行点在玩家后面
        /// </summary>
        public float[] fly_font_xoffset;

        /// <summary>
        /// 飞行间隔,飞行点在玩家后面
        /// </summary>
        public float[] fly_behind_distance;

        /// <summary>
        /// 飞行极速概率,飞行点后面
        /// </summary>
        public int fly_behind_speed_up_rate;

        /// <summary>
        /// 极速时长
        /// </summary>
        public float speed_up_continue_time;

        /// <summary>
        /// 极速加值
        /// </summary>
        public float speed_up_add_value;
    }
}
