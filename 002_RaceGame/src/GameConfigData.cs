/*
 * Tuning values for driving, drift, flight, collisions, camera, rewards and timing, held in one
 * Unity ScriptableObject asset. Unity serializes the public fields, so the initializers here are
 * only the values a newly created asset starts with; values saved in the asset take over after
 * that. The class holds data only: it has no methods and checks no ranges or min/max order.
 */
using UnityEngine;
namespace RaceGame
{
    public class GameConfigData : ScriptableObject
    {
        public float maxTurnAngle = 90f; //进入上坡与平地的最大角度
        public float offset2Angle = 90f;
        public float offset2Speed = 12f;
        public float turnSmoothTime = 0.12f;        //方向插值时间
        public float turnSpeed = 10f;
        public float forwardCheckDistance = 2f;     //正前方检测距离
        public float forwardCheckAngle = 5f;     //正前方检测角度
        public float forwardCheckSmooth_Enter = 5f;     //正前方检测平滑速度
        public float forwardCheckSmooth_Out = 5f;     //正前方检测平滑速度
        public float bodyAngleInDrift = 7.5f;     //漂移时车身侧滑角度
        public float minDriftSpeed = 10f;       //最小加速漂移速度
        public float maxDriftSpeed = 15f;      //最大加速漂移速度
        public float draftXOffset = 1f;       //X轴最大偏移量
        public float driftDownSpeedScale = 0.5f;  //漂移松手下沉缩放
        public float safeWidth = 5f;            //道路宽度
        public float hitAngleSpeed = 50f;       //爆炸时小角度变换速度
        public float hitBackDistance = 2f;      //碰撞回弹的距离
        public float hitBackSmoothSpeed = 5f;   //碰撞回弹的平滑速度
        public float poduCheckDistance = 1f;    //坡度探测距离 
        public float poduUpCheckH = 2f;              //一半坡度探测顶端的距离
        public float poduDownCheckH = 2f; //一半坡度探测底端的距离
        public float flyUpSpeed = 2f;   //起飞上飞速度
        public float flyOutLimit = 0.1f;//起飞到岸上的段距离
        public float flyAngleZ = 10f;   //飞行时候的滚动角度
        /// <summary>
        /// This field has no initializer, so a new asset starts it at 0.
        /// </summary>
        public float flyAngleX;//飞行时机头向下的角度
        public float flySmoothAngleZSpeed = 10f;   //飞行滚动角度平滑速度
        public float flySmoothAngleXSpeed = 10f;   //飞行滚动角度平滑速度
        /// <summary>
        /// Given as a negative value, -20, as timeoutDownAddSpeed is at -10.
        /// </summary>
        public float flyMaxDownSpeed = -20f;      //飞行时下落能达到最大下落速度
        public float flyDragSensitive = 10f;      //飞行拖动灵敏度
        public float flyInitForwardSpeed = 16f;      //飞行初速度
        public float flyYAngle = 10f;      //飞行时候的Y轴角度
        public float flyXSpeed = 2f;   //左右移动的速度
        public float flyXDownSpeed = 2f;   //左右移动的速度
        public float flyColliderEnableTime = 0.2f;   //开始飞行多少时间才可用
        public float flyForwardDownAddSpeed = 1f; //缓降时前移加速度
        public float flyForwardMinSpeed = 1f;    //缓降时候最低速度
        public float cameraYSmoothTime = 0.1f;   //相机起飞时Y轴平滑时间
        public AnimationCurve hitGroundJump;       //撞击地面缩放关联
        public float hitGroundForwardSpeedScale = 0.5f;     //撞击地面速度缩放
        public float hitGroundAngleSmoothTime = 0.1f;       //撞击地面角度插值时间
        /// <summary>
        /// The int literal 1 converts to 1f.
        /// </summary>
        public float driftDelay =1;            //按下后延时多少秒
        public float driftStartSmooth = 0.3f;   //漂移开始的平滑时间
        public float driftEndSmooth = 0.3f;     //漂移结束平滑时间
        public float maxN2Value = 100f;        //最大能值
        /// <summary>
        /// No initializer; its entries come from the asset.
        /// </summary>
        public Vector2[] playerList;
        /// <summary>
        /// Default camera poses: the down pose raises y from 4 to 6 and tilts x from 25 to 30,
        /// keeping z at -6.75.
        /// </summary>
        public Vector3 initCameraPos = new Vector3(0, 4, -6.75f);
        public Vector3 initCameraRot = new Vector3(25, 0, 0);
        public Vector3 downCameraPos = new Vector3(0, 6, -6.75f);
        public Vector3 downCameraRot = new Vector3(30, 0, 0);
        public float cameraSmoothTime = 0.2f;
        public float hitCarXMoveSpeed = 1f;      //撞击赛车时的左右移动速度
        public float hitCarHitDistance = 1f;  //撞击赛车时的撞击距离
        public float hitCarMinHitDistance = 0.1f; //撞击赛车时车最短距离
        public float hitCarMoveTime = 1f; //撞击赛车后回到原先轨迹所需要的时间
        public float hitCarForwardCheckDistance = 0.6f; //撞击赛车时的车前方检测距离
        public float hitCarSpeedSmoothBackTime = 2f; //恢复初速度所用的时间
        /// <summary>
        /// hitCarWinSpeed and hitCarLoseSpeed sit 0.2 above and below 1.
        /// </summary>
        public float hitCarWinSpeed = 1.2f;
        public float hitCarLoseSpeed = 0.8f;
        public float carSpeedToRealSpeed = 10f;
        public float endDownSpeed = 30f;
        public float endCameraRotateSpeed = 10f;
        public float xSpeedInSuperSpeed = 10f;
        /// <summary>
        /// Like hitGroundJump, this curve has no initializer and takes its keys from the asset.
        /// </summary>
        public AnimationCurve hitSpikeRotateCurve;
        public int minAdRewardCoinCount = 20;
        public int rebornCost = 20;
        public float rebornDistance = 20f;
        public float displayRotateSpeed = 10f;
        public int showTrySkinCount = 2;

        public float maxNoInputTime = 5f;
        public int firstTryId = 1;
        public float timeoutDownAddSpeed = -10f;
        public int endNoticeTime = 5;
        public float noticeSwitchTime = 3f;
        /// <summary>
        /// The defaults give a range of 20 to 100; nothing here keeps the minimum at or below the
        /// maximum.
        /// </summary>
        public int adRewardDiamondMin = 20;
        public int adRewardDiamondMax = 100;
        public int adIldeTime = 300;
        public int failedRewardCount = 1;
        /// <summary>
        /// These three fields form a third camera pose: z at -10 with a 50 tilt on x, steeper than
        /// initCameraRot's 25.
        /// </summary>
        public float enterCameraTime = 0.5f;
        public Vector3 enterCameraPos = new Vector3(0, 0, -10);
        public Vector3 enterCameraRot = new Vector3(50, 0, 0);
        //权重
        public float param_01 = 0.01f;
        /// <summary>
        /// Under the weights comment, param_01 to param_08 are all 0.01 except param_04 at 0.005
        /// and param_05 at 0.002.
        /// </summary>
        public float param_02 = 0.01f;
        public float param_03 = 0.01f;
        public float param_04 = 0.005f;
        public float param_05 = 0.002f;
        public float param_06 = 0.01f;
        public float param_07 = 0.01f;
        public float param_08 = 0.01f;
    }
}
