using UnityEngine;

namespace RaceGame
{
    /// <summary>
    ///  1.所有的远端都要支持本地的操作，本地的操作可以马上被远端同步，并且有插值处理
    ///  2.远端可能没有对应的本地操作，如撞击自己时的撞击飞行，远端需要同步其位置和状态
    ///  3.有共存状态，如在水平面行驶的同时按了撞击飞的按钮，此时在向墙壁移动，所有需要共存
    ///  4.要判断是否共存，水平运动，垂直运行，原地运行
    /// </summary>
    internal enum EPlayerState
    {
        None = 0,      // 停止运动,上限为255
    
        // 游戏开始时的状态
        NoAction = 1,           // 未开始游戏时候的运动
        MoveInRoad = 2,         // 水平运动
        RotateInRoad = 3,         // 原地旋转
        
        // 本地操作时的状态
        HitStop = 4,               // 遇到障碍碰撞车停i
        BeHitForceMove = 5,        // 撞击其他角色飞出
        HitRoad = 6,               // 撞击墙壁

        // AI特点的状态
        AITargetFly = 7,          // AI撞击飞出的状态
        
        // 踩到弹簧
        SpringUp = 8,
        
        // 通用飞行状态
        Fly = 9,                 // 飞行中
        FlyDead = 10,            // 飞行结束死亡的状态
        FlyUp = 11,              // 飞向天空
        
        // 结算时的状态
        End = 12,                // 游戏结束的时候的状态
        FreeMove = 13,           // 开车，可以按方向键到处跑
        FreeIdle = 14,           // 开车时中间站立不动
        EndHit = 15,             // 其他的车胎飞后撞了自己
        
        // 超时后的状态
        TimeOut = 16,
    }

    public enum EFollowType
    {
        Road = 0,      // 地面运行
        Fly = 1,       // 空中飞行
        EndFollow = 2,  // 空中飞行
        EndRotate = 3,  // 旋转的结束
    }


    // 物品枚举
    public enum EItemType
    {
        
        N2 = 1,
        SpeedUp = 2,
        SpeedDown = 3,
        Spike = 4,    // 尖刺
        Roadblocks_Small = 5,  //路障小
        Roadblocks_Big = 6,    //路障大
        Diamond = 7,   // 钻石
        Spring = 8, // 弹簧
    }

    // 角色上的AI状态
    public enum EAIState
    {
        None = 0,        // AI类型未知,程序崩溃
        Judge = 1,       // AI决策
        MoveInRoad = 2,    // AI向目标点移动
        FlyJudge = 3,     // 飞行决策
    }
    
    // 技能类型枚举
    public enum ESkillType
    {

        N2_CONTINUE_TIME = 1,    // N2状态持续时间    
        HIT_GROUND_SPEED = 2,    // 撞击地面后增加速度
        FLY_ROTATE = 3,          // 飞行状态下旋转
        SPEED_UP_AFTER_DRIFT = 4,// 漂移后增加速度
        N2_NORMAL_COLLECT = 5,   // 普通物品加R值
        GRAB_GROUND = 6,         // 增加地面抓力
    }

    public enum ECarType
    {
        NORMAL = 1,  // 普通车型
        SPECIAL = 2, // 特殊车型
    }

    public enum ERoadType
    {
        Normal = 1,
        NoRoad = 2,
    }


    public enum EBuffType
    {
        ChangeBaseSpeed = 0,
        AddBaseSpeed = 1,
    }
    
    // 玩家方向
    internal enum EDirType
    {
        None,
        Left,
        Right,
        Up,
        Down,
    }

    // 任务的完成状态
    public enum EFinishState
    {
        Finished = 0,  // 已经完成
        Progress = 1,    // 未完成
        Rewarded = 2,    // 已经领取
    }

    public enum EMissionType
    {
        FinishDailyCount = 1,    // 每日挑战次数
        DailyLogin = 2,          // 每日登录
        WinMatch3rd = 3,         // 3连胜
        HitPlayer = 4,           // 撞击玩家
        WatchAd = 5,             // 观看广告
        EnterFlyCount = 6,       // 碰撞飞行
    }

    public enum EArchieveType
    {
        UnlockCarCount = 1, // 已经解锁的赛车数量
        RebornCount = 2,    // 本局使用复活的次数
        LevelId = 3,        // 达到的关卡
        FinishMatchCount = 4, // 累计挑战次数
        ChapoinCount = 5, // 冠军次数
        HitPlayerCount = 6, // 撞击玩家次数
    }

    // 挑战奖励类型
    public enum EArchieveRewardType
    {
        Coin = 1,
        Diamond = 2,
        CarLevel = 3,
    }

    // 任务生成方式
    public enum EMissionGenType
    {
        Fixed = 1,  // 固定任务
        Random = 2, // 随机任务
    }

    // 音效,值为AudioConfig的id
    public enum EAudioType
    {
        BTN_HANDLE = 1,
        MAIN_MUSIC = 11,
        BGM_MUSIC = 12,
        ADD_SPEED = 13,
        DIAMOND_MAIN = 14,
        NO_SPEND = 15,
        ADD_ITEM = 16,
        OPEN_UI = 17,
        CLOSE_UI = 18,
    }
}
