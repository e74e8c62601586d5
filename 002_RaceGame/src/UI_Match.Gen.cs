/*
 * Shows a six-slot ready list for matchmaking. Each slot shows either a player icon or a loading
 * image, chosen by the ready flags in referData. Refresh re-renders every slot through the list's
 * render callback, and that callback reads referData at that moment. The owner must therefore
 * update referData before asking for a refresh.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RaceGame
{
    public class UI_MatchData
    {
        /// <summary>
        /// Indexed by slot, 0 to 5. It needs at least six entries because the list always renders
        /// six items.
        /// </summary>
        public bool[] readyPlayer;
        /// <summary>
        /// Read at slot index minus one, so slot 1 uses entry 0 and slot 5 uses entry 4.
        /// </summary>
        public HeadConfig[] readyIcons ;
    }

    public class UI_Match : AlnoLor.UI.BaseUGUI
    {
        public const string OPEN_ID = "OPEN_UI_Match";
        public const string REFRESH_ID = "REFRESH_UI_Match";
        public const string CLOSE_ID = "CLOSE_UI_Match";

        public UI_MatchData referData;
        public AlnoLor.UI.LTSimpleList list_user;

        public UI_Match()
        {
            _uiData.uiName = "UI_Match";
            _uiData.pkgName = "Assets/_data/ui/ui_match.prefab";
            _uiData.sortOrder = 11;
            _uiData.uiType = AlnoLor.UI.EUIType.System;
        }
        protected override void _OnLoaded()
        {
            base._OnLoaded();
            _uiSeeker = new AlnoLor.UI.UISeeker(_uiData.rootObj.transform);
            list_user = _uiSeeker.SeekUI<AlnoLor.UI.LTSimpleList>("img_content_bg/*list_user" );
            list_user.SetOnRender(_OnRender_list_user);
            // The count is fixed at six and does not follow the lengths of the referData arrays.
            list_user.itemCount = 6;
        }
        protected override void _OnRefresh()
        {
            base._OnRefresh();
            list_user.RefreshAllItem();
        }
        private void _OnRender_list_user(GameObject itemObj, int index)
        {
            var item = new ListUserItemUser(itemObj);
            // The icon loads only when it is hidden and the slot is ready, so a slot already
            // showing its icon is not reloaded on every refresh. For example, slot 3 turning ready
            // loads readyIcons[2].
            if(!item.img_icon.gameObject.activeSelf && referData.readyPlayer[index])
            {
                string path = "Assets/_data/icon/usericon/"+referData.readyIcons[index-1].icon_01;
                AlnoLor.UI.ImageEx.AsyncSet(item.img_icon,path);
            }
            // Icon and loading image always take opposite states, so exactly one of them shows per
            // slot.
            item.img_icon.gameObject.SetActive(referData.readyPlayer[index]);
            item.img_load.gameObject.SetActive(!referData.readyPlayer[index]);
        }
        public class ListUserItemUser
        {
            public Transform _rootTrans;
            public UnityEngine.UI.Image img_icon;
            public UnityEngine.UI.Image img_load;
            public ListUserItemUser(GameObject obj)
            {
                _rootTrans = obj.transform;
                AlnoLor.UI.UISeeker seekUI = new AlnoLor.UI.UISeeker(_rootTrans);
                img_icon = seekUI.SeekUI<UnityEngine.UI.Image>("*img_icon" );
                img_load = seekUI.SeekUI<UnityEngine.UI.Image>("*img_load" );
            }
        }
    }
}
