namespace RaceGame
{
    static class Resdefine
    {
        /// <summary>
        /// 摄像机
        /// </summary>
        public const string camera_path = "Assets/_data/prefab/mainCamera.prefab";
        /// <summary>
        /// 展示部件地址
        /// </summary>
        public const string display_path = "Assets/_data/prefab/[skin_display].prefab";

        /// <summary>
        /// 左上轮
        /// </summary>
        public const string wheel_lf = nameof(wheel_lf);
        /// <summary>
        /// 右上轮
        /// </summary>
        public const string wheel_rf = nameof(wheel_rf);

        /// <summary>
        /// 左下轮
        /// </summary>
        public const string wheel_lb = nameof(wheel_lb);

        /// <summary>
        /// 右下轮
        /// </summary>
        public const string wheel_rb = nameof(wheel_rb);

        /// <summary>
        /// 配置文件
        /// </summary>
        public const string config_path = "Assets/_data/config/game_config.asset";

        /// <summary>
        /// 汽车身体的名称
        /// </summary>
        public const string car_body_name = "SC_cheshen";

        /// <summary>
        ///  UI obj 地址
        /// </summary>
        public const string ui_obj_path = "Assets/_data/prefab/ui_obj.prefab";

        /// <summary>
        /// 皇冠路径
        /// </summary>
        public const string king_obj_path = "Assets/_data/prefab/item/SC_huangguan_01.prefab";
    }
}
