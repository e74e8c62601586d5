/*
 * Loads a race car into the scene and then drives it each frame through a state machine whose
 * states are found by reflection. LoadCar instantiates the model and reads its box collider, trail
 * effects, wheels, name tag and crown, and its _InitProp step rebuilds the per-car data objects.
 * InitPos then places the car on the road, and InitCar creates the state machine; both must run
 * before LogicUpdate, which reads moveInfo and the state machine. Each LogicUpdate applies any
 * queued forced state, lets the current state pick its successor, and feeds it the trigger lists.
 * It then ticks the speed states, recomputes speed, runs the state, ages drift trails and
 * refreshes the name tag, audio and tutorial checkpoints. HitCar and _HitAway resolve car-to-car
 * contact into a rear-end hit or a sideways push that is queued as a forced state change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Reflection;
using AlnoLor;
using System.Threading.Tasks;

namespace RaceGame
{
    //玩家控制类
    class PlayerController
    {
        /// <summary>
        /// 车的GameObject
        /// </summary>
        GameObject _carObj;
        /// <summary>
        /// 当前车物体
        /// </summary>
        public Transform transform { get { return _carObj.transform; } }
        /// <summary>
        /// 车的身体Transform,会产生各种旋转
        /// </summary>
        public Transform bodyTrans { get; private set; }
        ///车的位置信息数据
        public MoveInfo moveInfo { get; private set; }
        /// <summary>
        /// AI控制信息
        /// </summary>
        public AIInfo aiInfo {get;private set;}
        ///随时开关的状态机，负责逻辑和状态切换
        AlnoLor.StateMachine<BasePlayerState> _fsm;
        /// <summary>
        /// 碰撞器List
        /// </summary>
        List<Collider> _colliderList;
        /// <summary>
        /// 新进入的碰撞器List
        /// </summary>
        List<Collider> _colliderEnterList;
        /// <summary>
        /// 车的配置
        /// </summary>
        public CarConfig config { get; private set; }
        /// <summary>
        /// 玩家附加数据
        /// </summary>
        public PlayerExtData extData {get;private set;}
        /// <summary>
        /// 技能控制器
        /// </summary>
        public SkillHandle skillHandle { get; private set; }
        /// <summary>
        /// 车的类型
        /// </summary>
        public ECarType carType;
        /// <summary>
        /// 车的名字
        /// </summary>
        public string name;
        /// <summary>
        /// 当前车的状态
        /// </summary>
        public EPlayerState currentState
        {
            get
            {
                // Depends on InitCar having created _fsm, so reading this before InitCar has run
                // fails.
                return _fsm.currState.currentState;
            }
        }
        /// <summary>
        /// 车的输入信息
        /// </summary>
        public InputInfo input { get; private set; }
        /// <summary>
        /// 标记是否被按下
        /// </summary>
        bool _isPressed;
        /// <summary>
        /// 从天而降的垂直下降速度
        /// </summary>
        public float flyDownAddSpeed {get;private set;}
        /// <summary>
        /// 计算水平轴角度转向的速度
        /// </summary>
        public float turnSpeed { get; private set; }
        /// <summary>
        /// 在空中飞行的水平轴转向速度
        /// </summary>
        public float flyDragSensitive { get; private set; }
        /// <summary>
        /// 碰撞后，在空中飞行水平位移的限制
        /// </summary>
        public float flyOutLimit { get; private set; }
        /// <summary>
        /// 赛道的一半宽度
        /// </summary>
        public float halfRoadWidth;
        /// <summary>
        /// 赛车宽度
        /// </summary>
        public float carWidth {get;private set;}
        /// <summary>
        /// 赛车长度
        /// </summary>
        public float carLength { get; private set; }
        /// <summary>
        /// 玩家结束了比赛
        /// </summary>
        public bool isEnded;
        /// <summary>
        /// 比赛完成
        /// </summary>
        public bool isFinished;
        /// <summary>
        /// 皇冠GameObject
        /// </summary>
        public GameObject kingObj {get;private set;}
        /// <summary>
        /// 玩家本人
        /// </summary>
        public bool isMainPlayer {get;private set;}
        /// <summary>
        /// 当前玩家是否被按下加速
        /// </summary>
        public bool isPressed
        {
            get
            {
                // Reads as false while disableInputTime is positive, even if the raw flag is set;
                // LogicUpdate counts disableInputTime down by dt each frame.
                return _isPressed && disableInputTime <= 0;
            }
            set
            {
                _isPressed = value;
            }
        }
        /// <summary>
        /// 左前轮
        /// </summary>
        public Transform wheelLF;
        /// <summary>
        /// 右前轮
        /// </summary>
        public Transform wheelRF;
        /// <summary>
        /// 左后轮
        /// </summary>
        public Transform wheelLB;
        /// <summary>
        /// 右后轮
        /// </summary>
        public Transform wheelRB;
        /// <summary>
        /// 当前车轮正在超级狂暴状态中
        /// </summary>
        public bool isSuperSpeed
        {
            get
            {
                //N2和道具加速状态
                if (n2State.isEnable)
                {
                    return true;
                }
                // A speed-up only counts when its addSpeed is positive, so an enabled speed-up
                // with zero or negative addSpeed is not super speed; N2 counts whenever it is
                // enabled.
                if (speedUpState.isEnable && speedUpState.addSpeed > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// UI的Name组件
        /// </summary>
        public UINameCmp uiCmp {get;private set;}
        /// <summary>
        /// 加速状态
        /// </summary>
        public SpeedUpState speedUpState;
        /// <summary>
        /// 被撞状态
        /// </summary>
        public HitCarState hitCarState;
        /// <summary>
        /// 特效控制器
        /// </summary>
        public EffectHandle effectHanle {get;private set;}
        /// <summary>
        /// 漂移方向
        /// </summary>
        public EDirType driftDir { get; private set; }
        /// <summary>
        /// 漂移角度
        /// </summary>
        public float driftAngle { get; private set; }
        /// <summary>
        /// 是否正在漂移氮气中
        /// </summary>
        public bool isInDraft { get { return driftDir != EDirType.None; } }
        /// <summary>
        /// 上下坡的方向
        /// </summary>
        public EDirType climbDir { get; private set; }
        /// <summary>
        /// 漂移拖尾
        /// </summary>
        CarTrail _sampleTrail;
        /// <summary>
        /// Trails that have stopped growing and are fading out; LogicUpdate lowers remainTime while
        /// a trail is not generating and destroys it once remainTime drops below zero.
        /// </summary>
        List<CarTrail> _realTrails;
        /// <summary>
        /// 当前正在使用的拖尾
        /// </summary>
        CarTrail _currentTrail;
        /// <summary>
        /// N2加速状态
        /// </summary>
        public N2State n2State { get; private set; }
        /// <summary>
        /// 禁掉转弯的时间
        /// </summary>
        public float disableInputTime;
        /// <summary>
        /// 小喷加速状态
        /// </summary>
        public SpeedUpState driftSpeedState { get; private set; }
        /// <summary>
        ///撞击路边的方向
        /// </summary>
        public EDirType hitBoarderDir { get; private set; }
        /// <summary>
        /// 缓存的路面音效标记id
        /// </summary>
        private int _cacheRoadAudioId;

        /// <summary>
        /// 强制更改状态
        /// </summary>
        public EPlayerState forceChangeState { get; private set; }
        /// <summary>
        /// 设置强制状态时顺便设置的参数
        /// </summary>
        public object[] forceChangeParam { get; private set; }
        /// <summary>
        /// 所有状态的类型列表
        /// </summary>
        private static List<Type> _registTypes;
        /// <summary>
        /// 读取赛车
        /// </summary>
        /// <param name="carConfig"></param>
        /// <param name="isMainPlayer">是否本人</param>
        public async Task<bool> LoadCar(CarConfig carConfig, bool isMainPlayer)
        {
            this.isMainPlayer = isMainPlayer;
            config = carConfig;




            // Trail containers are created before the model loads so that SetDriftEffect, which is
            // called later in this method, has both of them ready.
            _sampleTrail = new CarTrail();
            _realTrails = new List<CarTrail>();
            // On failure the method returns false with config and the trail containers already
            // replaced, and no other setup runs.
            _carObj = await LTRes.instance.LoadInstance(carConfig.model_path, GlobalUnit.gameManager.rootObj.transform);
            if (_carObj == null)
            {
                LTDebug.LogError("无法加载汽车模型:" + carConfig.model_path);
                return false;
            }

            // Replaces moveInfo, input, the AI data, the skill handle and every speed state with
            // fresh objects, so any values set on the previous ones are lost.
            await _InitProp();
            
            BoxCollider _bc = _carObj.GetComponent<BoxCollider>();
            if (_bc == null)
            {
                LTDebug.LogError("汽车模型:{0}上无碰撞盒", carConfig.model_path);
                return false;
            }
            // Width and length come from the local size of the box collider, so they ignore the
            // transform's scale; HitCar and _HitAway use them for contact spacing and overlap
            // tests.
            carWidth = _bc.size.x;
            carLength = _bc.size.z;
            // Limits the car's centre so its edges stay inside the safe width; for example,
            // safeWidth 10 and carWidth 2 give ±4, the values that _CheckHitBoarderDir compares
            // xOffset against.
            halfRoadWidth = (GlobalUnit.gameConfig.safeWidth - carWidth) / 2f; 
            Rigidbody _r = _carObj.GetComponent<Rigidbody>();
            // Unity's speculative continuous mode is set so that fast cars are less likely to pass
            // through colliders between physics steps.
            _r.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
            effectHanle = new EffectHandle(_carObj);


            //特效相关
            var lrs_driftTrail = effectHanle.GetEffects("drift_trail");
            if (lrs_driftTrail != null)
            {
                foreach (var driftTrail in lrs_driftTrail)
                {
                    TrailRenderer _trail = driftTrail.GetComponentInChildren<TrailRenderer>(true);
                    if (_trail != null)
                    {
                        _sampleTrail.trails.Add(_trail);
                    }
                }
            }

            // Finds the body by its child name; if no such child exists, bodyTrans is null.
            bodyTrans = _carObj.transform.Find("SC_cheshen");

            //读取轮子
            var _wheelObj = await LTRes.instance.LoadData<GameObject>(carConfig.wheel_path);
            if (_wheelObj == null)
            {
                LTDebug.LogError("无法加载轮子模型:" + carConfig.wheel_path);
                return false;
            }

            _colliderList = new List<Collider>();
            _colliderEnterList = new List<Collider>();
            // Trigger callbacks on the car object are routed to the two list handlers below;
            // LogicUpdate then consumes those lists once per frame.
            TriggerHelper _th = _carObj.AddComponent<TriggerHelper>();
            _th.onTriggerEnter = _OnTriggerEnter;
            _th.onTriggerExit = _OnTriggerExit;

            // Each wheel field holds the mount transform found on the model, not the instantiated
            // wheel, and it is null when the mount is missing.
            wheelLF = _LoadWheel("wheel_lf", _wheelObj);
            wheelRF = _LoadWheel("wheel_rf", _wheelObj);
            wheelLB = _LoadWheel("wheel_lb", _wheelObj);
            wheelRB = _LoadWheel("wheel_rb", _wheelObj);
            // Starts with smoke off, no drift trail and both friction effects disabled.
            SetDriftEffect(false);
            SetFritEffect(EDirType.None);

            // The name tag is parented to the car, so it follows the car; UpdateNameObj turns it
            // to face the camera.
            var _uiObj = await LTRes.instance.LoadInstance("Assets/_data/prefab/ui_obj.prefab", this.transform);
            uiCmp = _uiObj.GetComponent<UINameCmp>();


            // The crown's placement relative to the car comes entirely from the config vectors.
            kingObj = await LTRes.instance.LoadInstance("Assets/_data/prefab/item/SC_huangguan_01.prefab", transform);
            kingObj.transform.localPosition = carConfig.kingpoint_pos.ToVector3();
            kingObj.transform.localEulerAngles = carConfig.kingpoint_rot.ToVector3();
            kingObj.transform.localScale= carConfig.kingpoint_scale.ToVector3();
            return true;
        }

        /// <summary>
        /// 切换赛车
        /// </summary>
        public async Task SwitchCarModel(CarConfig carConfig)
        {
            // Position is saved first because LoadCar rebuilds moveInfo through _InitProp, and
            // InitPos then puts the new model back at the same track distance and lateral offset.
            var _distance = moveInfo.moveDistance;
            var _xOffset = moveInfo.xOffset;
            // The return value of LoadCar is not checked here, so InitPos runs even when loading
            // failed.
            GameObjectEx.Destory(_carObj);
            //等一帧
            await Awaiters.NextFrame;
            await LoadCar(carConfig, isMainPlayer);
            InitPos(_distance, _xOffset);
        }
        /// <summary>
        /// 碰撞进入
        /// </summary>
        /// <param name="other"></param>
        void _OnTriggerEnter(Collider other)
        {
            // A collider goes into both lists: the enter list is emptied at the end of each
            // LogicUpdate, while the main list keeps it until its trigger exit.
            _colliderList.Add(other);
            _colliderEnterList.Add(other);
            if (other.gameObject.layer == LayerDefine.Car)
            {
                // The contact effect appears on the other car's bounds at the point nearest this
                // car's position, and only for colliders on the Car layer.
                Vector3 _hitPoint = other.ClosestPointOnBounds(transform.position);
                effectHanle.PlayEffect("Assets/_data/prefab/effect/PengZhuang.prefab", _hitPoint,transform.rotation,true,2f);
            }
        }
        /// <summary>
        /// 碰撞退出
        /// </summary>
        /// <param name="other"></param>
        void _OnTriggerExit(Collider other)
        {
            // Remove deletes only the first matching entry, so a collider added twice by repeated
            // enters stays in the list once.
            if (_colliderList.Contains(other))
            {
                _colliderList.Remove(other);
            }
        }
        /// <summary>
        /// 初始化其他属性
        /// </summary>
        async Task _InitProp()
        {
            //读技能
            skillHandle = new SkillHandle(this);

            //读位置
            moveInfo = new MoveInfo(this);
            // Must follow moveInfo and precede extData.Init; the later assignments read config, so
            // config must already be set by LoadCar.
            input = new InputInfo();

            aiInfo = new AIInfo(this);

            extData = new PlayerExtData(this);
            await extData.Init();
            
            flyDownAddSpeed = config.fly_down_addspeed;
            // Steering grows linearly with the car's control stat, scaled by two global factors.
            turnSpeed = GlobalUnit.gameConfig.turnSpeed * GlobalUnit.gameConfig.param_06 * config.control;
            flyDragSensitive = config.fly_turnspeed;
            // Higher control shrinks the lateral limit when the car is knocked into the air; for
            // example, control 150 gives a factor of 50, and control 100 gives 100, twice as much.
            flyOutLimit = GlobalUnit.gameConfig.flyOutLimit * (200 - config.control) * GlobalUnit.gameConfig.param_08;
            n2State = new N2State(this);
            // Two SpeedUpState instances share one class: this one plays the item speed-up effect,
            // and driftSpeedState plays the drift burst effect.
            speedUpState = new SpeedUpState(this, "speedup_effect");
            hitCarState = new HitCarState(this);
            driftSpeedState = new SpeedUpState(this, "xiaopen_effect");
            hitBoarderDir = EDirType.None;
            driftDir = EDirType.None;
            climbDir = EDirType.None;
            // None means no forced change is pending, and -1 means no road loop sound is playing,
            // which is the value _CheckPlayAudio compares against.
            forceChangeState = EPlayerState.None;
            _cacheRoadAudioId = -1;
        }

        /// <summary>
        /// 读取轮子
        /// </summary>
        /// <param name="parentPath"></param>
        /// <param name="wheelObj"></param>
        /// <returns></returns>
        Transform _LoadWheel(string parentPath, GameObject wheelObj)
        {
            // Mounts are looked up by child path on the car model; when one is missing, the error
            // is logged and null is returned.
            Transform _parent = _carObj.transform.Find(parentPath);
            if (_parent == null)
            {
                LTDebug.LogError("该模型{0}下无指定路径{1}", _carObj.name, parentPath);
                return _parent;
            }

            // The wheel instance is placed at the mount's origin with no rotation, and a
            // RotateWheel component is given this controller so it can read the car's state.
            GameObject _newObj = wheelObj.NewInstance(_parent);
            _newObj.transform.localPosition = Vector3.zero;
            _newObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
            _newObj.AddComponent<RotateWheel>().parent = this;
            return _parent;
        }
        /// <summary>
        /// 初始化状态机
        /// </summary>
        void _InitFsm()
        {
            // A new state machine is built on every call, so calling InitCar again discards the
            // previous states.
            _fsm = new AlnoLor.StateMachine<BasePlayerState>();

            // The type scan is stored in a static list, so it runs once per process and every
            // controller reuses it.
            if (_registTypes == null)
            {
                _registTypes = new List<Type>();
                Type _parentType = typeof(BasePlayerState);
                foreach (Assembly _asmb in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type _type in _asmb.GetTypes())
                    {
                        // Only direct subclasses of BasePlayerState are registered; a class
                        // deriving from another state class is skipped.
                        if (_type.BaseType == _parentType)
                        {
                            _registTypes.Add(_type);
                        }
                    }
                }
            }
            
            foreach (var item in _registTypes)
            {
                //基础类型.程序集.创建实例(类型全名
                BasePlayerState _st = item.Assembly.CreateInstance(item.FullName,false, BindingFlags.Default, null, new object[] { this }, null, null) as BasePlayerState;
                _fsm.Add(_st);
            }
        }
        /// <summary>
        /// 设置车初始位置
        /// </summary>
        /// <param name="moveDistance"></param>
        /// <param name="xOffset"></param>
        public void InitPos(float moveDistance, float xOffset)
        {

            // Setting lastXOffset equal to xOffset means the first frame sees no lateral movement.
            moveInfo.moveDistance = moveDistance;
            moveInfo.xOffset = xOffset;
            moveInfo.lastXOffset = xOffset;
            // EvaluatePos updates searchIndex by reference, and EvaluateRot then reuses that
            // updated index for the same distance.
            Vector3 _lastPos = GlobalUnit.gameManager.roadManager.EvaluatePos(moveDistance, ref moveInfo.searchIndex);
            _lastPos.y += config.floor_height;

            Quaternion _lastRot = GlobalUnit.gameManager.roadManager.EvaluateRot(moveDistance, moveInfo.searchIndex);
            // Positive xOffset moves the car to its right of the track centre; for example,
            // xOffset 2 on a road facing +Z puts the car 2 units along +X.
            Vector3 _offsetTran = _lastRot * Vector3.right * xOffset;
            transform.SetPositionAndRotation(_lastPos + _offsetTran, _lastRot);
        }
        /// <summary>
        /// 初始化状态与状态机
        /// </summary>
        public void InitCar()
        {
            // Clears the finished flag, the press flag and the speed, then enters MoveInRoad
            // directly instead of waiting for a forced change.
            isEnded = false;
            isPressed = false;
            moveInfo.currentSpeed=0;
            _InitFsm();
            _fsm.ChangeState((int)EPlayerState.MoveInRoad);
        }
        /// <summary>
        /// 重生
        /// </summary>
        public void Reborn()
        {
            // The car is recentred at the distance chosen by the game manager; the MoveInRoad
            // change is only queued, and the next LogicUpdate applies it.
            moveInfo.moveDistance = GlobalUnit.gameManager.GetRebornDistance(this);
            moveInfo.xOffset = 0;
            AddForceChangeState(EPlayerState.MoveInRoad);
        }
        /// <summary>
        /// 手指左右滑动，触发汽车输入
        /// </summary>
        /// <param name="xDelta"></param>
        public void HandleDrag(float xDelta)
        {
            //强制引导的情况下
            if (GlobalUnit.gameManager.isForceGuide)
            {
                // Scales the scripted drag to frame time; at dt 0.033 the factor is 1, and at dt
                // 0.0167 it is about 2.
                float _moveF = 0.033f / Time.deltaTime;

                // Guide step 5 passes the raw drag through as in normal play.
                if (ForceGuideConfig.cacheGuideIndex == 5)
                {
                    input.xDelta = xDelta;

                }
                else
                {
                    // The other steps react only while the guide has paused the game, and only to
                    // a drag in the step's required direction; until the step's target is reached,
                    // they inject a fixed xDelta and ask for a single frame to advance.
                    if (!GlobalUnit.gameManager.isGuidePause)
                    {
                        return;
                    }
                    if (ForceGuideConfig.cacheGuideIndex == 0)
                    {
                        if (xDelta <= 0)
                        {
                            return;
                        }
                        // Step 0 completes once the car passes forceXOffset_01 to the right, and
                        // the offset is clamped to exactly that value.
                        if (moveInfo.xOffset > ForceGuideConfig.forceXOffset_01)
                        {
                            moveInfo.xOffset = ForceGuideConfig.forceXOffset_01;
                            _NextGuide();
                        }
                        else
                        {
                            input.xDelta = 0.05f * _moveF;
                            GlobalUnit.gameManager.moveOneFrame = true;
                        }
                    }
                    else if (ForceGuideConfig.cacheGuideIndex == 1)
                    {
                        if(xDelta >= 0)
                        {
                            return;
                        }
                        // Steps 1 and 2 complete when the car enters BeHitForceMove and Fly
                        // respectively.
                        if (currentState == EPlayerState.BeHitForceMove)
                        {
                            _NextGuide();
                        }
                        else
                        {
                            input.xDelta = -0.05f * _moveF;
                            GlobalUnit.gameManager.moveOneFrame = true;
                        }
                    }
                    else if (ForceGuideConfig.cacheGuideIndex == 2)
                    {
                        if (xDelta >= 0)
                        {
                            return;
                        }
                        if (currentState == EPlayerState.Fly)
                        {
                            _NextGuide();
                        }
                        else
                        {
                            input.xDelta = -0.2f * _moveF;
                            GlobalUnit.gameManager.moveOneFrame = true;
                        }
                    }
                    else if (ForceGuideConfig.cacheGuideIndex == 3)
                    {
                        if (xDelta <= 0)
                        {
                            return;
                        }
                        // Step 3 reads the yaw from the current fly state, assuming the car is
                        // flying at this step, and completes after clamping the yaw at
                        // targetYDegree.
                        PlayerStateFly _flyState = _fsm.currState as PlayerStateFly;
                        if (_flyState.currentAngleY > ForceGuideConfig.targetYDegree)
                        {
                            _flyState.currentAngleY = ForceGuideConfig.targetYDegree;
                            _NextGuide();
                        }
                        else
                        {
                            input.xDelta = 0.1f * _moveF;
                            GlobalUnit.gameManager.moveOneFrame = true;
                        }
                    }
                    else if (ForceGuideConfig.cacheGuideIndex == 4)
                    {
                        if (xDelta <= 0)
                        {
                            return;
                        }
                        if (currentState == EPlayerState.Fly)
                        {
                            _NextGuide();
                            // _NextGuide has already advanced cacheGuideIndex, so the hint shown
                            // is the one for the following step.
                            _ShowFlyGuide();

                        }
                        else
                        {
                            input.xDelta = 0.2f * _moveF;
                            GlobalUnit.gameManager.moveOneFrame = true;
                        }
                    }
                }

            }
            else
            {
                // Normal play stores the drag as is; LogicUpdate zeroes it after the state has
                // run, so each drag applies only to the frame it arrives in.
                input.xDelta = xDelta;
            }
        }
       async void _ShowFlyGuide()
        {
            // An async void method, so callers cannot await it: it opens the hint after time_01
            // and closes it time_02 later.
            await Awaiters.Seconds(ForceGuideConfig.time_01);
            LTEventCenter.SendNotifyObj("OPEN_UI_ForceGuide", new object[] { ForceGuideConfig.noticeStr[ForceGuideConfig.cacheGuideIndex], ForceGuideConfig.noticeAnim[ForceGuideConfig.cacheGuideIndex] });
            await Awaiters.Seconds(ForceGuideConfig.time_02);
            LTEventCenter.SendNotify("CLOSE_UI_ForceGuide");
        }
        /// <summary>
        /// 下一个向导
        /// </summary>
        void _NextGuide()
        {
            // Advancing the step also unpauses the game, clears any injected drag and closes the
            // hint UI.
            ForceGuideConfig.cacheGuideIndex++;
            GlobalUnit.gameManager.isGuidePause = false;
            input.xDelta = 0;
            LTEventCenter.SendNotify("CLOSE_UI_ForceGuide");
        }
        /// <summary>
        /// 跟其他玩家碰撞，想办法解决碰撞问题
        /// </summary>
        public bool HitCar(PlayerController other, Vector3 pos)
        {
            //无敌状态在上天中
            if (other._fsm.currState.id == (int)EPlayerState.Fly)
            {
                return false;
            }
            // The mission count and hit statistic rise only when this controller is the main
            // player, while the sound plays if either car is.
            if (isMainPlayer)
            {
                GlobalUnit.missionManager.RecordMissionCount(EMissionType.HitPlayer);
                GlobalUnit.gameData.hitPlayerCount++;
            }
            //双方X轴速度
            float _otherXSpeed = other.moveInfo.xSpeed;
            float _xSpeed = moveInfo.xSpeed;
            if (isMainPlayer || other.isMainPlayer)
            {
                GlobalUnit.audioManager.PlayOneShot(AudioDefine.hit_car);
            }
            //有人开总动员，另一个人不加速

            bool _isSuperSpeed = false;
            // With super speed involved, only one car pushes: the pusher's lateral speed becomes
            // 0, and the pushed car gets xSpeedInSuperSpeed pointing away from the pusher. When
            // both cars have it, the faster one pushes, and on equal speed the other car pushes.
            if (other.isSuperSpeed || isSuperSpeed)
            {
                _isSuperSpeed = true;
                if (!isSuperSpeed)
                {

                    _xSpeed = 0;
                    _otherXSpeed = GlobalUnit.gameConfig.xSpeedInSuperSpeed;
                    // Here the other car is to this car's right, so the push is negated and this
                    // car goes left.
                    if (other.moveInfo.xOffset > moveInfo.xOffset)
                    {
                        _otherXSpeed = -_otherXSpeed;
                    }
                }
                else if (!other.isSuperSpeed)
                {
                    _xSpeed = GlobalUnit.gameConfig.xSpeedInSuperSpeed;
                    _otherXSpeed = 0;
                    if (other.moveInfo.xOffset < moveInfo.xOffset)
                    {
                        _xSpeed = -_xSpeed;
                    }
                }
                //都开的情况下，看他俩谁更快
                else if (moveInfo.currentSpeed > other.moveInfo.currentSpeed)
                {
                    _xSpeed = GlobalUnit.gameConfig.xSpeedInSuperSpeed;
                    _otherXSpeed = 0;
                    if (other.moveInfo.xOffset < moveInfo.xOffset)
                    {
                        _xSpeed = -_xSpeed;
                    }
                }
                else
                {
                    _xSpeed = 0;
                    _otherXSpeed = GlobalUnit.gameConfig.xSpeedInSuperSpeed;
                    if (other.moveInfo.xOffset > moveInfo.xOffset)
                    {
                        _otherXSpeed = -_otherXSpeed;
                    }
                }
            }

            // A large gap along the track means a rear-end hit; for example, lengths 4 and 4 give
            // a threshold of 3.36, so a gap of 3.5 counts and a gap of 3 becomes a side push.
            float _yDist = other.moveInfo.moveDistance - moveInfo.moveDistance;
            float _totalLength = other.carLength + carLength;

            if (Mathf.Abs(_yDist) > _totalLength * 0.42f&&!_isSuperSpeed)
            {          
                // A negative gap means the other car is behind; the flag passed to SetHitCar is
                // true for the car in front and false for the one behind.
                if (_yDist < 0)
                {
                    hitCarState.SetHitCar(other, true);
                    other.hitCarState.SetHitCar(this, false);
                }
                else
                {
                    hitCarState.SetHitCar(other, false);
                    other.hitCarState.SetHitCar(this, true);
                }
             
                return true;
            }
            
            // A side hit pushes both cars, each receiving the lateral speed worked out for the
            // other car.
            _HitAway(other, _otherXSpeed);
            other._HitAway(this, _xSpeed);
            return true;
        }
        /// <summary>
        /// (被)撞开
        /// </summary>
        /// <param name="other">撞击我的那个玩家</param>
        /// <param name="otherXSpeed">我要把感受到的撞击方向和速度</param>
        void _HitAway(PlayerController other,float otherXSpeed)
        {
            // Skips repeat hits from the same car while already being pushed by it, so overlapping
            // cars do not restart the push every frame.
            if (_fsm.currState.currentState == EPlayerState.BeHitForceMove && hitCarState.hitCar == other)
            {
                return;
            }
            hitCarState.hitCar = other;

            // Left side means a smaller xOffset, that is, this car is to the left of the other.
            bool _isLeftSide = moveInfo.xOffset - other.moveInfo.xOffset < 0;
            // Drops any speed component that would drive this car into the other, leaving only
            // speed that pushes it away.
            if (otherXSpeed > 0 && _isLeftSide)
            {
                otherXSpeed = 0;
            }
            else if (otherXSpeed < 0 && !_isLeftSide)
            {
                otherXSpeed = 0;
            }

            //以甲方视角为例，算撞击的偏差,
            //撞击比 * 对方速度转化成 横向撞击比 * 撞击持续时间
            otherXSpeed = Mathf.Abs(otherXSpeed);

           

            // Push distance is the other car's hit_value over the pair's average, times the speed
            // relative to hitCarXMoveSpeed, times hitCarHitDistance; for example, hit values 60
            // and 40 at the reference speed give 1.2 × hitCarHitDistance.
            float _hitDistance = other.config.hit_value / ((other.config.hit_value + config.hit_value) / 2f) * otherXSpeed / GlobalUnit.gameConfig.hitCarXMoveSpeed * GlobalUnit.gameConfig.hitCarHitDistance;

            // The minimum distance ensures a push even when the speed was zeroed above.
            _hitDistance = Mathf.Max(_hitDistance, GlobalUnit.gameConfig.hitCarMinHitDistance);

            if (_isLeftSide)
            {
                _hitDistance = -_hitDistance;
            }

            float _w = (carWidth + other.carWidth) / 2f;

            // Snaps this car to just touching the other car; for example, widths 2 and 2 with the
            // other car at 1 put a left-side car at -1.
            float _estimateHitPos = other.moveInfo.xOffset + (_isLeftSide ? -_w : _w);

            //矫正位置 + 计算受撞值
            moveInfo.xOffset =_estimateHitPos;
            hitCarState.isEnable = true;
            //撞击方向和撞击比
            hitCarState.targetXOffset = moveInfo.xOffset + _hitDistance;
            hitCarState.forceMoveTime = GlobalUnit.gameConfig.hitCarMoveTime;
            // Sets the target offset and duration read by hitCarState, then queues BeHitForceMove
            // for the next LogicUpdate.
            AddForceChangeState(EPlayerState.BeHitForceMove);
        }
        /// <summary>
        /// 强制按某些条件切换状态
        /// </summary>
        /// <param name="forceState"></param>
        /// <param name="forceChangeParam"></param>
        public void AddForceChangeState(EPlayerState forceState,params object[] forceChangeParam)
        {
            // Only one forced change is kept, so a second call before the next LogicUpdate
            // replaces the first state and its parameters.
            this.forceChangeParam = forceChangeParam;
            forceChangeState = forceState;
        }

        /// <summary>
        /// 检查碰撞物体列表，移除不存在的物体
        /// </summary>
        void _SafeCheckList(List<Collider> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Destroyed Unity colliders compare equal to null; stepping i back after RemoveAt
                // keeps the element that shifted into slot i from being skipped.
                if (list[i] == null)
                {
                    list.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// 逻辑驱动
        /// </summary>
        public void LogicUpdate(float dt)
        {
            // Does nothing until InitCar has entered a state.
            if (_fsm.currState == null)
            {
                return;
            }

            // The forced change is applied first and then cleared, and the current state's own
            // transition check can follow it within the same frame.
            if (forceChangeState != EPlayerState.None)
            {
                _fsm.ChangeState((int)forceChangeState);
                forceChangeState = EPlayerState.None;
            }
            //根据当前状态，获取下一个状态
            EPlayerState _nextState = _fsm.currState.GetNextState();
            //如有下个状态，就触发
            if (_nextState != EPlayerState.None)
            {
                _fsm.ChangeState((int)_nextState);
            }
            // The countdown can end below zero; isPressed treats any value at or below zero as
            // input allowed.
            if (disableInputTime > 0)
            {
                disableInputTime -= dt;
            }
            //逻辑驱动

            //safecheck


            _SafeCheckList(_colliderEnterList);
            // New contacts are handled before the full contact list, and both are cleaned of
            // destroyed colliders first.
            _fsm.currState.TriggersEnter(_colliderEnterList);

            //safecheck
            _SafeCheckList(_colliderList);
            _fsm.currState.CheckTriggers(_colliderList);

            // Speed states are ticked before the speed is recomputed, and the state runs last, so
            // it sees this frame's speed.
            _UpdateSpeedStates(dt);

            moveInfo.CalcCurrentSpeed(dt);

            _fsm.OnRunning(dt);

            //归0
            input.xDelta = 0;


            // Each fading trail loses dt only once it has stopped generating; stepping i back
            // after Remove keeps the next trail from being skipped.
            for (int i = 0; i < _realTrails.Count; i++)
            {
                var _trail = _realTrails[i];

                if (!_trail.isGening)
                {
                    _trail.remainTime -= dt;
                }
                if (_trail.remainTime<0)
                {
                    _realTrails.Remove(_trail);
                    _trail.DestroyTrail();
                    i--;
                }
            }
            //清掉进入的物体
            _colliderEnterList.Clear();
            UpdateNameObj();
            _CheckPlayAudio();

            if (isMainPlayer)
            {
                if (GlobalUnit.gameManager.isForceGuide)
                {
                    // In the tutorial, the main player pauses the game when crossing the stop
                    // distance for the current step, if that step has one.
                    if (ForceGuideConfig.cacheGuideIndex < ForceGuideConfig.stopDistance.Length && _CheckPoint(ForceGuideConfig.stopDistance[ForceGuideConfig.cacheGuideIndex]))
                    {
                        GlobalUnit.gameManager.GuidePauseGame();
                    }
                }
            }
        }
        /// <summary>
        /// Last track distance at which a checkpoint fired; _CheckPoint only updates it on a hit.
        /// </summary>
        public float _lastCheckDistance;
        /// <summary>
        /// Lifetime in seconds given to each new drift trail.
        /// </summary>
        private float _trailExistTime = 2;
        /// <summary>
        /// 检查点的逻辑
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        bool _CheckPoint(float distance)
        {
            // Fires once when the car is at or past the target and the last hit was at or before
            // it; for example, target 100, last 0, distance 101 gives true and last becomes 101,
            // so at 102 it gives false.
            if (_lastCheckDistance <= distance && moveInfo.moveDistance >= distance)
            {
                _lastCheckDistance = moveInfo.moveDistance;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 更新绑定在车上的屏幕名字
        /// </summary>
        public void UpdateNameObj()
        {
            if (uiCmp == null)
            {
                return;
            }
            // The name tag is skipped while it is hidden in the hierarchy.
            if (!uiCmp.gameObject.activeInHierarchy)
            {
                return;
            }

            // The rank text is rebuilt only when the rank changes.
            if (moveInfo.lastRankCount != moveInfo.rankCount)
            {
                moveInfo.lastRankCount = moveInfo.rankCount;
                uiCmp.text_rank.text = string.Format("第{0}名", moveInfo.rankCount);
            }


            // Copying the camera's rotation keeps the tag facing the screen.
            uiCmp.transform.rotation = GlobalUnit.gameManager.followCamera.watchCam.transform.rotation;
        }
        /// <summary>
        /// 播放各种音效
        /// </summary>
        void _CheckPlayAudio()
        {
            if (isMainPlayer)
            {
                // -1 means silence: off the road no loop plays, and on the road the drift or
                // normal loop is chosen.
                int _newAudioId = -1;
                if (moveInfo.isInRoad)
                {
                    if (isInDraft)
                    {
                        //赛道中氮气爆炸
                        _newAudioId = AudioDefine.drift_move;
                    }
                    else
                    {
                        //赛道加速中
                        _newAudioId = AudioDefine.normal_move;
                    }
                }

                // The sound is switched only when the choice changes, so a loop is not restarted
                // every frame; the old id, which may be -1, is stopped first.
                if (_cacheRoadAudioId != _newAudioId)
                {
                    GlobalUnit.audioManager.StopAudio(_cacheRoadAudioId);
                    _cacheRoadAudioId = _newAudioId;
                    if (_cacheRoadAudioId != -1)
                    {
                        GlobalUnit.audioManager.PlayAudio(_cacheRoadAudioId);
                    }
                }
            }
        }
        /// <summary>
        ///根据dt推进各个状态，主要是时间进度条的推进
        /// </summary>
        /// <param name="deltaTime"></param>
        void _UpdateSpeedStates(float deltaTime)
        {
            // All four timed states advance every frame, whether or not the car is on the road.
            n2State.UpdateByTime(deltaTime);
            speedUpState.UpdateByTime(deltaTime);
            hitCarState.UpdateByTime(deltaTime);
            driftSpeedState.UpdateByTime(deltaTime);
            //只在赛道内检查

            if (moveInfo.isInRoad)
            {
                // Border, drift and slope directions are recomputed only on the road; elsewhere
                // they keep their last values.
                hitBoarderDir = _CheckHitBoarderDir();
                driftDir = _CheckDriftDir();
                climbDir = _CheckClimbDir();
            }
        }
        /// <summary>
        /// 检查上下坡方向
        /// </summary>
        /// <returns></returns>
        EDirType _CheckClimbDir()
        {
            //比较当前所在点的Y,与保证距离后的Y，来判断是否上下坡状态
            Vector3 _nowPoint = GlobalUnit.gameManager.roadManager.EvaluatePos(moveInfo.moveDistance, moveInfo.searchIndex);
            float _moveForwardDistance = moveInfo.moveDistance + GlobalUnit.gameConfig.poduCheckDistance;
            // Compares road height here with the height poduCheckDistance ahead; for example, with
            // an up threshold of 0.5, a rise of 0.8 gives Up.
            float _yDelta = GlobalUnit.gameManager.roadManager.EvaluatePos(_moveForwardDistance, moveInfo.searchIndex).y - _nowPoint.y;
            if (_yDelta > GlobalUnit.gameConfig.poduUpCheckH)
            {
                return EDirType.Up;
            }
            else if (_yDelta < GlobalUnit.gameConfig.poduDownCheckH)
            {
                return EDirType.Down;
            }
            return EDirType.None;
        }
        /// <summary>
        ///  检查左右边界
        /// </summary>
        /// <returns></returns>
        EDirType _CheckHitBoarderDir()
        {
            // Reports a side only when xOffset sits at ±halfRoadWidth within float tolerance, so
            // an offset slightly inside the edge gives None.
            if (Mathf.Approximately(moveInfo.xOffset, -halfRoadWidth))
            {
                return EDirType.Left;
            }
            else if (Mathf.Approximately(moveInfo.xOffset, halfRoadWidth))
            {
                return EDirType.Right;
            }
            return EDirType.None;
        }
        /// <summary>
        /// 检查漂移方向，包括前向和后向，前向就是氮气加速，后向就是小喷加速
        /// </summary>
        /// <returns></returns>
        EDirType _CheckDriftDir()
        {
            // Below minDriftSpeed there is never a drift; between the minimum and maximum, only a
            // drift already under way continues, so starting one needs maxDriftSpeed.
            if (moveInfo.currentSpeed < GlobalUnit.gameConfig.minDriftSpeed)
            {
                return EDirType.None;
            }
            if (moveInfo.currentSpeed < GlobalUnit.gameConfig.maxDriftSpeed && !isInDraft)
            {
                return EDirType.None;
            }
            //根据上一帧速度再往前走一个尚可的距离,计算目前的角度才比较准确
            GlobalUnit.gameManager.roadManager.EvaluatePos(moveInfo.moveDistance, moveInfo.searchIndex);
            Quaternion _nowRot = GlobalUnit.gameManager.roadManager.EvaluateRot(moveInfo.moveDistance, moveInfo.searchIndex);

            float _moveForwardDistance = moveInfo.moveDistance + GlobalUnit.gameConfig.forwardCheckDistance;
            Quaternion _nextRot = GlobalUnit.gameManager.roadManager.EvaluateRot(_moveForwardDistance, moveInfo.searchIndex);
            Vector3 _nowRotVec = _nowRot.eulerAngles;
            Vector3 _nextRotVec = _nextRot.eulerAngles;
            // DeltaAngle gives the signed shortest yaw change between here and
            // forwardCheckDistance ahead; for example, 350 to 10 gives +20, which is Left if it
            // exceeds forwardCheckAngle.
            driftAngle = Mathf.DeltaAngle(_nowRotVec.y, _nextRotVec.y);
            if (Mathf.Abs(driftAngle) > GlobalUnit.gameConfig.forwardCheckAngle)
            {
                return driftAngle > 0 ? EDirType.Left : EDirType.Right;
            }
            return EDirType.None;
        }

        /// <summary>
        /// 设置漂移特效
        /// </summary>
        /// <param name="isDrift">漂移状态</param>
        public void SetDriftEffect(bool isDrift)
        {
            // Smoke follows the flag directly, while trails change only at the start and end of a
            // drift.
            effectHanle.SetEffect("drift_smoke", isDrift);


            // A trail is created only when drifting starts with none active, so repeated true
            // calls keep extending the same trail.
            if(_currentTrail==null& isDrift)
            {
                //生成新拖尾-存活时间
                _currentTrail = _sampleTrail.GenInstace(_trailExistTime);
            }

            // When the drift ends, the trail stops growing and moves to the fading list that
            // LogicUpdate ages and destroys.
            if (_currentTrail != null && !isDrift)
            {
                //不再生成该拖尾
                _currentTrail.StopTrail();
                //添加到真正的拖尾集合里
                _realTrails.Add(_currentTrail);
                _currentTrail = null;
            }

        }
        /// <summary>
        /// 设置摩擦力特效
        /// </summary>
        public void SetFritEffect(EDirType dirType)
        {
            // Left and Right each enable one friction side and disable the other, and None
            // disables both; any other value leaves the effects unchanged.
            switch (dirType)
            {
                case EDirType.None:
                    {
                        effectHanle.DisableEffect("friction_left");
                        effectHanle.DisableEffect("friction_right");
                    }
                    break;
                case EDirType.Left:
                    {
                        effectHanle.EnableEffect("friction_left");
                        effectHanle.DisableEffect("friction_right");
                    }
                    break;
                case EDirType.Right:
                    {
                        effectHanle.DisableEffect("friction_left");
                        effectHanle.EnableEffect("friction_right");
                    }
                    break;
            }
        }
    }
}
