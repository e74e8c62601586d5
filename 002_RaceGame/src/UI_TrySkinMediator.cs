/*
 * Shows a trial offer for one car and then starts the race either with that car or with no car.
 * The CarConfig arrives as the open payload and is kept in _tryCarConfig. _OnShowed uses it to
 * fill the stats, skill and unlock hint, and the reward path reads it after the panel has closed.
 * Choosing to try closes the panel, then plays a reward video when one is available and otherwise
 * grants the trial at once; closing starts the race with no car.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using AlnoLor;
using AlnoLor.UI;

namespace RaceGame
{
    public class UI_TrySkinMediator : UIMediator<UI_TrySkin>
    {
        CarConfig _tryCarConfig;

        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_TrySkin", _OnOpenUI);
            _RegistMsgObj("CLOSE_UI_TrySkin", _OnCloseUI);
        }

        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_TrySkinData();
            }
            _tryCarConfig = o as CarConfig;
            base._OnOpenUI(o);
        }
        
        protected override void _OnShowed()
        {
            base._OnShowed();
            _ui.img_icon.AsyncSet(_tryCarConfig.icon_path);
            _ui.text_speed.text = string.Format("速度 {0}", _tryCarConfig.speed_display);
            _ui.text_control.text = string.Format("操控 {0}", _tryCarConfig.control_display);
            _ui.text_weight.text = string.Format("碰撞 {0}", _tryCarConfig.weight_display);
            _ui.text_energy.text = string.Format("续航 {0}", _tryCarConfig.energy_display);
            // When no skill config matches skill_id, the skill icon and text are hidden.
            var skillCfg = ConfigManager.instance.GetConfig<SkillConfigConfig>().GetConfigById(_tryCarConfig.skill_id);
            if (skillCfg != null)
            {
                _ui.img_skill_icon.AsyncSet(skillCfg.icon_path);
                _ui.text_skill.text = skillCfg.intro;
                _ui.img_skill_icon.gameObject.SetActive(true);
                _ui.text_skill.gameObject.SetActive(true);
            }
            else
            {
                _ui.img_skill_icon.gameObject.SetActive(false);
                _ui.text_skill.gameObject.SetActive(false);
            }

            // A try_get_count of zero or less shows no hint; otherwise the hint shows the
            // remaining tries, for example 3 required with 1 recorded gives 2.
            if(_tryCarConfig.try_get_count <= 0)
            {
                _ui.text_hint.gameObject.SetActive(false);
            }
            else
            {
                int haveTime = GlobalUnit.carManager.GetCarTryCount(_tryCarConfig.id);
                int leftTime = _tryCarConfig.try_get_count - haveTime;
                _ui.text_hint.text = string.Format("再试用<color=\"red\">{0}</color>次，永久解锁该赛车", leftTime);
                _ui.text_hint.gameObject.SetActive(true);
            }

            // Records in game data that the trial panel has been shown at least once.
            if (GlobalUnit.gameData.hadShowTrySkin == false)
            {
                GlobalUnit.gameData.hadShowTrySkin = true;
            }
        }

        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();
            _ui.onClick_btn_close = _OnClickClose;
            _ui.onClick_btn_try = _OnClickTry;
        }

        async void _OnClickTry()
        {
            // The panel finishes closing before the ad plays or the race starts.
            await CloseUI();
            if (GlobalUnit.adManager.IsRewardVideoAvaliable())
            {
                GlobalUnit.adManager.ShowRewardVideo(_OnRewarded, _OnSkipAd);
            }
            else
            {
                _OnRewarded();
            }
        }

        void _OnSkipAd()
        {
            // A skipped ad only shows a toast; the race is not started.
            LTEventCenter.SendNotify("OPEN_UI_Toast", "跳过广告无法获得奖励");
        }

        void _OnRewarded()
        {
            // The second argument is true while hadEnterForceGuide is still false.
            GlobalUnit.gameManager.ReadyStartGame(_tryCarConfig, !GlobalUnit.gameData.hadEnterForceGuide);

            // Only cars with a positive try_get_count record a try, which feeds the count that
            // _OnShowed subtracts from.
            if (_tryCarConfig.try_get_count > 0)
            {
                GlobalUnit.carManager.RecordTryCount(_tryCarConfig.id);
            }
        }

        async void _OnClickClose()
        {
            await CloseUI();
            GlobalUnit.gameManager.ReadyStartGame(null, !GlobalUnit.gameData.hadEnterForceGuide);
        }
    }
}
