/*
 * Pop-up that shows a short text hint on a background. It binds those two widgets when the prefab
 * loads, and referData carries the message string.
 */
using UnityEngine;
using UnityEngine.UI;
using AlnoLor.UI;
using Cysharp.Threading.Tasks;

namespace RaceGame
{
    public class UI_ToastData
    {
        
        public string toastStr;
        

    }

    public class UI_Toast : BaseUGUI
    {
        
        public const string OPEN_ID = "OPEN_UI_Toast"; // 打开界面
        public const string REFRESH_ID = "REFRESH_UI_Toast"; // 刷新界面
        public const string CLOSE_ID = "CLOSE_UI_Toast"; // 关闭界面

        
        public UI_ToastData referData;
        
        public Image img_content_bg;
        public Text text_hint;
        

        public UI_Toast()
        {
            _uiData.uiName = "UI_Toast";
            _uiData.pkgName = "Assets/_data/ui/ui_toast.prefab";
            // Sort order 20 is the highest among the screens that set one here, above the skin
            // screen's 12 and the top bar's 15.
            _uiData.sortOrder = 20;
            _uiData.uiType = EUIType.PopUp;
        }

        protected override void _OnLoaded()
        {
            base._OnLoaded();
            _uiSeeker = new UISeeker(_uiData.rootObj.transform);
            this.img_content_bg = _uiSeeker.SeekUI<Image>("*img_content_bg");
            // The hint text is a child of the background, so hiding the background also hides the
            // text.
            this.text_hint = _uiSeeker.SeekUI<Text>("*img_content_bg/*text_hint");
            
        }

    }
}
