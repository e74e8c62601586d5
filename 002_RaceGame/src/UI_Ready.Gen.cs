/*
 * Binds the ready screen as a system view at sort order 11. After load it finds one number text
 * inside the content background for other code to set. The view has no data fields, callbacks or
 * refresh logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RaceGame
{
    public class UI_ReadyData
    {
        
    }

    public class UI_Ready : AlnoLor.UI.BaseUGUI
    {
        public const string OPEN_ID = "OPEN_UI_Ready";
        public const string REFRESH_ID = "REFRESH_UI_Ready";
        public const string CLOSE_ID = "CLOSE_UI_Ready";

        public UI_ReadyData referData;
        public UnityEngine.UI.Text text_num;

        public UI_Ready()
        {
            _uiData.uiName = "UI_Ready";
            _uiData.pkgName = "Assets/_data/ui/ui_ready.prefab";
            _uiData.sortOrder = 11;
            _uiData.uiType = AlnoLor.UI.EUIType.System;
        }
        protected override void _OnLoaded()
        {
            base._OnLoaded();
            _uiSeeker = new AlnoLor.UI.UISeeker(_uiData.rootObj.transform);
            text_num = _uiSeeker.SeekUI<UnityEngine.UI.Text>("img_content_bg/*text_num" );
        }
    }
}
