/*
 * Shows the loading panel. Loaders send integer progress through REFRESH_UI_Load, and each frame
 * eases the bar toward that value. A random tip from the load config is shown and swapped after
 * noticeSwitchTime. The tips are read once on first show, which is also when the startup logo
 * closes.
 */
using AlnoLor;
using AlnoLor.UI;
using UnityEngine;

namespace RaceGame
{
    public class UI_LoadMediator : UIMediator<UI_Load>
    {
        private float _targetProgress;

        private float _remainTime;
        private string[] _notice_list;
        private int _cacheId;

        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_Load", _OnOpenUI, false);
            _RegistMsgObj("CLOSE_UI_Load", _OnCloseUI, false);

            // The value sent is a percentage; _OnUpdate divides it by 100 for the bar.
            _RegistMsg<int>("REFRESH_UI_Load", _UpdateProgress, false);
        }

        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_LoadData();
            }
            base._OnOpenUI(o);
        }

        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();

            UILogo.instance.CloseLogo();

            var list = ConfigManager.instance.GetConfig<LoadConfigConfig>().dataList;
            _notice_list = new string[list.Count];
            for (int index = 0; index < _notice_list.Length; index++)
            {
                _notice_list[index] = list[index].notice_str;
            }
        }

        protected override void _OnShowed()
        {
            base._OnShowed();

            _ui.hprogress_load.value = 0;

            MonoHelper.instance.AddAction(EActionType.Update, _OnUpdate);

            _remainTime = GlobalUnit.gameConfig != null ? GlobalUnit.gameConfig.noticeSwitchTime : 0; // 首次启动时配置尚在加载
            _cacheId = Random.Range(0, _notice_list.Length);
            _ui.text_tip.text = _notice_list[_cacheId];
        }

        protected override void _OnClosed()
        {
            base._OnClosed();

            MonoHelper.instance.RemoveAction(EActionType.Update, _OnUpdate);
        }

        private void _OnUpdate()
        {
            var targetProgress = _targetProgress / 100.0f;
            // Each frame closes half of the remaining gap; moving from 0 toward 0.8, the bar reads
            // 0.4, then 0.6, then 0.7.
            _ui.hprogress_load.value = Mathf.Lerp(_ui.hprogress_load.value, targetProgress, 0.5f);

            _remainTime -= Time.deltaTime;
            // Until the config exists the timer just keeps going negative, so the first tip change
            // happens on the first frame after the config loads.
            if (_remainTime < 0 && GlobalUnit.gameConfig != null)
            {
                _remainTime = GlobalUnit.gameConfig.noticeSwitchTime;
                var newId = Random.Range(0, _notice_list.Length);
                // Rerolls until the tip differs from the current one, but only when there is more
                // than one tip.
                while (newId == _cacheId && _notice_list.Length > 1)
                {
                    newId = Random.Range(0, _notice_list.Length);
                }
                _cacheId = newId;
                _ui.text_tip.text = _notice_list[_cacheId];
            }
        }

        private void _UpdateProgress(int progress)
        {
            _targetProgress = progress;
        }
    }
}
