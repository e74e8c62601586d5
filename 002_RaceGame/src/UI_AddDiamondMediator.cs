/*
 * Runs the diamond reward panel. Open and close arrive as messages, and the first show wires the
 * buttons and writes the reward range. While the panel is shown, a per-frame callback switches
 * between a cooldown countdown, a loading state and a live watch-ad button. A completed reward
 * video adds a random diamond amount, saves it, plays the collect effect from the button and
 * closes the panel. It also stores the reward time, which restarts the cooldown.
 */
using AlnoLor;
using AlnoLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RaceGame
{
    public class UI_AddDiamondMediator : UIMediator<UI_AddDiamond>
    {
        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_AddDiamond", _OnOpenUI, false);
            _RegistMsgObj("CLOSE_UI_AddDiamond", _OnCloseUI, false);
        }

        protected override void _OnOpenUI(object o)
        {
            // The data object is created only on the first open; later opens reuse it.
            if (_ui.referData == null)
            {
                _ui.referData = new UI_AddDiamondData();
            }
            base._OnOpenUI(o);
        }

        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();

            // This runs once on first show, because the handlers and the range text stay the same
            // across openings.
            _ui.onClick_btn_close = _OnClickClose;
            _ui.text_intro.text = string.Format("随机获得{0}-{1}钻石", GlobalUnit.gameConfig.adRewardDiamondMin, GlobalUnit.gameConfig.adRewardDiamondMax);
            _ui.onClick_btn_watchad = _OnClickWatchAd;
        }

        private void _UpdateUI()
        {
            var passSeconds = Time.time - _lastWatchTime;
            // Example: with a 300 second idle time and 125.4 seconds since the last reward,
            // FloorToInt(174.6) gives 174, which is shown as 00:02:54.
            int remainSeconds = Mathf.FloorToInt(GlobalUnit.gameConfig.adIldeTime - passSeconds);
            if (remainSeconds > 0)
            {
                _ui.text_time.gameObject.SetActive(true);
                _ui.btn_watchad.gameObject.SetActive(false);
                _ui.text_loading.gameObject.SetActive(false);
                _ui.btn_watchad_disable.gameObject.SetActive(true);

                var min = Mathf.FloorToInt(remainSeconds / 60.0f);
                var second = remainSeconds % 60;
                // Argument 0 is seconds and argument 1 is minutes, so the format places minutes
                // before seconds.
                _ui.text_time.text = string.Format("00:{1:D2}:{0:D2}", second, min);
            }
            else
            {
                _ui.text_time.gameObject.SetActive(false);
                // Once the cooldown is over, the ad manager decides what shows: the live button if
                // a video is ready, otherwise the loading text and the disabled button.
                if (GlobalUnit.adManager.IsRewardVideoAvaliable())
                {
                    _ui.btn_watchad.gameObject.SetActive(true);
                    _ui.text_loading.gameObject.SetActive(false);
                    _ui.btn_watchad_disable.gameObject.SetActive(false);
                }
                else
                {
                    _ui.btn_watchad.gameObject.SetActive(false);
                    _ui.text_loading.gameObject.SetActive(true);
                    _ui.btn_watchad_disable.gameObject.SetActive(true);
                }
            }
        }

        protected override void _OnShowed()
        {
            base._OnShowed();

            // The hook is added on every show and removed in _OnClosed, so the countdown only runs
            // while the panel is visible.
            MonoHelper.instance.AddAction(EActionType.Update, _OnUpdate);
        }

        protected override void _OnClosed()
        {
            base._OnClosed();

            MonoHelper.instance.RemoveAction(EActionType.Update, _OnUpdate);
        }

        private void _OnUpdate()
        {
            _UpdateUI();
        }

        private void _OnClickClose()
        {
            CloseUI();
        }

        private void _OnClickWatchAd()
        {
            GlobalUnit.adManager.ShowRewardVideo(_OnReward, null);
        }

        private void _OnReward()
        {
            _lastWatchTime = Time.time;
            // Unity's integer Random.Range excludes its upper bound, so the +1 lets the configured
            // maximum be rolled.
            int rewardCount = Random.Range(GlobalUnit.gameConfig.adRewardDiamondMin, GlobalUnit.gameConfig.adRewardDiamondMax + 1);
            GlobalUnit.gameData.diamondCount += rewardCount;
            GlobalUnit.SaveAllData();
            LTEventCenter.SendNotifyObj("COLLECT_DIAMONDS", new object[]
            {
                _ui.btn_watchad.GetComponent<RectTransform>(),
                null,
            });

            CloseUI();
        }

        /// <summary>
        /// This starts far in the past, so the first open finds the cooldown already over unless
        /// the idle time exceeds ten thousand seconds plus Time.time.
        /// </summary>
        private float _lastWatchTime = -10000;
    }
}
