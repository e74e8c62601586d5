/*
 * Shows a short message. The open argument is read as a string and written to the hint text on
 * show, and a timer with value 1 then closes the screen.
 */
using AlnoLor.UI;
using AlnoLor;
using UnityEngine;
using DG.Tweening;

namespace RaceGame
{
    /// <summary>
    /// 漂浮界面UI中介者
    /// </summary>
    public class UI_ToastMediator : UIMediator<UI_Toast>
    {
        /// <summary>
        /// 注册消息
        /// </summary>
        protected override void _OnRegistMsg()
        {
            // 界面消息
            _RegistMsgObj(UI_Toast.OPEN_ID, _OnOpenUI);// 打开界面
            _RegistMsgObj(UI_Toast.CLOSE_ID, _OnCloseUI);// 关闭界面
        }

        /// <summary>
        /// 打开界面
        /// </summary>
        /// <param name="o"></param>
        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_ToastData();
            }
            // If the argument is not a string, "as" gives null and the hint shows no text.
            _ui.referData.toastStr = o as string;
            base._OnOpenUI(o);
        }

        /// <summary>
        /// 当界面开始显示时
        /// </summary>
        protected override void _OnShowed()
        {
            base._OnShowed();
            _ui.text_hint.text = _ui.referData.toastStr;

            // Every show adds its own timer, and each timer calls _DoClose when it fires.
            LTTimeManager.instance.AddTimer(1, _DoClose);
        }

        private void _DoClose()
        {
            base.CloseUI();
        }
    }
}
