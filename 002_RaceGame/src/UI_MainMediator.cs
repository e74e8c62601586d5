/*
 * Runs the main menu. First show wires the buttons and the name field and shows the banner. Each
 * show fills in the saved name and starts a one-second timer that refreshes the mission red dot;
 * closing removes that timer. Start either opens a try-skin offer chosen by _CheckShowTry or asks
 * the game manager to begin a match.
 */
using System;
using DG.Tweening;
using AlnoLor;
using AlnoLor.UI;
using TakoBoyStudios.Effects;
using TMPro;
using UnityEngine;

namespace RaceGame
{
    public class UI_MainMediator : UIMediator<UI_Main>
    {
        /// <summary>
        /// Stored so _OnClosed can remove the timer started in _OnShowed.
        /// </summary>
        private int _timerId;

        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_Main", _OnOpenUI, false);
            _RegistMsgObj("CLOSE_UI_Main", _OnCloseUI, false);
        }

        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_MainData();
            }
            base._OnOpenUI(o);
        }

        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();

            _ui.onClick_btn_start = _OnClickStart;
            _ui.btn_set.onPointClick = _OnClickSet;
            _ui.btn_car.onPointClick = _OnClickSkin;
            _ui.onClick_btn_mission = _OnClickMission;
            // The listener is added once on first show, so later shows do not add it again.
            _ui.input_name.onEndEdit.AddListener(_OnEndEdit);

            GlobalUnit.adManager.ShowBanner();
        }

        protected override void _OnShowed()
        {
            base._OnShowed();
            _ui.input_name.text = GlobalUnit.gameData.playerName;

            _timerId = LTTimeManager.instance.AddTimer(1f, _OnSeconds, -1);
        }

        private void _OnEndEdit(string str)
        {
            // Reads the field's text rather than the callback argument, and saves right away.
            GlobalUnit.gameData.playerName = _ui.input_name.text;
            GlobalUnit.SaveAllData();
        }

        private void _OnClickSkin()
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            LTEventCenter.SendNotify("OPEN_UI_Skin");
        }

        private void _OnClickSet()
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            LTEventCenter.SendNotify("OPEN_UI_Set");
        }

        private void _OnClickMission()
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            LTEventCenter.SendNotify("OPEN_UI_Mission");
        }

        /// <summary>
        /// Returns a car to offer for trial, or null to start normally. Nothing is counted before
        /// the guide is entered. After that, every start increments freeMatchCount. On reaching
        /// showTrySkinCount the count resets and the firstTryId car is offered if hadShowTrySkin is
        /// false. Otherwise, if a reward video is available, a weighted pick is made among locked
        /// cars that can be tried.
        /// </summary>
        private CarConfig _CheckShowTry()
        {
            if (!GlobalUnit.gameData.hadEnterForceGuide)
            {
                return null;
            }

            GlobalUnit.gameManager.freeMatchCount++;
            if (GlobalUnit.gameManager.freeMatchCount >= GlobalUnit.gameConfig.showTrySkinCount)
            {
                GlobalUnit.gameManager.freeMatchCount = 0;
                if (!GlobalUnit.gameData.hadShowTrySkin)
                {
                    return ConfigManager.instance.GetConfig<CarConfigConfig>().GetConfigById(GlobalUnit.gameConfig.firstTryId);
                }
                else
                {
                    if (GlobalUnit.adManager.IsRewardVideoAvaliable())
                    {
                        var tryList = new System.Collections.Generic.List<CarConfig>();
                        var carList = ConfigManager.instance.GetConfig<CarConfigConfig>().dataList;
                        int totalWeight = 0;
                        foreach(var carConfig in carList)
                        {
                            if (GlobalUnit.carManager.IsCarLocked(carConfig.id) && carConfig.can_try)
                            {
                                tryList.Add(carConfig);
                                totalWeight += carConfig.try_weight;
                            }
                        }
                        if (tryList.Count <= 0)
                        {
                            return null;
                        }
                        // Weighted pick: with weights 3, 1 and 6 the total is 10, so rand 0 to 2
                        // picks the first car, 3 picks the second, and 4 to 9 pick the third.
                        var rand = UnityEngine.Random.Range(0, totalWeight);
                        int currentWeight = 0;
                        for (int i = 0; i < tryList.Count; i++)
                        {
                            currentWeight += tryList[i].try_weight;
                            if (rand < currentWeight)
                            {
                                return tryList[i];
                            }
                        }
                        // Reached only when no entry matched, for example when every weight is
                        // zero and rand is 0.
                        return tryList[tryList.Count - 1];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                return null;
            }
        }

        private void _OnClickStart()
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            var newTry = _CheckShowTry();
            if (newTry != null)
            {
                LTEventCenter.SendNotifyObj("OPEN_UI_TrySkin", newTry);
            }
            else
            {
                // The second argument is true while the forced guide has not yet been entered.
                GlobalUnit.gameManager.ReadyStartGame(null, !GlobalUnit.gameData.hadEnterForceGuide);
            }
        }

        private void _UpdateMission()
        {
            // The red dot shows when either CheckNewArchieve or CheckNewMission returns true.
            var show = GlobalUnit.missionManager.CheckNewArchieve() || GlobalUnit.missionManager.CheckNewMission();
            _ui.img_red.gameObject.SetActive(show);
        }

        private void _OnSeconds()
        {
            _UpdateMission();
        }

        protected override void _OnClosed()
        {
            base._OnClosed();

            LTTimeManager.instance.RemoveTimer(_timerId);
        }
    }
}
