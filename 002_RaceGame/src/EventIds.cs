namespace RaceGame
{
    internal class EventIds
    {
        /// <summary>
        /// 更新顶部数据
        /// </summary>
        public const string UPDATE_TOPINFO = "UPDATE_TOPINFO";

        /// <summary>
        /// 收货金币
        /// </summary>
        public const string COLLECT_COINS = "COLLECT_COINS";

        /// <summary>
        /// 收货钻石
        /// </summary>
        public const string COLLECT_DIAMONDS = "COLLECT_DIAMONDS";

        /// <summary>
        /// 单点击收获钻石
        /// </summary>
        public const string COLLECT_SINGLE_DIAMOND = "COLLECT_SINGLE_DIAMOND";
        /// <summary>
        /// 点击商店物品
        /// </summary>
        public const string CLICK_SHOP_ITEM = "CLICK_SHOP_ITEM";
        /// <summary>
        /// 点击跳转每日任务
        /// </summary>
        public const string CLICK_JUMP_DAILY = "CIICK_JUMP_DAILY";
        /// <summary>
        /// 点击每日任务领取
        /// </summary>
        public const string CLICK_GET_DAILY = "CIICK_GET_DAILY";
        /// <summary>
        /// 点击跳转挑战任务
        /// </summary>
        public const string CLICK_JUMP_ARCHIEVE = "CLICK_JUMP_ARCHIEVE";
        /// <summary>
        /// 点击挑战任务领取
        /// </summary>
        public const string CLICK_GET_ARCHIEVE = "CLICK_GET_ARCHIEVE";
        /// <summary>
        /// 主玩家进入
        /// </summary>
        public const string PLAYER_IN = "PLAYER_IN";
        /// <summary>
        /// 进入主场景
        /// </summary>
        public const string ENTER_MAIN = "ENTER_MAIN";
        /// <summary>
        /// 退出主场景
        /// </summary>
        public const string EXIT_MAIN = "EXIT_MAIN";
    }
}
