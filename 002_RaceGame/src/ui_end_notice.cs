/*
 * Binds the end-notice pop-up prefab and exposes its single time label for other code to fill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AlnoLor.UI;

namespace RaceGame
{
public class UI_EndNoticeData
{
    public UI_EndNoticeData()
    {
    }
}

public class UI_EndNotice : BaseUGUI
{
    public const string OPEN_ID = "OPEN_UI_EndNotice";
    public const string REFRESH_ID = "REFRESH_UI_EndNotice";
    public const string CLOSE_ID = "CLOSE_UI_EndNotice";

    public UI_EndNoticeData referData;

    public Text text_time;

    public UI_EndNotice()
    {
        _uiData.uiName = "UI_EndNotice";
        _uiData.pkgName = "Assets/_data/ui/ui_end_notice.prefab";
        // Uses sort order 11 with the pop-up type, the same settings as UI_AddDiamond.
        _uiData.sortOrder = 11;
        _uiData.uiType = EUIType.PopUp;
    }
    protected override void _OnLoaded()
    {
        base._OnLoaded();
        _uiSeeker = new UISeeker(_uiData.rootObj.transform);
        text_time = _uiSeeker.SeekUI<Text>("img_time_bg/*text_time");
    }
}
  
}
