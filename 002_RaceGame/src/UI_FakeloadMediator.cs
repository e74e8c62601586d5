/*
 * Registers the open and close messages for this panel and creates its data object on first open;
 * it has no other behavior.
 */
using AlnoLor.UI;

namespace RaceGame
{
    public class UI_FakeloadMediator : UIMediator<UI_Fakeload>
    {
        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_Fakeload", _OnOpenUI, false);
            _RegistMsgObj("CLOSE_UI_Fakeload", _OnCloseUI, false);
        }

        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_FakeloadData();
            }
            base._OnOpenUI(o);
        }
    }
}
