/*
 * Shows the race result panel. Each show branches on whether the main player finished. A finish
 * updates counters, missions, the level and the best time, and picks the coin reward by rank. A
 * non-finish shows the distance covered and a fixed reward. The player then takes the plain reward
 * or watches a video for triple. Either path runs the coin effect, whose callback tears down the
 * race scene and returns to the main panel.
 */
using AlnoLor;
using AlnoLor.UI;
using UnityEngine;

namespace RaceGame
{
    public class UI_EndMediator : UIMediator<UI_End>
    {
        /// <summary>
        /// Set in _OnShowed; read by the display, by the ad tripling and by both claim paths.
        /// </summary>
        private int _rewardCoin;
        /// <summary>
        /// True from the moment a claim starts; it is cleared on each show and when a reward video
        /// is skipped, and it keeps a second claim from starting.
        /// </summary>
        private bool _blockUI;

        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_End", _OnOpenUI, false);
            _RegistMsgObj("CLOSE_UI_End", _OnCloseUI, false);
        }

        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_EndData();
            }
            base._OnOpenUI(o);
        }

        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();

            _ui.btn_get.onPointClick = _OnClickNormalGet;
            _ui.btn_watchad.onPointClick = _OnClickWatchAD;
        }

        protected override void _OnShowed()
        {
            base._OnShowed();

            var player = GlobalUnit.gameManager.mainPlayer;
            var road = GlobalUnit.gameManager.roadManager.config;
            if (player.isFinished)
            {
                // Sent only on a finish during the forced guide before the guide is marked
                // entered; the level finish and fail events below are sent only outside the guide.
                if (!GlobalUnit.gameData.hadEnterForceGuide &&
                    GlobalUnit.gameManager.isForceGuide)
                {
                    Umeng.Analytics.Event("FIRST_START_GAME");
                }
                GlobalUnit.gameData.finishMatchCount++;
                // Rank 1 is the champion; ranks 1 to 3 also count toward the top-three mission.
                var isChampion = player.moveInfo.rankCount == 1;
                if (player.moveInfo.rankCount <= 3)
                {
                    GlobalUnit.missionManager.RecordMissionCount(EMissionType.WinMatch3rd);
                }
                if (isChampion)
                {
                    if (GlobalUnit.gameData.hadEnterForceGuide &&
                    !GlobalUnit.gameManager.isForceGuide)
                    {
                        Umeng.Analytics.Event("FINISH_LEVEL", GlobalUnit.gameData.currentLevelId.ToString());
                    }
                    // Only a win calls this; during the guide it marks the guide as entered
                    // instead of advancing the level.
                    _AddLevelId();
                    GlobalUnit.gameData.chapionCount++;
                    _ui.img_title_win.gameObject.SetActiveEx(true);
                    _ui.img_title_lose.gameObject.SetActiveEx(false);
                    GlobalUnit.audioManager.PlayOneShot(AudioDefine.success_audio);
                }
                else
                {
                    if (GlobalUnit.gameData.hadEnterForceGuide &&
                    !GlobalUnit.gameManager.isForceGuide)
                    {
                        Umeng.Analytics.Event("FAILED_LEVEL", GlobalUnit.gameData.currentLevelId.ToString());
                    }
                    _ui.img_title_win.gameObject.SetActiveEx(false);
                    _ui.img_title_lose.gameObject.SetActiveEx(true);
                    GlobalUnit.audioManager.PlayOneShot(AudioDefine.lose_audio);
                }

                var index = player.moveInfo.rankCount - 1;
                // Ranks past the end of the reward table reuse the last entry. With five entries,
                // rank 7 gives index 6, so reward_coins[4] is used.
                if (index >= road.reward_coins.Length)
                {
                    _rewardCoin = road.reward_coins[road.reward_coins.Length - 1];
                }
                else
                {
                    _rewardCoin = road.reward_coins[index];
                }
                _UpdateRewardCoin();
                

                _ui.text_rank.text = string.Format("第{0}名", player.moveInfo.rankCount);
                _ui.text_current_score.text = string.Format("{0}:<color=\"#ff160b\">{1:F3}</color>秒", road.name, player.moveInfo.useTime);
                float fastTime = GlobalUnit.gameData.ReadFastTime(road.road_type);
                //本局更快时显示本局成绩
                _ui.text_best_score.text = string.Format("最佳成绩:{0:F3}秒", Mathf.Min(fastTime, player.moveInfo.useTime));
                _ui.text_best_score.gameObject.SetActiveEx(true);

                // Only a strictly faster run replaces the stored time, and it is written to disk
                // by the SaveAllData call at the end of the method.
                if (player.moveInfo.useTime < fastTime)
                {
                    GlobalUnit.gameData.SetFastTime(road.road_type, player.moveInfo.useTime);
                }
            }
            else
            {
                if (GlobalUnit.gameData.hadEnterForceGuide &&
                    !GlobalUnit.gameManager.isForceGuide)
                {
                    Umeng.Analytics.Event("FAILED_LEVEL", GlobalUnit.gameData.currentLevelId.ToString());
                }
                _ui.img_title_win.gameObject.SetActiveEx(false);
                _ui.img_title_lose.gameObject.SetActiveEx(true);
                _ui.text_rank.text = string.Format("未完成");
                // Shows moveDistance over totalLength times 100 with no decimals; for example, 450
                // of 1000 shows 45%.
                _ui.text_current_score.text = string.Format(
                    "已完成:<color=\"#ff160b\">{0:F0}%</color>",
                    player.moveInfo.moveDistance / GlobalUnit.gameManager.roadManager.totalLength * 100);
                float fastTime = GlobalUnit.gameData.ReadFastTime(road.road_type);
                _ui.text_best_score.text = string.Format("最佳成绩:{0:F3}秒", fastTime);
                // Unfinished runs get the fixed failure reward from the game config, whatever the
                // distance.
                _rewardCoin = GlobalUnit.gameConfig.failedRewardCount;
                _UpdateRewardCoin();
                GlobalUnit.audioManager.PlayOneShot(AudioDefine.lose_audio);
            }

            
            _blockUI = false;
            // Saves the counters, level id, guide flag and best time changed above in a single
            // write.
            GlobalUnit.SaveAllData();
        }

        private void _UpdateRewardCoin()
        {
            _ui.text_coin.text = GameUtils.GetCoinStr(_rewardCoin);
            _ui.text_reward_coin.text = GameUtils.GetCoinStr(_rewardCoin);
            // Below the configured minimum the ad button is hidden, so the reward can only be
            // taken plainly. Otherwise the button shows the tripled amount, so 200 becomes 600.
            if (_rewardCoin < GlobalUnit.gameConfig.minAdRewardCoinCount)
            {
                _ui.btn_watchad.gameObject.SetActive(false);
            }
            else
            {
                _ui.text_ad_reward_coin.text = GameUtils.GetCoinStr(_rewardCoin * 3);
                _ui.btn_watchad.gameObject.SetActive(true);
            }
        }
        
        private static void _AddLevelId()
        {
            // During the forced guide the level does not advance; the guide is only marked as
            // entered.
            if (GlobalUnit.gameManager.isForceGuide)
            {
                GlobalUnit.gameData.hadEnterForceGuide = true;
                return;
            }
            GlobalUnit.gameData.currentLevelId++;
            var roadList = ConfigManager.instance.GetConfig<RoadConfigConfig>().dataList;
            // The wrap point is the id of the last road config entry. With a last id of 20,
            // finishing level 20 gives 21, which resets to 1.
            var level = roadList[roadList.Count - 1].id;
            if (GlobalUnit.gameData.currentLevelId > level)
            {
                GlobalUnit.gameData.currentLevelId = 1;
            }
        }

        private void _OnClickWatchAD()
        {
            if (_blockUI)
            {
                return;
            }
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);

            if (GlobalUnit.adManager.IsRewardVideoAvaliable())
            {
                // Further clicks stay blocked until the video reports either a reward or a skip.
                _blockUI = true;
                GlobalUnit.adManager.ShowRewardVideo(_OnReward, _OnSkipped);
            }
            else
            {
                LTEventCenter.SendNotify("OPEN_UI_Toast", "拉取视频广告失败");
            }
        }

        private void _OnSkipped()
        {
            _blockUI = false;

            LTEventCenter.SendNotify("OPEN_UI_Toast", "点击跳过无法获得奖励");
        }

        private void _OnReward()
        {
            // Grants three times the shown reward. The COLLECT_COINS payload holds the start
            // rectangle for the effect and the callback to run when it ends.
            GlobalUnit.gameData.coinCount += _rewardCoin * 3;

            LTEventCenter.SendNotifyObj("COLLECT_COINS", new object[]
            {
                _ui.btn_watchad.GetComponent<RectTransform>(),
                (System.Action)_SwitchToMain,
            });
        }

        private void _OnClickNormalGet()
        {
            if (_blockUI)
            {
                return;
            }
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);

            _blockUI = true;
            GlobalUnit.gameData.coinCount += _rewardCoin;
            // With nothing to collect there is no coin effect, so the panel goes straight back to
            // the main scene.
            if (_rewardCoin == 0)
            {
                _SwitchToMain();
                return;
            }

            LTEventCenter.SendNotifyObj("COLLECT_COINS", new object[]
            {
                _ui.btn_get.GetComponent<RectTransform>(),
                (System.Action)_SwitchToMain,
            });
        }

        /// <summary>
        /// The order matters. The panel closes, then the loading panel covers the scene rebuild,
        /// and data (including the claimed coins) is saved once the display scene is ready. The
        /// loading panel closes only after the main panel opens.
        /// </summary>
        private async void _SwitchToMain()
        {
            await CloseUI();
            LTEventCenter.SendNotify("OPEN_UI_Load");

            GlobalUnit.gameManager.ClearScene();
            await GlobalUnit.gameManager.CreateDisplayScene();
            GlobalUnit.SaveAllData();

            LTEventCenter.SendNotify("OPEN_UI_Main");
            LTEventCenter.SendNotify("CLOSE_UI_Load");
        }
    }
}
