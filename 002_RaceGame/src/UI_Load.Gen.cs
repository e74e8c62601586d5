/*
 * Binds the loading screen view. The constructor names its prefab and gives it sort order 100,
 * above the 11 and 12 used by the other system views here. After load it finds a progress slider
 * and a tip text for other code to fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RaceGame
{
    public class UI_Load : AlnoLor.UI.BaseUGUI
    {
        public const string OPEN_ID = "OPEN_UI_Load";
        public const string REFRESH_ID = "REFRESH_UI_Load";
        public const string CLOSE_ID = "CLOSE_UI_Load";

        public UI_LoadData referData;
        public UnityEngine.UI.Slider hprogress_load;
        public UnityEngine.UI.Text text_tip;

        public UI_Load()
        {
            _uiData.uiName = "UI_Load";
            _uiData.pkgName = "Assets/_data/ui/ui_load.prefab";
            _uiData.sortOrder = 100;
            _uiData.uiType = AlnoLor.UI.EUIType.System;
        }
        /// <summary>
        /// Runs after load, once _uiData.rootObj exists. The seeker has to be built from that root
        /// before any lookup, so both widget fields stay null until this has run.
        /// </summary>
        protected override void _OnLoaded()
        {
            base._OnLoaded();
            _uiSeeker = new AlnoLor.UI.UISeeker(_uiData.rootObj.transform);
            hprogress_load = _uiSeeker.SeekUI<UnityEngine.UI.Slider>("*hprogress_load" );
            text_tip = _uiSeeker.SeekUI<UnityEngine.UI.Text>("img_tip/*text_tip" );
        }
    }
}
