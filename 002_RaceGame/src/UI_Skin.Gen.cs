using System;
using UnityEngine;
using UnityEngine.UI;

namespace RaceGame
{
    public class UI_SkinData
    {
        public int selectIndex;
    }

    public class UI_Skin : AlnoLor.UI.BaseUGUI
    {
        public const string OPEN_ID = "OPEN_UI_Skin";
        public const string REFRESH_ID = "REFRESH_UI_Skin";
        public const string CLOSE_ID = "CLOSE_UI_Skin";

        public UI_SkinData referData;
        public UnityEngine.UI.Button btn_close { get; private set; }
        public AlnoLor.UI.LTSimpleList list_skin { get; private set; }
        public UI_Skin.ItemChangeBtn item_changeBtn;
        public AlnoLor.UI.LTPointHandler btn_l { get; private set; }
        public AlnoLor.UI.LTPointHandler btn_r { get; private set; }
        public UnityEngine.UI.Text text_car_name { get; private set; }
        public UnityEngine.UI.Text text_car_datalist { get; private set; }
        public AlnoLor.UI.LTPointHandler btn_buysp { get; private set; }
        public UnityEngine.UI.Button btn_buydia { get; private set; }
        public UnityEngine.UI.Text text_cost { get; private set; }

        public System.Action onClick_btn_close;
        public System.Action<int> onSelectSkin;
        public System.Action onClick_btn_l;
        public System.Action onClick_btn_r;
        public System.Action onClick_btn_buydia;

        public UI_Skin()
        {
            _uiData.uiName = "UI_Skin";
            _uiData.pkgName = "Assets/_data/ui/ui_skin.prefab";
            _uiData.sortOrder = 12;
            _uiData.uiType = AlnoLor.UI.EUIType.System;
        }
        protected override void _OnLoaded()
        {
            base._OnLoaded();
            _uiSeeker = new AlnoLor.UI.UISeeker(_uiData.rootObj.transform);
            btn_close = _uiSeeker.SeekUI<UnityEngine.UI.Button>("img_content_bg/*btn_close" );
            list_skin = _uiSeeker.SeekUI<AlnoLor.UI.LTSimpleList>("img_content_bg/*list_skin" );
            item_changeBtn = new ItemChangeBtn(_uiSeeker.SeekUI<Transform>("item"));
            btn_l = _uiSeeker.SeekUI<AlnoLor.UI.LTPointHandler>("img_content_bg/*btn_l" );
            btn_r = _uiSeeker.SeekUI<AlnoLor.UI.LTPointHandler>("img_content_bg/*btn_r" );
            text_car_name = _uiSeeker.SeekUI<UnityEngine.UI.Text>("img_content_bg/*text_car_name" );
            text_car_datalist = _uiSeeker.SeekUI<UnityEngine.UI.Text>("img_effect/*text_car_datalist" );
            btn_buysp = _uiSeeker.SeekUI<AlnoLor.UI.LTPointHandler>("img_effect/*btn_buysp" );
            btn_buydia = _uiSeeker.SeekUI<UnityEngine.UI.Button>("img_effect/*btn_buydia" );
            text_cost = _uiSeeker.SeekUI<UnityEngine.UI.Text>("img_effect/*btn_buydia/*text_cost" );
            btn_close.onClick.AddListener(delegate(){
                
                if(onClick_btn_close != null)
                    onClick_btn_close();
            });
            btn_l.onPointClick = delegate(int obj){
                if(onClick_btn_l != null)
                    onClick_btn_l();
            };
            btn_r.onPointClick = delegate(int obj){
                if(onClick_btn_r != null)
                    onClick_btn_r();
            };
            btn_buydia.onClick.AddListener(delegate(){
                
                if(onClick_btn_buydia != null)
                    onClick_btn_buydia();
            });
        }
        public class ItemChangeBtn
        {
            public Transform rootTrans;
            public AlnoLor.UI.LTPointHandlerForList btn_use;
            public AlnoLor.UI.LTPointHandlerForList btn_buydia;
            public AlnoLor.UI.LTPointHandlerForList btn_unlock;
            public UnityEngine.UI.Text text_cost;
            public ItemChangeBtn(Transform trans)
            {
                rootTrans = trans;
                AlnoLor.UI.UISeeker seekUI = new AlnoLor.UI.UISeeker(rootTrans);
                btn_use = seekUI.SeekUI<AlnoLor.UI.LTPointHandlerForList>("*btn_use" );
                btn_buydia = seekUI.SeekUI<AlnoLor.UI.LTPointHandlerForList>("*btn_buydia" );
                btn_unlock = seekUI.SeekUI<AlnoLor.UI.LTPointHandlerForList>("*btn_unlock" );
                text_cost = seekUI.SeekUI<UnityEngine.UI.Text>("*btn_buydia/*text_cost" );
            }
        }
    }
}
