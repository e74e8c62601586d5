/*
 * Shows a countdown after the first racer finishes. The count is derived each frame from the match
 * time elapsed since that finish, and the number is redrawn only when its integer value changes.
 */
using AlnoLor;
using AlnoLor.UI;
using UnityEngine;

namespace RaceGame {
    public class UI_EndNoticeMediator : UIMediator<UI_EndNotice>
    {
        private int _currentCount;

        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_EndNotice", _OnOpenUI, false);
            _RegistMsgObj("CLOSE_UI_EndNotice", _OnCloseUI, false);
        }

        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_EndNoticeData();
            }
            base._OnOpenUI(o);
        }

        protected override void _OnShowed()
        {
            base._OnShowed();

            // Example: with endNoticeTime 10 and 2.5 seconds since the first finish, CeilToInt
            // gives 3 and the count is 8. At exactly zero seconds elapsed the count is 11.
            _currentCount = GlobalUnit.gameConfig.endNoticeTime -
                Mathf.CeilToInt(GlobalUnit.gameManager.passTime - GlobalUnit.gameManager.firstFinishTime) + 1;
            _ui.text_time.text = _currentCount.ToString();
            MonoHelper.instance.AddAction(EActionType.Update, _OnUpdate);
        }

        protected override void _OnClosed()
        {
            base._OnClosed();

            MonoHelper.instance.RemoveAction(EActionType.Update, _OnUpdate);
        }

        private void _OnUpdate()
        {
            var count = GlobalUnit.gameConfig.endNoticeTime -
                Mathf.CeilToInt(GlobalUnit.gameManager.passTime - GlobalUnit.gameManager.firstFinishTime) + 1;
            // Comparing against the cached value avoids rebuilding the text on every frame.
            if (count != _currentCount)
            {
                _currentCount = count;
                _ui.text_time.text = _currentCount.ToString();
            }
        }
    }
}
