/*
 * Shows a hint during the forced guide. The open parameter is an object array with the hint text
 * first and the animation name second. Closing the panel unpauses the guide, records the main
 * player as finished and forces it into FreeIdle.
 */
using AlnoLor;
using AlnoLor.UI;
using TMPro;
using UnityEngine;

namespace RaceGame
{
    public class UI_ForceGuideMediator : UIMediator<UI_ForceGuide>
    {
        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_ForceGuide", _OnOpenUI, false);
            _RegistMsgObj("CLOSE_UI_ForceGuide", _OnCloseUI, false);
        }

        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_ForceGuideData();
            }
            base._OnOpenUI(o);
        }

        protected override void _OnShowed()
        {
            base._OnShowed();

            var param = _openParam as object[];
            _ui.text_hint.text = param[0] as string;
            _ui.uiData.animData.PlayAnim(param[1] as string);
        }

        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();

            _ui.btn_close.onPointClick = _OnClickClose;
        }

        private void _OnClickClose()
        {
            // CloseUI is not awaited, so the game state below changes while the close is still in
            // progress.
            CloseUI();

            GlobalUnit.gameManager.isGuidePause = false;
            GlobalUnit.gameManager.PlayerFinished(GlobalUnit.gameManager.mainPlayer);
            GlobalUnit.gameManager.mainPlayer.AddForceChangeState(EPlayerState.FreeIdle);
        }
    }
}
