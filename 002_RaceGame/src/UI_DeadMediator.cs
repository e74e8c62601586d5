/*
 * Shows the death panel. Each show enables rebirth only when the diamonds cover the cost, and
 * starts a one-shot timer as long as the enter animation. When that timer fires, the panel closes
 * itself and the end panel opens. The player can instead pay to rejoin the race, or skip straight
 * to the end panel.
 */
using AlnoLor;
using AlnoLor.UI;

namespace RaceGame
{
    public class UI_DeadMediator : UIMediator<UI_Dead>
    {
        /// <summary>
        /// False while shown and set true in _OnClosed, so a timer started before the close does
        /// nothing when it later fires.
        /// </summary>
        private bool _isClosed;

        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_Dead", _OnOpenUI, false);
            _RegistMsgObj("CLOSE_UI_Dead", _OnCloseUI, false);
        }

        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_DeadData();
            }
            base._OnOpenUI(o);
        }

        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();

            _ui.onClick_btn_reborn = _OnClickReborn;
            _ui.text_continue.onPointClick = _OnClickContinue;
        }

        protected override void _OnShowed()
        {
            base._OnShowed();

            _ui.btn_reborn.interactable = GlobalUnit.gameConfig.rebornCost <= GlobalUnit.gameData.diamondCount;
            var delay = AnimatorEx.GetClipLength(_ui.uiData.animData.animator, _ui.uiData.animData.enterName);
            _isClosed = false;
            // The last argument of 1 makes the timer fire a single time.
            LTTimeManager.instance.AddTimer(delay, _OnTimeEnd, 1);
        }

        protected override void _OnClosed()
        {
            base._OnClosed();

            _isClosed = true;
        }

        private async void _OnTimeEnd()
        {
            if (_isClosed)
            {
                return;
            }
            await CloseUI();
            GlobalUnit.gameManager.OpenEndPanel();
        }

        private async void _OnClickReborn()
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            // Once match time has run out, rebirth is refused with a toast and the diamonds are
            // left untouched.
            if (GlobalUnit.gameManager.isTimeOut)
            {
                LTEventCenter.SendNotify("OPEN_UI_Toast", "游戏已结束");
                return;
            }
            // The cost is taken and saved before Reborn runs and before the panel closes.
            GlobalUnit.gameData.diamondCount -= GlobalUnit.gameConfig.rebornCost;
            GlobalUnit.SaveAllData();
            LTEventCenter.SendNotify(EventIds.UPDATE_TOPINFO);
            GlobalUnit.gameManager.Reborn();

            await CloseUI();
            LTEventCenter.SendNotify("OPEN_UI_Fight");
            // If another racer has already finished, the end countdown notice opens again
            // alongside the fight panel.
            if (GlobalUnit.gameManager.hasFinishedPlayer)
            {
                LTEventCenter.SendNotify("OPEN_UI_EndNotice");
            }
        }

        private async void _OnClickContinue()
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            await CloseUI();
            GlobalUnit.gameManager.OpenEndPanel();
        }
    }
}
