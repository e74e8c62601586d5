/*
 * Shows the user guide panel, creating its empty data on first open, and closes the panel when the
 * background image is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using AlnoLor;
using AlnoLor.UI;

namespace RaceGame
{
    public class UI_UserGuideMediator : UIMediator<UI_UserGuide>
    {
        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_UserGuide", _OnOpenUI);
            _RegistMsgObj("CLOSE_UI_UserGuide", _OnCloseUI);
        }

        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_UserGuideData();
            }
            base._OnOpenUI(o);
        }

        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();
            _ui.img_bg.onPointClick = _OnClickBG;
        }

        void _OnClickBG()
        {
            // CloseUI is not awaited, so the click only starts the close.
            CloseUI();
        }
    }
}
