/*
 * Drives the mission panel, which has two tabs: daily missions and achievements. Both tabs render
 * from referData through list render callbacks, and isDailyShow picks the tab. Refresh shows one
 * list, swaps which tab header is a button and which is an image, redraws the visible list, and
 * sets both red markers from the mission manager. Each row wires its get and go handlers to send
 * an event carrying the row index, so the referData lists must keep the order they were drawn in.
 * referData must be set before load, because load already sizes the daily list from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RaceGame
{
    /// <summary>
    /// State the owner fills. isDailyShow selects the tab, and the two lists supply row data by
    /// index.
    /// </summary>
    public class UI_MissionData
    {
        public bool isDailyShow;
        public List<MissionConfig> dailyMission;
        public List<ArchieveConfig> archieveList;
    }

    public class UI_Mission : AlnoLor.UI.BaseUGUI
    {
        public const string OPEN_ID = "OPEN_UI_Mission";
        public const string REFRESH_ID = "REFRESH_UI_Mission";
        public const string CLOSE_ID = "CLOSE_UI_Mission";

        public UI_MissionData referData;
        public UnityEngine.UI.Button btn_daily;
        public UnityEngine.UI.Button btn_achieve;
        public UnityEngine.UI.Image img_daily;
        public UnityEngine.UI.Image img_archieve;
        public AlnoLor.UI.LTSimpleList daily_list;
        public UnityEngine.UI.Text text_hint;
        public UnityEngine.UI.Button btn_close;
        public AlnoLor.UI.LTSimpleList archieve_list;
        public UnityEngine.UI.Image img_red_daily;
        public UnityEngine.UI.Image img_red_archieve;

        public System.Action onClick_btn_daily;
        public System.Action onClick_btn_achieve;
        public System.Action onClick_btn_close;

        public UI_Mission()
        {
            _uiData.uiName = "UI_Mission";
            _uiData.pkgName = "Assets/_data/ui/ui_mission.prefab";
            _uiData.sortOrder = 11;
            _uiData.uiType = AlnoLor.UI.EUIType.System;
        }
        /// <summary>
        /// Runs once after load. It binds every widget, wires button clicks to the Action fields
        /// and the render callbacks, then draws the daily list and scrolls to the top. referData
        /// and dailyMission must be non-null at this point.
        /// </summary>
        protected override void _OnLoaded()
        {
            base._OnLoaded();
            _uiSeeker = new AlnoLor.UI.UISeeker(_uiData.rootObj.transform);
            btn_daily = _uiSeeker.SeekUI<UnityEngine.UI.Button>("img_content_bg/*btn_daily" );
            btn_achieve = _uiSeeker.SeekUI<UnityEngine.UI.Button>("img_content_bg/*btn_achieve" );
            img_daily = _uiSeeker.SeekUI<UnityEngine.UI.Image>("img_content_bg/*img_daily" );
            img_archieve = _uiSeeker.SeekUI<UnityEngine.UI.Image>("img_content_bg/*img_archieve" );
            daily_list = _uiSeeker.SeekUI<AlnoLor.UI.LTSimpleList>("img_content_bg/*daily_list" );
            text_hint = _uiSeeker.SeekUI<UnityEngine.UI.Text>("img_content_bg/*text_hint" );
            btn_close = _uiSeeker.SeekUI<UnityEngine.UI.Button>("img_content_bg/*btn_close" );
            archieve_list = _uiSeeker.SeekUI<AlnoLor.UI.LTSimpleList>("img_content_bg/*archieve_list" );
            img_red_daily = _uiSeeker.SeekUI<UnityEngine.UI.Image>("img_content_bg/*img_red_daily" );
            img_red_archieve = _uiSeeker.SeekUI<UnityEngine.UI.Image>("img_content_bg/*img_red_archieve" );
            btn_daily.onClick.AddListener(delegate(){
                
                if(onClick_btn_daily != null)
                    onClick_btn_daily();
            });
            btn_achieve.onClick.AddListener(delegate(){
                
                if(onClick_btn_achieve != null)
                    onClick_btn_achieve();
            });
            daily_list.SetOnRender(_OnRender_daily_list);
            btn_close.onClick.AddListener(delegate(){
                
                if(onClick_btn_close != null)
                    onClick_btn_close();
            });
            // The achievement list gets only its callback here. Its count is first set on a
            // refresh where isDailyShow is false.
            archieve_list.SetOnRender(_OnRender_archieve_list);
            daily_list.itemCount = referData.dailyMission.Count;
            daily_list.RefreshAllItem();
            ScrollToTop();
        }
        /// <summary>
        /// Each refresh reflects the current isDailyShow. True shows the daily list, the
        /// achievement tab button, the daily image and the hint. False shows the achievement list,
        /// the daily tab button and the achievement image, and hides the hint.
        /// </summary>
        protected override void _OnRefresh()
        {
            base._OnRefresh();
            daily_list.gameObject.SetActive(referData.isDailyShow);
            archieve_list.gameObject.SetActive(!referData.isDailyShow);
            btn_achieve.gameObject.SetActive(referData.isDailyShow);
            btn_daily.gameObject.SetActive(!referData.isDailyShow);
            img_archieve.gameObject.SetActive(!referData.isDailyShow);
            img_daily.gameObject.SetActive(referData.isDailyShow);
            text_hint.gameObject.SetActive(referData.isDailyShow);
            // Only the visible list is resized and redrawn, so the hidden list keeps its last
            // count until its tab is shown.
            if(referData.isDailyShow)
            {
                daily_list.itemCount = referData.dailyMission.Count;
                daily_list.RefreshAllItem();
            }
            else
            {
                archieve_list.itemCount = referData.archieveList.Count;
                archieve_list.RefreshAllItem();
            }
            // Both red markers are recomputed on every refresh, whichever tab is selected.
            bool dailyMissionStatus = GlobalUnit.missionManager.CheckNewMission();
            img_red_daily.gameObject.SetActive(dailyMissionStatus);
            bool archieveStatus = GlobalUnit.missionManager.CheckNewArchieve();
            img_red_archieve.gameObject.SetActive(archieveStatus);
        }
        /// <summary>
        /// Resets whichever list is visible by setting its vertical scrollbar to 1, which is the
        /// top for a default bottom-to-top scrollbar. This needs a ScrollRect with a vertical
        /// scrollbar on the list object.
        /// </summary>
        public void ScrollToTop()
        {
            if(referData.isDailyShow)
                daily_list.GetComponent<UnityEngine.UI.ScrollRect>().verticalScrollbar.value = 1f;
            else
                archieve_list.GetComponent<UnityEngine.UI.ScrollRect>().verticalScrollbar.value = 1f;
        }
        /// <summary>
        /// Called again on show, and at the end of the enter animation, so the list starts at the
        /// top every time the panel appears, not only after the first load.
        /// </summary>
        protected override void _OnShowed()
        {
            base._OnShowed();
            ScrollToTop();
        }
        protected override void _OnEnterAnimEnd()
        {
            base._OnEnterAnimEnd();
            ScrollToTop();
        }
        /// <summary>
        /// The four handlers below receive the row index stored on the pressed button and broadcast
        /// it under a per-action event name. The listener resolves that index against the matching
        /// referData list.
        /// </summary>
        private void _DailyJump(int index)
        {
            AlnoLor.LTEventCenter.SendNotify("CIICK_JUMP_DAILY",index);
        }
        private void _DailyGet(int index)
        {
            AlnoLor.LTEventCenter.SendNotify("CIICK_GET_DAILY",index);
        }
        private void _ArchieveJump(int index)
        {
            AlnoLor.LTEventCenter.SendNotify("CLICK_JUMP_ARCHIEVE",index);
        }
        private void _ArchieveGet(int index)
        {
            AlnoLor.LTEventCenter.SendNotify("CLICK_GET_ARCHIEVE",index);
        }
        /// <summary>
        /// Fills one daily row from referData.dailyMission[index]. The list calls it for each row
        /// during RefreshAllItem.
        /// </summary>
        private void _OnRender_daily_list(GameObject itemObj, int index)
        {
            var item = new DailyListItemMission(itemObj);
            var missionData = referData.dailyMission[index];
            item.text_title.text = missionData.name;
            item.text_intro.text = missionData.intro;
            int curProgress = GlobalUnit.missionManager.GetMissionProgress(missionData);
            // A result of -1 from the manager is shown as full progress: the text reads
            // complete_count over complete_count and the bar is full.
            if(curProgress == -1)
            {
                item.text_progress.text = $"<color=\"#ff2222\">{missionData.complete_count}</color>/{missionData.complete_count}";
                item.hprogress.value = 1;
            }
            else
            {
                // Shows the current count in red over the target. For example, 3 of 10 gives 3/10
                // and a bar at 0.3; the float cast keeps 3/10 from becoming 0.
                item.text_progress.text = $"<color=\"#ff2222\">{curProgress}</color>/{missionData.complete_count}";
                item.hprogress.value = (float)curProgress/missionData.complete_count;
            }
            item.text_reward_count.text = "x"+missionData.reward_count;
            // Only the icon matching reward_type is shown. For a car reward the count text is
            // hidden, and reward_count is used as a car config ID rather than an amount.
            item.img_coin.gameObject.SetActive(missionData.reward_type == (int)EArchieveRewardType.Coin);
            item.img_diamond.gameObject.SetActive(missionData.reward_type == (int)EArchieveRewardType.Diamond);
            item.img_car.gameObject.SetActive(missionData.reward_type == (int)EArchieveRewardType.CarLevel);
            item.text_reward_count.gameObject.SetActive(missionData.reward_type != (int)EArchieveRewardType.CarLevel);
            if(missionData.reward_type == (int)EArchieveRewardType.CarLevel)
            {
                var carConfig = AlnoLor.ConfigManager.instance.GetConfig<CarConfigConfig>().GetConfigById(missionData.reward_count);
                // An unknown car ID only logs an error with that ID. AsyncSet is then skipped, so
                // the car icon keeps whatever image it had.
                if(carConfig == null)
                {
                    AlnoLor.LTDebug.LogError("任务表中存在无效的汽车ID:{0}",missionData.reward_count);
                }
                else
                {
                    AlnoLor.UI.ImageEx.AsyncSet(item.img_car_icon, carConfig.icon_path);
                }
            }
            // The state picks one of three action widgets: Finished shows get, Rewarded shows the
            // already-received marker, and Progress shows go. Any other state hides all three.
            EFinishState state = GlobalUnit.missionManager.GetMissionState(missionData);
            item.btn_get.gameObject.SetActive(state == EFinishState.Finished);
            item.btn_getted.gameObject.SetActive(state == EFinishState.Rewarded);
            item.btn_go.gameObject.SetActive(state == EFinishState.Progress);
            // The handler and index are set on every render, so a press reports the index this row
            // was last drawn for.
            item.btn_get.onPointClick = _DailyGet;
            item.btn_get.index = index;
            item.btn_go.onPointClick = _DailyJump;
            item.btn_go.index = index;
        }
        /// <summary>
        /// Uses the same layout as the daily row, but progress depends on state. Only Progress
        /// reads the live count; any other state shows full progress.
        /// </summary>
        private void _OnRender_archieve_list(GameObject itemObj, int index)
        {
            var item = new ArchieveListItemMission(itemObj);
            var missionData = referData.archieveList[index];
            item.text_title.text = missionData.name;
            item.text_intro.text = missionData.intro;
            // The state is read before the progress text because it decides whether progress is
            // queried at all, and the action widgets below use it too.
            EFinishState state = GlobalUnit.missionManager.GetArchieveState(missionData);
            if(state == EFinishState.Progress)
            {
                int curProgress = GlobalUnit.missionManager.GetArchieveProgress(missionData);
                item.text_progress.text = $"<color=\"#ff2222\">{curProgress}</color>/{missionData.complete_count}";
                // For example, 7 of 20 gives 7/20 and a bar at 0.35.
                item.hprogress.value = (float)curProgress/missionData.complete_count;
            }
            else
            {
                item.text_progress.text = $"<color=\"#ff2222\">{missionData.complete_count}</color>/{missionData.complete_count}";
                item.hprogress.value = 1;
            }
            item.text_reward_count.text = "x"+missionData.reward_count;
            item.img_coin.gameObject.SetActive(missionData.reward_type == (int)EArchieveRewardType.Coin);
            item.img_diamond.gameObject.SetActive(missionData.reward_type == (int)EArchieveRewardType.Diamond);
            item.img_car.gameObject.SetActive(missionData.reward_type == (int)EArchieveRewardType.CarLevel);
            item.text_reward_count.gameObject.SetActive(missionData.reward_type != (int)EArchieveRewardType.CarLevel);
            if(missionData.reward_type == (int)EArchieveRewardType.CarLevel)
            {
                var carConfig = AlnoLor.ConfigManager.instance.GetConfig<CarConfigConfig>().GetConfigById(missionData.reward_count);
                if(carConfig == null)
                {
                    AlnoLor.LTDebug.LogError("任务表中存在无效的汽车ID:{0}",missionData.reward_count);
                }
                else
                {
                    AlnoLor.UI.ImageEx.AsyncSet(item.img_car_icon, carConfig.icon_path);
                }
            }
            item.btn_get.gameObject.SetActive(state == EFinishState.Finished);
            item.btn_getted.gameObject.SetActive(state == EFinishState.Rewarded);
            item.btn_go.gameObject.SetActive(state == EFinishState.Progress);
            // Achievement rows send the achievement events, so the owner can tell the two lists'
            // indexes apart.
            item.btn_get.onPointClick = _ArchieveGet;
            item.btn_get.index = index;
            item.btn_go.onPointClick = _ArchieveJump;
            item.btn_go.index = index;
        }
        /// <summary>
        /// Row view for the daily list, bound from one item object. Every lookup path is relative
        /// to that row, not to the panel.
        /// </summary>
        public class DailyListItemMission
        {
            public Transform _rootTrans;
            public UnityEngine.UI.Text text_title;
            public UnityEngine.UI.Text text_intro;
            public UnityEngine.UI.Text text_progress;
            public UnityEngine.UI.Slider hprogress;
            public UnityEngine.UI.Image img_diamond;
            public UnityEngine.UI.Image img_coin;
            public UnityEngine.UI.Image img_car;
            public UnityEngine.UI.Image img_car_icon;
            public UnityEngine.UI.Text text_reward_count;
            public AlnoLor.UI.LTPointHandlerForList btn_get;
            public AlnoLor.UI.LTPointHandlerForList btn_go;
            public UnityEngine.UI.Image btn_getted;
            public DailyListItemMission(GameObject obj)
            {
                _rootTrans = obj.transform;
                AlnoLor.UI.UISeeker seekUI = new AlnoLor.UI.UISeeker(_rootTrans);
                text_title = seekUI.SeekUI<UnityEngine.UI.Text>("*text_title" );
                text_intro = seekUI.SeekUI<UnityEngine.UI.Text>("*text_intro" );
                text_progress = seekUI.SeekUI<UnityEngine.UI.Text>("*text_progress" );
                hprogress = seekUI.SeekUI<UnityEngine.UI.Slider>("*hprogress" );
                img_diamond = seekUI.SeekUI<UnityEngine.UI.Image>("*img_diamond" );
                img_coin = seekUI.SeekUI<UnityEngine.UI.Image>("*img_coin" );
                img_car = seekUI.SeekUI<UnityEngine.UI.Image>("*img_car" );
                // The car icon sits inside img_car, so it is hidden whenever the reward is not a
                // car.
                img_car_icon = seekUI.SeekUI<UnityEngine.UI.Image>("*img_car/*img_car_icon" );
                text_reward_count = seekUI.SeekUI<UnityEngine.UI.Text>("*text_reward_count" );
                btn_get = seekUI.SeekUI<AlnoLor.UI.LTPointHandlerForList>("*btn_get" );
                btn_go = seekUI.SeekUI<AlnoLor.UI.LTPointHandlerForList>("*btn_go" );
                btn_getted = seekUI.SeekUI<UnityEngine.UI.Image>("*btn_getted" );
            }
        }
        /// <summary>
        /// Same widget set as the daily row, kept as a separate type for the achievement list's
        /// rows.
        /// </summary>
        public class ArchieveListItemMission
        {
            public Transform _rootTrans;
            public UnityEngine.UI.Text text_title;
            public UnityEngine.UI.Text text_intro;
            public UnityEngine.UI.Text text_progress;
            public UnityEngine.UI.Slider hprogress;
            public UnityEngine.UI.Image img_diamond;
            public UnityEngine.UI.Image img_coin;
            public UnityEngine.UI.Image img_car;
            public UnityEngine.UI.Image img_car_icon;
            public UnityEngine.UI.Text text_reward_count;
            public AlnoLor.UI.LTPointHandlerForList btn_get;
            public AlnoLor.UI.LTPointHandlerForList btn_go;
            public UnityEngine.UI.Image btn_getted;
            public ArchieveListItemMission(GameObject obj)
            {
                _rootTrans = obj.transform;
                AlnoLor.UI.UISeeker seekUI = new AlnoLor.UI.UISeeker(_rootTrans);
                text_title = seekUI.SeekUI<UnityEngine.UI.Text>("*text_title" );
                text_intro = seekUI.SeekUI<UnityEngine.UI.Text>("*text_intro" );
                text_progress = seekUI.SeekUI<UnityEngine.UI.Text>("*text_progress" );
                hprogress = seekUI.SeekUI<UnityEngine.UI.Slider>("*hprogress" );
                img_diamond = seekUI.SeekUI<UnityEngine.UI.Image>("*img_diamond" );
                img_coin = seekUI.SeekUI<UnityEngine.UI.Image>("*img_coin" );
                img_car = seekUI.SeekUI<UnityEngine.UI.Image>("*img_car" );
                img_car_icon = seekUI.SeekUI<UnityEngine.UI.Image>("*img_car/*img_car_icon" );
                text_reward_count = seekUI.SeekUI<UnityEngine.UI.Text>("*text_reward_count" );
                btn_get = seekUI.SeekUI<AlnoLor.UI.LTPointHandlerForList>("*btn_get" );
                btn_go = seekUI.SeekUI<AlnoLor.UI.LTPointHandlerForList>("*btn_go" );
                btn_getted = seekUI.SeekUI<UnityEngine.UI.Image>("*btn_getted" );
            }
        }
    }
}
