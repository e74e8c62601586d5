/*
 * Binds the forced-guide pop-up prefab and exposes a hint text and a close control; the close
 * control is an LTPointHandler, so other code handles its clicks through that component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AlnoLor.UI;

namespace RaceGame
{
public class UI_ForceGuideData
{
    public UI_ForceGuideData()
    {
    }
}

public class UI_ForceGuide : BaseUGUI
{
    public const string OPEN_ID = "OPEN_UI_ForceGuide";
    public const string REFRESH_ID = "REFRESH_UI_ForceGuide";
    public const string CLOSE_ID = "CLOSE_UI_ForceGuide";

    public UI_ForceGuideData referData;

    public Text text_hint;
    public LTPointHandler btn_close;

    public UI_ForceGuide()
    {
        _uiData.uiName = "UI_ForceGuide";
        _uiData.pkgName = "Assets/_data/ui/ui_force_guide.prefab";
        // Sets the pop-up type but no sort order, unlike UI_AddDiamond and UI_EndNotice, which
        // also set 11.
        _uiData.uiType = EUIType.PopUp;
    }
    protected override void _OnLoaded()
    {
        base._OnLoaded();
        _uiSeeker = new UISeeker(_uiData.rootObj.transform);
        text_hint = _uiSeeker.SeekUI<Text>("*text_hint");
        btn_close = _uiSeeker.SeekUI<LTPointHandler>("*btn_close");
    }
}
  
}
