/*
 * Binds the death panel prefab to typed fields; the constructor sets no sort order or UI type, so
 * those keep their defaults. Only the reborn button is wired here, forwarding clicks to
 * onClick_btn_reborn, while img_bg and text_continue are exposed for other code to hook.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using AlnoLor.UI;

namespace RaceGame
{
public class UI_DeadData
{
    public UI_DeadData()
    {
    }
}

public class UI_Dead : BaseUGUI
{
    public const string OPEN_ID = "OPEN_UI_Dead";
    public const string REFRESH_ID = "REFRESH_UI_Dead";
    public const string CLOSE_ID = "CLOSE_UI_Dead";

    public UI_DeadData referData;

    public Image img_bg;
    public Button btn_reborn;
    public Text text_cost;
    public Text text_time;
    public LTPointHandler text_continue;

    /// <summary>
    /// Null until assigned, and a click before then does nothing.
    /// </summary>
    public Action onClick_btn_reborn;

    public UI_Dead()
    {
        _uiData.uiName = "UI_Dead";
        _uiData.pkgName = "Assets/_data/ui/ui_dead.prefab";
    }
    protected override void _OnLoaded()
    {
        base._OnLoaded();
        _uiSeeker = new UISeeker(_uiData.rootObj.transform);
        img_bg = _uiSeeker.SeekUI<Image>("*img_bg");
        btn_reborn = _uiSeeker.SeekUI<Button>("*btn_reborn");
        // The cost label is a child of the reborn button, so it moves and hides with the button.
        text_cost = _uiSeeker.SeekUI<Text>("*btn_reborn/*text_cost");
        text_time = _uiSeeker.SeekUI<Text>("*text_time");
        text_continue = _uiSeeker.SeekUI<LTPointHandler>("*text_continue");

        btn_reborn.onClick.AddListener(() =>
        {
            if (onClick_btn_reborn != null)
            {
                onClick_btn_reborn();
            }
        });
    }
}
  
}
