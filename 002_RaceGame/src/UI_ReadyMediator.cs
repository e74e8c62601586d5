/*
 * Shows the ready screen and closes it by itself. Each time it is shown, it waits for the enter
 * time from the view's animation data and then closes.
 */
using System;
using AlnoLor.UI;
using AlnoLor;
using UnityEngine;
using DG.Tweening;

namespace RaceGame
{
    /// <summary>
    /// 准备开始界面UI中介者
    /// </summary>
    public class UI_ReadyMediator : UIMediator<UI_Ready>
    {
        /// <summary>
        /// 注册消息
        /// </summary>
        protected override void _OnRegistMsg()
        {
            // 界面消息
            _RegistMsgObj(UI_Ready.OPEN_ID, _OnOpenUI);// 打开界面
            _RegistMsgObj(UI_Ready.CLOSE_ID, _OnCloseUI);// 关闭界面
        }

        /// <summary>
        /// 打开界面
        /// </summary>
        /// <param name="o"></param>
        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_ReadyData();
            }
            base._OnOpenUI(o);
        }

        protected override void _OnShowed()
        {
            base._OnShowed();
            _AutoClose();
        }

        /// <summary>
        /// The caller does not await this, so showing finishes at once and the close happens after
        /// the delay.
        /// </summary>
        private async void _AutoClose()
        {
            await Awaiters.Seconds(_ui.uiData.animData.enterTime);
            base.CloseUI();
        }
    }
}
