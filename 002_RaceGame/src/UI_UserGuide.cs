/*
 * Pop-up for the user guide. It loads ui_user_guide.prefab and binds one full background that is a
 * pointer handler; this class attaches no click behaviour to it.
 */
using UnityEngine;
using UnityEngine.UI;
using AlnoLor.UI;
using Cysharp.Threading.Tasks;

namespace RaceGame
{
    public class UI_UserGuideData
    {
        
        

    }

    public class UI_UserGuide : BaseUGUI
    {
        
        public const string OPEN_ID = "OPEN_UI_UserGuide"; // 打开界面
        public const string REFRESH_ID = "REFRESH_UI_UserGuide"; // 刷新界面
        public const string CLOSE_ID = "CLOSE_UI_UserGuide"; // 关闭界面

        
        public UI_UserGuideData referData;
        
        public LTPointHandler img_bg;

        

        public UI_UserGuide()
        {
            _uiData.uiName = "UI_UserGuide";
            _uiData.pkgName = "Assets/_data/ui/ui_user_guide.prefab";
            _uiData.uiType = EUIType.PopUp;
        }

        protected override void _OnLoaded()
        {
            base._OnLoaded();
            _uiSeeker = new UISeeker(_uiData.rootObj.transform);
            // The background is looked up as an LTPointHandler, not an Image, so the prefab node
            // must carry that component.
            this.img_bg = _uiSeeker.SeekUI<LTPointHandler>("*img_bg");
            
        }

    }
}
