/*
 * Binds the main menu view. After load it finds a start button, a name input, settings and car
 * handlers, a mission button, and a red marker inside that button. Clicks on the two UnityEngine
 * buttons are forwarded to the public Action fields, which the owning code assigns. The two
 * LTPointHandler fields get no listener here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RaceGame
{
    public class UI_MainData
    {
        
    }

    public class UI_Main : AlnoLor.UI.BaseUGUI
    {
        public const string OPEN_ID = "OPEN_UI_Main";
        public const string REFRESH_ID = "REFRESH_UI_Main";
        public const string CLOSE_ID = "CLOSE_UI_Main";

        public UI_MainData referData;
        public UnityEngine.UI.Button btn_start;
        public UnityEngine.UI.InputField input_name;
        public AlnoLor.UI.LTPointHandler btn_set;
        public AlnoLor.UI.LTPointHandler btn_car;
        public UnityEngine.UI.Button btn_mission;
        public UnityEngine.UI.Image img_red;

        /// <summary>
        /// The listeners read these fields at click time, so a callback assigned after load still
        /// fires. A null callback makes the click do nothing.
        /// </summary>
        public System.Action onClick_btn_start;
        public System.Action onClick_btn_mission;

        public UI_Main()
        {
            _uiData.uiName = "UI_Main";
            _uiData.pkgName = "Assets/_data/ui/ui_main.prefab";
        }
        protected override void _OnLoaded()
        {
            base._OnLoaded();
            _uiSeeker = new AlnoLor.UI.UISeeker(_uiData.rootObj.transform);
            btn_start = _uiSeeker.SeekUI<UnityEngine.UI.Button>("*btn_start" );
            input_name = _uiSeeker.SeekUI<UnityEngine.UI.InputField>("*input_name" );
            btn_set = _uiSeeker.SeekUI<AlnoLor.UI.LTPointHandler>("*btn_set" );
            btn_car = _uiSeeker.SeekUI<AlnoLor.UI.LTPointHandler>("*btn_car" );
            btn_mission = _uiSeeker.SeekUI<UnityEngine.UI.Button>("*btn_mission" );
            // The path nests under btn_mission, so this marker sits inside that button and shows
            // or hides with it.
            img_red = _uiSeeker.SeekUI<UnityEngine.UI.Image>("*btn_mission/*img_red" );
            btn_start.onClick.AddListener(delegate(){
                
                if(onClick_btn_start != null)
                    onClick_btn_start();
            });
            btn_mission.onClick.AddListener(delegate(){
                
                if(onClick_btn_mission != null)
                    onClick_btn_mission();
            });
        }
    }
}
