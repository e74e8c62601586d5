/*
 * Binds the settings panel at sort order 12. After load it finds a close button, a guide handler
 * and two toggle rows, music and shake. Each toggle row is wrapped in its own small view type
 * bound to that row's transform. Only the close button is wired here, forwarding clicks to
 * onClick_btn_close. The toggle on/off handlers and the guide handler are left for other code to
 * hook up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RaceGame
{
    public class UI_SetData
    {
        
    }

    public class UI_Set : AlnoLor.UI.BaseUGUI
    {
        public const string OPEN_ID = "OPEN_UI_Set";
        public const string REFRESH_ID = "REFRESH_UI_Set";
        public const string CLOSE_ID = "CLOSE_UI_Set";

        public UI_SetData referData;
        public UnityEngine.UI.Button btn_close;
        public UI_Set.ItemMusic item_music;
        public UI_Set.ItemShake item_shake;
        public AlnoLor.UI.LTPointHandler btn_guide;

        /// <summary>
        /// When this is null, pressing close does nothing, because the listener checks for null at
        /// click time.
        /// </summary>
        public System.Action onClick_btn_close;

        public UI_Set()
        {
            _uiData.uiName = "UI_Set";
            _uiData.pkgName = "Assets/_data/ui/ui_set.prefab";
            _uiData.sortOrder = 12;
            _uiData.uiType = AlnoLor.UI.EUIType.System;
        }
        protected override void _OnLoaded()
        {
            base._OnLoaded();
            _uiSeeker = new AlnoLor.UI.UISeeker(_uiData.rootObj.transform);
            btn_close = _uiSeeker.SeekUI<UnityEngine.UI.Button>("img_title/*btn_close" );
            // The toggle rows are found as plain transforms and then wrapped. Their inner on and
            // off handlers are therefore looked up relative to each row, not to the panel root.
            item_music = new ItemMusic(_uiSeeker.SeekUI<Transform>("img_title/*item_music"));
            item_shake = new ItemShake(_uiSeeker.SeekUI<Transform>("img_title/*item_shake"));
            btn_guide = _uiSeeker.SeekUI<AlnoLor.UI.LTPointHandler>("img_title/*btn_guide" );
            btn_close.onClick.AddListener(delegate(){
                
                if(onClick_btn_close != null)
                    onClick_btn_close();
            });
        }
        /// <summary>
        /// Holds the on and off handlers of the music row. Both are looked up here, but nothing in
        /// this type sets which one is visible.
        /// </summary>
        public class ItemMusic
        {
            public Transform rootTrans;
            public AlnoLor.UI.LTPointHandler img_togle_on;
            public AlnoLor.UI.LTPointHandler img_togle_off;
            public ItemMusic(Transform trans)
            {
                rootTrans = trans;
                AlnoLor.UI.UISeeker seekUI = new AlnoLor.UI.UISeeker(rootTrans);
                img_togle_on = seekUI.SeekUI<AlnoLor.UI.LTPointHandler>("*img_togle_on" );
                img_togle_off = seekUI.SeekUI<AlnoLor.UI.LTPointHandler>("*img_togle_off" );
            }
        }
        /// <summary>
        /// Same shape as the music row, bound to the shake row's transform. The child names repeat
        /// between rows, and this works because each seeker searches only inside its own row.
        /// </summary>
        public class ItemShake
        {
            public Transform rootTrans;
            public AlnoLor.UI.LTPointHandler img_togle_on;
            public AlnoLor.UI.LTPointHandler img_togle_off;
            public ItemShake(Transform trans)
            {
                rootTrans = trans;
                AlnoLor.UI.UISeeker seekUI = new AlnoLor.UI.UISeeker(rootTrans);
                img_togle_on = seekUI.SeekUI<AlnoLor.UI.LTPointHandler>("*img_togle_on" );
                img_togle_off = seekUI.SeekUI<AlnoLor.UI.LTPointHandler>("*img_togle_off" );
            }
        }
    }
}
