/*
 * Runs the daily mission and achievement screen, where one view shows either tab depending on
 * isDailyShow. Opening reloads both lists from the mission manager and starts on the daily tab.
 * The tab buttons flip the flag, refresh and scroll to the top. Jump and claim clicks arrive as
 * messages carrying the row index into the current list. Claiming grants the reward, refreshes,
 * then sends a coin or diamond collect message with the row's RectTransform and a callback that
 * reloads that list. Closing saves all game data.
 */
using System;
using AlnoLor.UI;
using AlnoLor;
using UnityEngine;
using AB;
using TableEntityCfg;
using DG.Tweening;

namespace RaceGame
{
    /// <summary>
    /// 每日任务界面UI中介者
    /// </summary>
    public class UI_MissionMediator : UIMediator<UI_Mission>
    {
        /// <summary>
        /// 注册消息
        /// </summary>
        protected override void _OnRegistMsg()
        {
            // 界面消息
            _RegistMsgObj(UI_Mission.OPEN_ID, _OnOpenUI);// 打开界面
            _RegistMsgObj(UI_Mission.CLOSE_ID, _OnCloseUI);// 关闭界面
            // 内部消息
            _RegistTempMsg(EventIds.CLICK_JUMP_DAILY, _OnClickJumpDaily);// 点击跳转按钮
            _RegistTempMsg(EventIds.CLICK_GET_DAILY, _OnClickGetDaily);// 点击领取按钮
            _RegistTempMsg(EventIds.CLICK_JUMP_ARCHIEVE, _OnClickJumpArchieve);
            _RegistTempMsg(EventIds.CLICK_GET_ARCHIEVE, _OnClickGetArchieve);
        }

        /// <summary>
        /// 打开界面
        /// </summary>
        /// <param name="o"></param>
        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_MissionData();
            }
            // Every open starts on the daily tab, whatever tab was shown last time.
            _ui.referData.isDailyShow = true;
            _ui.referData.dailyMission = GlobalUnit.missionManager.GetMissionList();
            _ui.referData.archieveList = GlobalUnit.missionManager.GetArchieveList();
            base._OnOpenUI(o);
        }

        /// <summary>
        /// 当界面开始显示时
        /// </summary>
        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();
            // The button handlers are bound on first show only, so they are assigned once rather
            // than on every show.
            _ui.onClick_btn_close = _OnClickClose;
            _ui.onClick_btn_achieve = _OnClickArchieve;
            _ui.onClick_btn_daily = _OnClickDaily;
        }

        protected override void _OnShowed()
        {
            base._OnShowed();
            // Each show resets the list to the top.
            _ui.ScrollToTop();
        }

        protected override void _OnClosed()
        {
            base._OnClosed();
            // Saving here writes out any changes made while the screen was open.
            GlobalUnit.SaveAllData();
        }

        private void _OnClickClose()
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            base.CloseUI();
        }

        private void _OnClickArchieve()
        {
            _ui.referData.isDailyShow = false;
            _ui.Refresh();
            _ui.ScrollToTop();
        }

        private void _OnClickDaily()
        {
            _ui.referData.isDailyShow = true;
            _ui.Refresh();
            _ui.ScrollToTop();
        }

        /// <summary>
        /// Index is a position in archieveList. Jump types 0 and 3 do nothing, type 1 only closes,
        /// and type 2 opens the skin screen.
        /// </summary>
        private async void _OnClickJumpArchieve(int index)
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            ArchieveConfig archieve = _ui.referData.archieveList[index];
            switch (archieve.jump_type)
            {
                case 0:
                    break;
                case 1:
                    base.CloseUI();
                    break;
                case 2:
                    // Awaiting the close means the skin screen opens only after this screen has
                    // finished closing.
                    await base.CloseUI();
                    LTEventCenter.SendNotify(UI_Skin.OPEN_ID);
                    break;
                case 3:
                    break;
            }
        }

        private void _OnClickGetArchieve(int index)
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            ArchieveConfig archieve = _ui.referData.archieveList[index];
            GlobalUnit.missionManager.GetReward(archieve);
            // The row's GameObject provides the RectTransform that is sent with the collect
            // message.
            GameObject go = _ui.archieve_list.GetItemByIndex(index);
            _ui.Refresh();
            // Only Coin and Diamond send a collect message, so only those rewards reload the list
            // through _DoRefreshArchieve afterwards; any other type gets just the Refresh above.
            switch ((EArchieveRewardType)archieve.reward_type)
            {
                case EArchieveRewardType.Coin:
                    LTEventCenter.SendNotifyObj(EventIds.COLLECT_COINS, new object[] { go.GetComponent<RectTransform>(), new Action(_DoRefreshArchieve) });
                    break;
                case EArchieveRewardType.Diamond:
                    LTEventCenter.SendNotifyObj(EventIds.COLLECT_DIAMONDS, new object[] { go.GetComponent<RectTransform>(), new Action(_DoRefreshArchieve) });
                    break;
            }
        }

        private async void _OnClickJumpDaily(int index)
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            MissionConfig mission = _ui.referData.dailyMission[index];
            switch (mission.jump_type)
            {
                case 0:// 不跳转
                    break;
                case 1:// 跳到地图
                    base.CloseUI();
                    break;
                case 2:// 跳到皮肤
                    await base.CloseUI();
                    LTEventCenter.SendNotify(UI_Skin.OPEN_ID);
                    break;
                case 3:// 看广告
                    // The ad is shown only when a reward video is available; otherwise a toast is
                    // opened instead. A completed video only refreshes the view, and a skipped one
                    // does nothing.
                    if (GlobalUnit.adManager.IsRewardVideoAvaliable())
                    {
                        GlobalUnit.adManager.ShowRewardVideo(_OnRewarded, _OnSkipped);
                    }
                    else
                    {
                        LTEventCenter.SendNotify(UI_Toast.OPEN_ID, "拉取视频广告失败");
                    }
                    break;
            }
        }

        private void _OnRewarded()
        {
            _ui.Refresh();
        }

        private void _OnSkipped()
        {
        }

        private void _OnClickGetDaily(int index)
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            MissionConfig mission = _ui.referData.dailyMission[index];
            GlobalUnit.missionManager.GetReward(mission);
            GameObject go = _ui.daily_list.GetItemByIndex(index);
            _ui.Refresh();
            // Daily rewards are cast to the same reward enum as achievements, and they follow the
            // same Coin/Diamond rule.
            switch ((EArchieveRewardType)mission.reward_type)
            {
                case EArchieveRewardType.Coin:
                    LTEventCenter.SendNotifyObj(EventIds.COLLECT_COINS, new object[] { go.GetComponent<RectTransform>(), new Action(_DoRefreshMission) });
                    break;
                case EArchieveRewardType.Diamond:
                    LTEventCenter.SendNotifyObj(EventIds.COLLECT_DIAMONDS, new object[] { go.GetComponent<RectTransform>(), new Action(_DoRefreshMission) });
                    break;
            }
        }

        private void _DoRefreshArchieve()
        {
            // This reloads from the manager instead of only refreshing, so the list reflects the
            // claim.
            _ui.referData.archieveList = GlobalUnit.missionManager.GetArchieveList();
            _ui.Refresh();
        }

        private void _DoRefreshMission()
        {
            // This reloads the daily list from the manager after the collect message calls back,
            // so the list reflects the claim.
            _ui.referData.dailyMission = GlobalUnit.missionManager.GetMissionList();
            _ui.Refresh();
        }
    }
}
