/*
 * Pop-up presenting one car for trial: an icon, four stat texts, a skill icon and text, a hint,
 * and a try button carrying an ad image. Loading binds every widget under the img_title_bg node
 * and forwards the close and try clicks to Action fields the owner assigns. Nothing in this class
 * fills the widgets. Its data class is empty, and unlike the other screens here its constructor
 * sets no sort order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AlnoLor.UI;
using Cysharp.Threading.Tasks;

namespace RaceGame
{
    public class UI_TrySkinData
    {
        
        

    }

    public class UI_TrySkin : BaseUGUI
    {
        
        public const string OPEN_ID = "OPEN_UI_TrySkin"; // 打开界面
        public const string REFRESH_ID = "REFRESH_UI_TrySkin"; // 刷新界面
        public const string CLOSE_ID = "CLOSE_UI_TrySkin"; // 关闭界面

        
        public UI_TrySkinData referData;
        
        public Button btn_close;
        public Image img_icon;
        public Text text_speed;
        public Text text_control;
        public Text text_weight;
        public Text text_energy;
        public Image img_skill_icon;
        public Text text_skill;
        public Button btn_try;
        public Text text_try;
        public Image img_ad;
        public Text text_hint;

        public Action onClick_btn_close;
        public Action onClick_btn_try;
        

        public UI_TrySkin()
        {
            _uiData.uiName = "UI_TrySkin";
            _uiData.pkgName = "Assets/_data/ui/ui_try_skin.prefab";
            // Only the name, prefab path and pop-up type are set; the sort order keeps the
            // descriptor's default.
            _uiData.uiType = EUIType.PopUp;
        }

        protected override void _OnLoaded()
        {
            base._OnLoaded();
            // Every path starts at img_title_bg, so that node must exist in ui_try_skin.prefab for
            // any lookup to succeed.
            _uiSeeker = new UISeeker(_uiData.rootObj.transform);
            this.btn_close = _uiSeeker.SeekUI<Button>("img_title_bg/*btn_close");
            this.img_icon = _uiSeeker.SeekUI<Image>("img_title_bg/img_content_bg/img_car_bg/*img_icon");
            this.text_speed = _uiSeeker.SeekUI<Text>("img_title_bg/*text_speed");
            this.text_control = _uiSeeker.SeekUI<Text>("img_title_bg/*text_control");
            this.text_weight = _uiSeeker.SeekUI<Text>("img_title_bg/*text_weight");
            this.text_energy = _uiSeeker.SeekUI<Text>("img_title_bg/*text_energy");
            this.img_skill_icon = _uiSeeker.SeekUI<Image>("img_title_bg/*img_skill_icon");
            this.text_skill = _uiSeeker.SeekUI<Text>("img_title_bg/*text_skill");
            this.btn_try = _uiSeeker.SeekUI<Button>("img_title_bg/*btn_try");
            // The label and the ad image are children of the try button, so they show and hide
            // with it.
            this.text_try = _uiSeeker.SeekUI<Text>("img_title_bg/*btn_try/*text_try");
            this.img_ad = _uiSeeker.SeekUI<Image>("img_title_bg/*btn_try/*img_ad");
            this.text_hint = _uiSeeker.SeekUI<Text>("img_title_bg/*text_hint");


            // Both listeners read their Action when the click happens. A null Action means the
            // click is ignored, and handlers can be attached after loading.
            this.btn_close.onClick.AddListener(() =>
            {
                if (this.onClick_btn_close != null)
                {
                    this.onClick_btn_close();
                }
                
            });

            this.btn_try.onClick.AddListener(() =>
            {
                if (this.onClick_btn_try != null)
                {
                    this.onClick_btn_try();
                }
                
            });

        }

    }
}
