/*
 * Top bar with coin and diamond counters and a button for adding diamonds. Loading binds each
 * counter through a small wrapper that finds its icon and value text, and routes the button click
 * to an Action the owner assigns. This class only binds the widgets; it never writes the counter
 * texts. Its data class carries no fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AlnoLor.UI;
using Cysharp.Threading.Tasks;

namespace RaceGame
{
    public class UI_TopinfoData
    {
        
        

    }

    public class UI_Topinfo : BaseUGUI
    {
        
        public const string OPEN_ID = "OPEN_UI_Topinfo"; // 打开界面
        public const string REFRESH_ID = "REFRESH_UI_Topinfo"; // 刷新界面
        public const string CLOSE_ID = "CLOSE_UI_Topinfo"; // 关闭界面

        
        public UI_TopinfoData referData;
        
        public ItemCoin item_coin;
        public ItemDiamond item_diamond;
        public Button btn_add_diamond;

        /// <summary>
        /// Checked for null on every click, so the button does nothing until a handler is assigned.
        /// It can be assigned at any time after loading.
        /// </summary>
        public Action onClick_btn_add_diamond;
        

        public UI_Topinfo()
        {
            _uiData.uiName = "UI_Topinfo";
            _uiData.pkgName = "Assets/_data/ui/ui_topinfo.prefab";
            // Sort order 15 puts the bar above the skin screen's 12 and below the toast's 20.
            _uiData.sortOrder = 15;
            _uiData.uiType = EUIType.PopUp;
        }

        protected override void _OnLoaded()
        {
            base._OnLoaded();
            _uiSeeker = new UISeeker(_uiData.rootObj.transform);
            this.item_coin = new ItemCoin(_uiSeeker.SeekUI<Transform>("*item_coin"));
            this.item_diamond = new ItemDiamond(_uiSeeker.SeekUI<Transform>("*item_diamond"));
            this.btn_add_diamond = _uiSeeker.SeekUI<Button>("*btn_add_diamond");


            this.btn_add_diamond.onClick.AddListener(() =>
            {
                if (this.onClick_btn_add_diamond != null)
                {
                    this.onClick_btn_add_diamond();
                }
                
            });

        }

        /// <summary>
        /// Coin counter: an icon and the value text, found beneath the given transform.
        /// </summary>
        public class ItemCoin
        {
            public Transform rootTrans;
            public Image img_coin;
            public Text text_value;

            public ItemCoin(Transform trans)
            {
                this.rootTrans = trans;
                UISeeker _seeker = new UISeeker(this.rootTrans);
                this.img_coin = _seeker.SeekUI<Image>("*img_coin");
                this.text_value = _seeker.SeekUI<Text>("*text_value");
            }
        }

        /// <summary>
        /// Diamond counter: the same layout as the coin counter, but its image node is named "img".
        /// </summary>
        public class ItemDiamond
        {
            public Transform rootTrans;
            public Image img;
            public Text text_value;

            public ItemDiamond(Transform trans)
            {
                this.rootTrans = trans;
                UISeeker _seeker = new UISeeker(this.rootTrans);
                this.img = _seeker.SeekUI<Image>("*img");
                this.text_value = _seeker.SeekUI<Text>("*text_value");
            }
        }

    }
}
