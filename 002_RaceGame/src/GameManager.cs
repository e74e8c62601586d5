/*
 * Runs one race session: it shows the chosen car in a display scene, builds a track, items and a
 * field of player and AI cars, ticks them each frame and keeps them ranked. ReadyStartGame drives
 * the order. CreateScene fills allPlayers, aiPlayers, mainPlayer and _carMap, then the camera
 * entry and a three-second countdown lead to StartGame. StartGame sets _isRunning, which lets
 * _LogicUpdate (registered in the constructor) advance passTime, the AI and the cars. Flags set by
 * PlayerFinished, TimeOut and the guide methods steer each tick, and most UI is opened and closed
 * through named notifications.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using AlnoLor;
using TMPro;
using UnityEngine;

namespace RaceGame
{
    // 游戏主逻辑管理器：管理主玩家/AI、摄像机、赛道、道具、对局流程（准备/开始/结算/复活等）
    internal class GameManager
    {
        // 玩家与相关系统引用
        // 主玩家
        public PlayerController mainPlayer;
        // 所有玩家（含主玩家）
        public List<PlayerController> allPlayers;
        // AI玩家
        public List<PlayerController> aiPlayers;
        // 跟随摄像机控制器
        public FollowCamera followCamera;
        // 赛道管理器
        public RoadManager roadManager;
        // 道具管理器
        public ItemManager itemManager;
        // 场景根节点
        public GameObject rootObj;
        // AI管理器
        public AIManager aiManager;

        // 运行时缓存：Transform => PlayerController，用于快速查玩家
        private Dictionary<Transform, PlayerController> _carMap;
        // 对局已开始并进行中
        private bool _isRunning;
        // 是否有玩家到达终点（影响结算逻辑）
        public bool hasFinishedPlayer { get; private set; }
        // 第一个到达终点时间
        public float firstFinishTime { get; private set; }
        // 对局计时
        public float passTime { get; private set; }
        // 已免费匹配次数（用于引导/免费对局控制）
        public int freeMatchCount;
        // 距离上次操作的时间（用于提示/指引）
        public float noInputTime;
        // 是否已达到时间上限并停止对局
        public bool isTimeOut { get; private set; }
        // 展示用的3D场景组件（选车效果）
        public SkinDisplayCmp displayCmp { get; private set; }

        // 强制引导开关
        public bool isForceGuide { get; private set; }

        // 是否显示的是普通操作引导
        private bool _isNormalUserGuideShow;

        // 是否处于强制引导暂停，体现在游戏逻辑不更新
        public bool isGuidePause;

        // 设置为true后，逻辑会执行一次就置位为false
        public bool moveOneFrame;

        // 展示等级
        private int _oldLevelId;

        // 关卡分配临时缓存
        private List<PlayerController> _cachePlayer = new List<PlayerController>();

        public GameManager()
        {
            // The tick is registered at once but returns early until StartGame sets _isRunning, so
            // no race time passes while menus are shown.
            _isRunning = false;
            _carMap = new Dictionary<Transform, PlayerController>();
            aiManager = new AIManager();
            // 初始化时把当前已完成关卡数作为上次等级，方便在UI中展示升级动画
            _oldLevelId = GlobalUnit.gameData.currentLevelId;
            // 逻辑Update
            MonoHelper.instance.AddAction(EActionType.Update, _LogicUpdate);
        }

        // 根据Transform匹配玩家
        public PlayerController GetCarByTrans(Transform trans)
        {
            // Returns null for any Transform not added during the latest CreateScene, because that
            // method clears the map before spawning.
            if (_carMap.TryGetValue(trans, out var player))
            {
                return player;
            }

            return null;
        }

        public void CloseDisplayScene()
        {
            // displayCmp is only assigned in CreateDisplayScene, so this needs at least one
            // completed CreateDisplayScene first.
            displayCmp.gameObject.SetActive(false);
        }

        // 创建展示用的场景
        public async Task CreateDisplayScene()
        {
            // The loading UI receives progress values 50, 90 and 100 as the display scene is
            // built.
            LTEventCenter.SendNotify("REFRESH_UI_Load", 50);
            // 加载展示场景预制体（首次加载）
            if (displayCmp == null)
            {
                // The prefab is loaded only on the first call. Later calls reactivate the same
                // component and only swap the car.
                displayCmp = await LTRes.instance.LoadCmp<SkinDisplayCmp>("Assets/_data/prefab/[skin_display].prefab");
            }

            // 载入当前所用车的3D模型与皮肤到展示场景
            CarConfig carConfig = GlobalUnit.carManager.GetCarByIndex(GlobalUnit.gameData.useCarIndex, 1);
            displayCmp.gameObject.SetActive(true);
            LTEventCenter.SendNotify("REFRESH_UI_Load", 90);
            await displayCmp.LoadCar(carConfig);
            LTEventCenter.SendNotify("REFRESH_UI_Load", 100);
            // _ChangeText is async void and not awaited, so the level label animation may still be
            // running when this task completes.
            _ChangeText();
        }

        private async void _ChangeText()
        {
            // The effect is switched off first so a display without a level change shows no
            // leftover effect.
            displayCmp.effectHandle.DisableEffect("level_up_effect");
            // An equal id means no level change since the last display, so the label is set
            // directly without animation.
            if (_oldLevelId == GlobalUnit.gameData.currentLevelId)
            {
                this.displayCmp.text_level.text = string.Format("Lv.{0}", GlobalUnit.gameData.currentLevelId);
            }
            else
            {
                this.displayCmp.effectHandle.EnableEffect("level_up_effect");
                await Awaiters.Seconds(0.25f);
                // The label scales up to 1.5 over 0.25 s, its text swaps at 0.18 s while it is
                // enlarged, then it scales back to 1 over another 0.25 s. This starts after the
                // 0.25 s effect delay, about 0.75 s in total.
                DOTween.Sequence().Append(this.displayCmp.text_level.transform.DOScale(1.5f, 0.25f))
                    .InsertCallback(0.18f, () =>
                    {
                        this.displayCmp.text_level.text = string.Format("Lv.{0}", GlobalUnit.gameData.currentLevelId);
                    }).Append(this.displayCmp.text_level.transform.DOScale(1f, 0.25f));
                // _oldLevelId is updated only after the awaited delay, so the next call without a
                // level change takes the plain branch.
                _oldLevelId = GlobalUnit.gameData.currentLevelId;
            }
        }

        // 准备开始游戏：关闭主界面、加载关卡、生成玩家、倒计时，然后正式开局
        // enterGuide: 是否首次进入新手引导关卡（使用固定的引导场景）
        public async void ReadyStartGame(CarConfig carConfig, bool enterGuide)
        {
            // 关闭主界面
            LTEventCenter.SendNotify("CLOSE_UI_Main");

            // The guide path uses the fake loading UI and the fixed guide level. The normal path
            // uses the match UI and the current level id.
            if (enterGuide)
            {
                // 上报首次进入游戏（用于统计）
                if(!GlobalUnit.gameData.hadEnterForceGuide)
                {
                    // The first-start analytics event fires whenever hadEnterForceGuide is false;
                    // that flag is not set in this class.
                    Umeng.Analytics.Event("FIRST_START_GAME");
                }
                
                // 强制引导流程：打开Loading界面
                LTEventCenter.SendNotify("OPEN_UI_Fakeload");
                // 创建固定关卡的对局场景
                await GlobalUnit.gameManager.CreateScene(ForceGuideConfig.forceGuideLevelId, carConfig);
            }
            else
            {
                // 上报开始关卡，记录当前关卡，方便节点分布统计
                Umeng.Analytics.Event("START_LEVEL",GlobalUnit.gameData.currentLevelId.ToString());
                // 打开匹配界面
                LTEventCenter.SendNotify("OPEN_UI_Match");
                // 按当前关卡ID创建对局场景
                await GlobalUnit.gameManager.CreateScene(GlobalUnit.gameData.currentLevelId, carConfig);
            }

            // 等一帧，确保玩家、赛道等资源就绪
            await Awaiters.NextFrame;

            // 关闭展示场景画面
            GlobalUnit.gameManager.CloseDisplayScene();

            // In the normal path the wait equals the match UI's exit animation time, read from
            // that UI's own data.
            if (!enterGuide)
            {
                LTEventCenter.SendNotify("CLOSE_UI_Match");
                // 等待关卡正式展示动画
                await Awaiters.Seconds(AlnoLor.UI.UIManager.instance.Get<UI_Match>().uiData.animData.exitTime);
            }
            else
            {
                LTEventCenter.SendNotify("CLOSE_UI_Fakeload");
            }

            // 镜头进入比赛视角
            GlobalUnit.gameManager.followCamera.EnterCamera();

            // 等待镜头过场动画完成
            await Awaiters.Seconds(GlobalUnit.gameConfig.enterCameraTime);

            // 打开准备界面
            LTEventCenter.SendNotify("OPEN_UI_Ready");
            // 倒计时音效
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.ready_audio);

            // 倒计时完成后开始对局
            await Awaiters.Seconds(3f);
            // The race starts at the end of the countdown, and the fight UI opens one second
            // later, so the cars already run for that second.
            GlobalUnit.gameManager.StartGame();
            // 倒计时结束音效
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.ready_audio2);

            // 倒计时结束一秒后显示的界面
            await Awaiters.Seconds(1f);
            // 打开战斗界面
            LTEventCenter.SendNotify("OPEN_UI_Fight");
        }

        // 根据玩家所选车辆刷新展示模型
        public async Task SwitchMainCar(CarConfig carConfig)
        {
            // Relies on displayCmp having been created by CreateDisplayScene.
            await displayCmp.LoadCar(carConfig);
        }

        // 创建本局场景：加载赛道与道具、生成玩家与AI、建立相机跟随
        public async Task CreateScene(int roadId, CarConfig selfConfig)
        {
            // Guide mode is decided only by the level id, so the guide level id enables guide
            // behaviour whichever path requests it.
            isForceGuide = roadId == ForceGuideConfig.forceGuideLevelId;
            if (isForceGuide)
            {
                // Resets the guide step index that GuidePauseGame uses to pick the notice text and
                // animation.
                ForceGuideConfig.cacheGuideIndex = 0;
            }

            passTime = 0f;
            RoadConfig roadConfig = ConfigManager.instance.GetConfig<RoadConfigConfig>().GetConfigById(roadId);
            // A missing road config ends the method before anything is built, but isForceGuide and
            // passTime have already been updated.
            if (roadConfig == null)
            {
                return;
            }

            // 预加载碰撞特效
            await GlobalUnit.effectManager.PreloadEffect("Assets/_data/prefab/effect/PengZhuang.prefab");

            // 生成之前发一个通知过去，那边Cd
            LTEventCenter.SendNotify("PLAYER_IN");

            // Clearing the map before spawning keeps GetCarByTrans from finding cars of a previous
            // race.
            _carMap.Clear();
            // A new root object is made for each scene; ClearScene destroys it.
            rootObj = new GameObject("race_game");
            // 加载赛道（地形与出发点）
            roadManager = new RoadManager();
            // 加载道具
            itemManager = new ItemManager();
            // The road loads before the items, and both finish before any car is spawned.
            await roadManager.LoadRoad(roadConfig);
            // 初始化所有道具
            await itemManager.InitAllItem(roadConfig);
            LTEventCenter.SendNotify("PLAYER_IN");
            LTEventCenter.SendNotify("REFRESH_UI_Load", 80);

            // 生成玩家与AI赛车
            allPlayers = new List<PlayerController>();

            aiPlayers = new List<PlayerController>();
            // 主玩家位置随机（或强制引导指定）
            int mainPlayerIndex = isForceGuide ? ForceGuideConfig.mainPlayerIndex: Random.Range(0, GlobalUnit.gameConfig.playerList.Length);

            // In guide mode the count comes from carIds, and positions come from carXOffset and
            // carDistance, so those arrays must be at least as long. In normal mode playerList
            // gives both; with 6 entries the random main slot is 0 to 5, since the int
            // Random.Range upper bound is exclusive.
            int totalPlayerCount = isForceGuide ? ForceGuideConfig.carIds.Length : GlobalUnit.gameConfig.playerList.Length;
            
            // One name is drawn per slot and read by slot index i, so the name drawn for the main
            // player's slot is never used.
            var randomNames = GameUtils.RandomMulti(ConfigManager.instance.GetConfig<AiNameConfig>().dataList, totalPlayerCount);
            for (var i = 0; i < totalPlayerCount; i++)
            {
                bool isMainPlayer = i == mainPlayerIndex;
                // x holds the lateral offset and y the start distance; InitPos takes them in the
                // reverse order, distance first.
                Vector2 playerPos = Vector2.zero;
                if (isForceGuide)
                {
                    playerPos.x = ForceGuideConfig.carXOffset[i];
                    playerPos.y = ForceGuideConfig.carDistance[i];
                }
                else
                {
                    playerPos = GlobalUnit.gameConfig.playerList[i];
                }
                
                CarConfig carConfig;
                if (isForceGuide)
                {
                    // 通过汽车ID获取汽车配置
                    carConfig = ConfigManager.instance.GetConfig<CarConfigConfig>().GetConfigById(ForceGuideConfig.carIds[i]);
                }
                else
                {
                    // The main player gets selfConfig, falling back to carManager.useCar when
                    // selfConfig is null.
                    if (isMainPlayer)
                    {
                        // 自定义车辆，来自 车辆选择
                        carConfig = selfConfig ?? GlobalUnit.carManager.useCar;
                    }
                    else
                    {
                        // With no car ids configured, every AI slot is skipped, leaving only the
                        // main player. The index still advances, so names and positions stay tied
                        // to slots.
                        if (roadConfig.car_ids == null || roadConfig.car_ids.Length == 0)
                        {
                            // 不创建车了
                            continue;
                        }

                        // 非强制引导，随机生成汽车
                        var carId = GameUtils.RandomByWeight(roadConfig.car_ids, roadConfig.car_weights);
                        // Each AI slot is picked by weight on its own, so several AI cars can use
                        // the same car.
                        carConfig = ConfigManager.instance.GetConfig<CarConfigConfig>().GetConfigById(carId);
                    }
                }

                PlayerController player = new PlayerController();
                // Cars are loaded one after another; each awaits its own load before the next
                // starts.
                await player.LoadCar(carConfig, isMainPlayer);

                // 初始化车辆位置
                player.InitPos(playerPos.y, playerPos.x);
                allPlayers.Add(player);

                if (isMainPlayer)
                {
                    mainPlayer = player;
                    // The main player's AI flag is cleared explicitly so the AI manager does not
                    // steer it.
                    player.aiInfo.isAi = false;
                    player.name = "你";
                }
                else
                {
                    // 初始化AI配置
                    if (!isForceGuide)
                    {
                        // Only normal mode assigns a weighted AI config. Guide-mode AI cars keep
                        // whatever aiInfo PlayerController starts with.
                        var aiId = GameUtils.RandomByWeight(roadConfig.ai_ids, roadConfig.ai_weights);
                        AiConfig aiCfg = ConfigManager.instance.GetConfig<AiConfigConfig>().GetConfigById(aiId);
                        if (aiCfg == null)
                        {
                            // An unknown AI id is logged, and the first AI config in the list is
                            // used instead so the car still gets a config.
                            LTDebug.LogError("无效的AI ID:{0}", aiId);
                            aiCfg = ConfigManager.instance.GetConfig<AiConfigConfig>().dataList[0];
                        }
                        
                        player.aiInfo.isAi = true;
                        player.aiInfo.config = aiCfg;
                    }
                    // Guide-mode AI cars are still added to aiPlayers and so are ticked every
                    // frame.
                    aiPlayers.Add(player);
                    player.name = randomNames[i].name_str;
                }

                // Cars are keyed by their Transform for GetCarByTrans.
                _carMap.Add(player.transform, player);
            }
            
            LTEventCenter.SendNotify("PLAYER_IN");
            // The AI manager receives the list only after every car has been created.
            aiManager.InitAgentPlayers(aiPlayers);
            // 加载跟随摄像机
            followCamera = new FollowCamera();

            LTEventCenter.SendNotify("REFRESH_UI_Load", 100);
            await followCamera.InitCamera(mainPlayer);

            // 计算排名
            _UpdateRank();
            // 更新姓名UI
            foreach (var p in allPlayers)
            {
                // Cars without a name UI are skipped. The main player's name UI is filled in, then
                // hidden.
                if (p.uiCmp == null)
                {
                    continue;
                }
                p.uiCmp.text_name.text = p.name;
                p.UpdateNameObj();
                if (p.isMainPlayer)
                {
                    p.uiCmp.gameObject.SetActive(false);
                }
            }
        }

        // 清理本局场景：停止跟随与逻辑，销毁所有生成对象
        public void ClearScene()
        {
            // Clearing _isRunning first makes _LogicUpdate return from the next frame on. The
            // player lists are kept until the next CreateScene.
            _isRunning = false;
            followCamera.StopFollow();
            Object.Destroy(rootObj);
        }

        // 正式开局：播放起步音效、开启输入与逻辑Update
        public void StartGame()
        {
            GlobalUnit.audioManager.Shake(false);
            hasFinishedPlayer = false;
            isTimeOut = false;
            // Every car, main player included, is initialised at the moment the race starts.
            foreach (var p in allPlayers)
            {
                p.InitCar();
            }

            followCamera.StartFollow();
            _isRunning = true;
            // passTime is zeroed again at the real start, so finish times measure only running
            // time.
            passTime = 0f;
            // The operation guide shows once, because the flag is cleared here, and never in the
            // forced guide level.
            if (GlobalUnit.gameData.shouldShowUserGuide && !isForceGuide)
            {
                // 演示操作，提示玩家按下方向键
                GlobalUnit.gameData.shouldShowUserGuide = false;
                LTEventCenter.SendNotify("OPEN_UI_UserGuide");
                _isNormalUserGuideShow = true;
            }
            else
            {
                _isNormalUserGuideShow = false;
            }

            // 点击显示引导，将记时重置
            noInputTime = 0f;
        }

        // 暂停游戏，显示引导停止世界节点
        public void GuidePauseGame()
        {
            // Setting isGuidePause makes _LogicUpdate skip ticks until it is cleared or
            // moveOneFrame is set. The notice shown is the entry at cacheGuideIndex.
            isGuidePause = true;
            LTEventCenter.SendNotifyObj("OPEN_UI_ForceGuide", new object[]
            {
                ForceGuideConfig.noticeStr[ForceGuideConfig.cacheGuideIndex],
                ForceGuideConfig.noticeAnim[ForceGuideConfig.cacheGuideIndex]
            });
        }

        // 对局超时处理：标记对局超时
        public void TimeOut()
        {
            // After this, the AI manager stops updating, PlayerFinished ignores arrivals and the
            // free guide stops.
            isTimeOut = true;
        }

        // 复活主玩家（保留进度与必要属性）
        public void Reborn()
        {
            // noInputTime is reset so the idle guide timer restarts after revival. rebornCount
            // keeps growing across revivals.
            mainPlayer.Reborn();
            followCamera.StartFollow();
            noInputTime = 0f;
            _isNormalUserGuideShow = false;
            GlobalUnit.gameData.rebornCount++;
        }

        // 玩家死亡回调：主玩家展示失败面板
        public void PlayerDead(PlayerController player)
        {
            // A non-main player's death causes no UI change here.
            if (player.isMainPlayer)
            {
                LTEventCenter.SendNotify("CLOSE_UI_Fight");
                LTEventCenter.SendNotify("CLOSE_UI_EndNotice");
                LTEventCenter.SendNotify("OPEN_UI_Dead");
            }
        }

        // 打开本局的结算界面
        public void OpenEndPanel()
        {
            // 结算前刷新排名（暂停时不会刷新）
            _UpdateRank();
            // Ranking is refreshed just before, so the end panel reads current ranks even if ticks
            // had stopped.
            LTEventCenter.SendNotify("CLOSE_UI_UserGuide");
            LTEventCenter.SendNotify("CLOSE_UI_Fight");
            LTEventCenter.SendNotify("CLOSE_UI_EndNotice");
            LTEventCenter.SendNotify("OPEN_UI_End");
        }

        // 玩家完成比赛：第一名触发结束提示
        public void PlayerFinished(PlayerController player)
        {
            // After a timeout, arrivals are ignored, so those cars stay unfinished and are ranked
            // by distance.
            if (isTimeOut)
            {
                return;
            }
            // 到达终点，完成过的车不处理
            if (player.isFinished)
            {
                return;
            }

            if (player.isMainPlayer)
            {
                // 主角喷烟花
                GlobalUnit.gameManager.roadManager.effectHandle.EnableEffect("lihua_effect");
            }
            
            // useTime is the race clock at arrival, which _SortFunc uses to order finishers.
            player.isFinished = true;
            player.moveInfo.useTime = passTime;
            if (!player.isMainPlayer)
            {
                // The countdown notice opens only when the first finisher is an AI and the main
                // player is not in FlyDead.
                if (!hasFinishedPlayer && mainPlayer.currentState != EPlayerState.FlyDead)
                {
                    // 一个AI完成比赛，自己未完成，显示倒计时提示主角比赛完成
                    LTEventCenter.SendNotify("OPEN_UI_EndNotice");
                }
            }
            else
            {
                // 主玩家比赛完成了
                LTEventCenter.SendNotify("CLOSE_UI_EndNotice");
            }

            // firstFinishTime is set only once per race; StartGame clears hasFinishedPlayer for
            // the next one.
            if (!hasFinishedPlayer)
            {
                // 记录第一个玩家的比赛完成时间
                firstFinishTime = passTime;
                hasFinishedPlayer = true;
            }
        }

        // 以当前玩家为中心，搜索前后范围内的其他玩家集合（受道具分配逻辑使用）
        public List<PlayerController> SearchPlayer(PlayerController self, float distance, float length)
        {
            // The window is centred on distance. For example, distance 100 and length 20 give the
            // open range 90 to 110, and cars exactly at 90 or 110 are excluded.
            float minDistance = distance - length / 2;
            float maxDistance = distance + length / 2;
            // The same cached list is returned on every call and cleared at the next one, so
            // callers must finish with or copy the result first.
            _cachePlayer.Clear();

            foreach (var player in allPlayers)
            {
                if (ReferenceEquals(player, self))
                {
                    continue;
                }

                if (minDistance < player.moveInfo.moveDistance && maxDistance > player.moveInfo.moveDistance)
                {
                    _cachePlayer.Add(player);
                }
            }

            return _cachePlayer;
        }

        // 计算复活所处距离：取排名最后的其他玩家路程，再向后偏移固定距离
        public float GetRebornDistance(PlayerController rebornPlayer)
        {
            // 默认为复活玩家当前路程
            float targetDistance = rebornPlayer.moveInfo.moveDistance;
            
            // 从排名最后开始遍历，取第一个不是自己的玩家
            for (int i = allPlayers.Count - 1; i >= 0; i--)
            {
                // allPlayers is sorted by rank every tick, so scanning from the end finds the
                // last-placed other car. For example, that car at 50 with rebornDistance 30 gives
                // 20.
                var player = allPlayers[i];
                // 排除自己
                if (ReferenceEquals(player, rebornPlayer))
                {
                    continue;
                }

                // 该玩家路程减去复活偏移距离
                targetDistance = player.moveInfo.moveDistance - GlobalUnit.gameConfig.rebornDistance;
                break;
            }

            // 不能小于0
            if (targetDistance < 0)
            {
                // A negative result becomes rebornDistance itself, not zero. For example, the last
                // car at 10 with rebornDistance 30 gives -20, which becomes 30. If no other car
                // exists, the reviving car's own distance is kept.
                targetDistance = GlobalUnit.gameConfig.rebornDistance;
            }
            
            return targetDistance;
        }

        // 逻辑更新：时间推进、AI、主玩家逻辑、超时判定、引导与排名刷新
        public void _LogicUpdate()
        {
            if (!_isRunning)
            {
                return;
            }

            if (isGuidePause)
            {
                // moveOneFrame lets exactly one tick through during a guide pause and is then
                // cleared.
                if (!moveOneFrame)
                {
                    return;
                }
                
                moveOneFrame = false;
            }

            float dt = Time.deltaTime;
            passTime += dt;
            // After a timeout, AI decisions stop, but every car still receives LogicUpdate and
            // keeps moving.
            if (!isTimeOut)
            {
                aiManager.LogicUpdate(dt);
            }

            foreach (var player in aiPlayers)
            {
                player.LogicUpdate(dt);
            }

            mainPlayer.LogicUpdate(dt);
            // For example, with a first finish at 40.2 and endNoticeTime 10, passTime 50.3 gives
            // CeilToInt(10.1) = 11, which is over 10, so the race times out.
            if (hasFinishedPlayer && !isTimeOut)
            {
                // 有玩家完成后，超过结束提示时间则判定超时
                if (Mathf.CeilToInt(passTime - firstFinishTime) > GlobalUnit.gameConfig.endNoticeTime)
                {
                    isTimeOut = true;
                    LTEventCenter.SendNotify("CLOSE_UI_EndNotice");
                }
            }

            // The guide check runs before ranking, on the same dt as the cars.
            _UpdateFreeGuide(dt);
            _UpdateRank();
        }

        // 免费对局或等待超时的时候，打开引导提示UI界面，提示玩家去操作
        private void _UpdateFreeGuide(float dt)
        {
            if (isTimeOut)
            {
                return;
            }

            if (hasFinishedPlayer)
            {
                // 完成后仍然等待自己的时间
                return;
            }

            // While the main player is in FlyDead, the operation guide is closed and idle time is
            // not counted.
            if (mainPlayer.currentState == EPlayerState.FlyDead)
            {
                if (_isNormalUserGuideShow)
                {
                    _isNormalUserGuideShow = false;
                    LTEventCenter.SendNotify("CLOSE_UI_UserGuide");
                }

                return;
            }

            // Idle time grows only while there is no press and the level is not the forced guide
            // level. Any press resets it and closes the guide.
            if (!mainPlayer.isPressed && !isForceGuide)
            {
                noInputTime += dt;
                if (noInputTime > GlobalUnit.gameConfig.maxNoInputTime && !_isNormalUserGuideShow &&
                    !hasFinishedPlayer)
                {
                    // 免费对局时展示引导UI
                    _isNormalUserGuideShow = true;
                    LTEventCenter.SendNotify("OPEN_UI_UserGuide");
                }
            }
            else
            {
                noInputTime = 0f;
                if (_isNormalUserGuideShow)
                {
                    _isNormalUserGuideShow = false;
                    LTEventCenter.SendNotify("CLOSE_UI_UserGuide");
                }
            }
        }

        // 刷新排名与排行标识
        private void _UpdateRank()
        {
            // allPlayers is sorted in place, and that order is what GetRebornDistance relies on.
            // List.Sort is unstable, so cars at equal distance may swap places between ticks.
            allPlayers.Sort(_SortFunc);
            for (var i = 0; i < allPlayers.Count; i++)
            {
                allPlayers[i].moveInfo.rankCount = i + 1;

                if (i == 0)
                {
                    // The king marker is active only on the first-ranked car.
                    allPlayers[i].kingObj.SetActiveEx(true);
                }
                else
                {
                    allPlayers[i].kingObj.SetActiveEx(false);
                }
            }
        }

        private int _SortFunc(PlayerController p1, PlayerController p2)
        {
            // Finished cars rank before unfinished ones, and finishers with lower useTime come
            // first. Unfinished cars are ranked by larger moveDistance first; for example, 300
            // ranks before 250.
            if (p1.isFinished && !p2.isFinished)
            {
                return -1;
            }
            else if (!p1.isFinished && p2.isFinished)
            {
                return 1;
            }

            if (p1.isFinished && p2.isFinished)
            {
                return p1.moveInfo.useTime.CompareTo(p2.moveInfo.useTime);
            }

            return p2.moveInfo.moveDistance.CompareTo(p1.moveInfo.moveDistance);
        }
    }
}
