namespace RaceGame
{
    static class LayerDefine
    {
        public const int Car = 9;
        /// <summary>
        /// 跑道
        /// </summary>
        public const int Road = 10;
        /// <summary>
        /// 物品
        /// </summary>
        public const int Item = 11;
        /// <summary>
        /// 汽车
        /// </summary>
        public const int RigCar = 12;

        /// <summary>
        /// 撞击地面
        /// </summary>
        public const int RigFloor = 13;

        public const int EndBox = 14;
        /// <summary>
        /// 展示层
        /// </summary>
        public const int Display = 15;

        /// <summary>
        /// 道路mask
        /// </summary>
        public const int RoadMask = 1 << Road;
        /// <summary>
        /// 车层mask
        /// </summary>
        public const int CarMask = 1 << Car;
    }
}
