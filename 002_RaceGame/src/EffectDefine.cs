namespace RaceGame
{
    /// <summary>
    /// 特效定义
    /// </summary>
    static class EffectDefine
    {
        /// <summary>
        /// 摩擦烟雾
        /// </summary>
        public const string drift_smoke = "drift_smoke";
        /// <summary>
        /// 左轮摩擦地面扬起的的烟雾
        /// </summary>
        public const string friction_left = "friction_left";
        /// <summary>
        /// 右轮摩擦地面扬起的的烟雾
        /// </summary>
        public const string friction_right = "friction_right";
        /// <summary>
        /// 飞行特效
        /// </summary>
        public const string fly_effect = "fly_effect";
        /// <summary>
        /// N2特效
        /// </summary>
        public const string n2_effect = "n2_effect";
        /// <summary>
        /// 着陆的时候特效
        /// </summary>
        public const string land_effect = "land_effect";
        /// <summary>
        /// 吃N20
        /// </summary>
        public const string eat_n2_effect = "eat_n2_effect";
        /// <summary>
        /// 漂移中 后面拖着的烟雾效果
        /// </summary>
        public const string drift_trail = "drift_trail";
        /// <summary>
        /// 出发的时候加速特效
        /// </summary>
        public const string speedup_effect = "speedup_effect";

        public const string liqing_effect = "liqing_effect";
        public const string heiyan_effect = "heiyan_effect";
        public const string dici_effect = "dici_effect";
        public const string sanjiaozhuang_effect = "sanjiaozhuang_effect";
        public const string zhalan_effect = "zhalan_effect";
        /// <summary>
        /// 钻石粉碎不见
        /// </summary>
        public const string zuanshi_effect = "zuanshi_effect";
        public const string tanhuang_effect = "tanhuang_effect";
        public const string lihua_effect = "lihua_effect";
        /// <summary>
        /// 默认特效
        /// </summary>
        public const string idle_effect = "idle_effect";
        public const string xiaopen_effect = "xiaopen_effect";
        public const string luodipen_effect = "luodipen_effect";
        /// <summary>
        /// 等级提升
        /// </summary>
        public const string level_up_effect = "level_up_effect";
        /// <summary>
        /// n2特效
        /// </summary>
        public const string effect_n2 = "effect_n2";
        /// <summary>
        /// 碰撞
        /// </summary>
        public const string hit_effect = "Assets/_data/prefab/effect/PengZhuang.prefab";
    }
}
