/*
 * Binds the add-diamond pop-up prefab to typed fields and forwards its three button clicks to
 * Action fields that other code assigns. The constructor fixes the prefab path, sort order 11 and
 * pop-up type. _OnLoaded runs once the prefab is loaded and looks up every widget under img_title.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using AlnoLor.UI;

namespace RaceGame
{
public class UI_AddDiamondData
{
    public UI_AddDiamondData()
    {
    }
}

public class UI_AddDiamond : BaseUGUI
{
    /// <summary>
    /// OPEN_ID matches the notification that UI_TopinfoMediator sends for its add-diamond button.
    /// </summary>
    public const string OPEN_ID = "OPEN_UI_AddDiamond";
    public const string REFRESH_ID = "REFRESH_UI_AddDiamond";
    public const string CLOSE_ID = "CLOSE_UI_AddDiamond";

    public UI_AddDiamondData referData;

    public Button btn_close;
    public Text text_intro;
    public Text text_loading;
    public Button btn_watchad;
    public Button btn_watchad_disable;
    public Text text_time;

    /// <summary>
    /// The listeners invoke these only when they are non-null, so they can be set or replaced any
    /// time after loading without adding listeners again.
    /// </summary>
    public Action onClick_btn_close;
    public Action onClick_btn_watchad;
    public Action onClick_btn_watchad_disable;

    public UI_AddDiamond()
    {
        _uiData.uiName = "UI_AddDiamond";
        _uiData.pkgName = "Assets/_data/ui/ui_add_diamond.prefab";
        _uiData.sortOrder = 11;
        _uiData.uiType = EUIType.PopUp;
    }
    protected override void _OnLoaded()
    {
        base._OnLoaded();
        // The lookups need the loaded root object, so they cannot move into the constructor.
        _uiSeeker = new UISeeker(_uiData.rootObj.transform);
        btn_close = _uiSeeker.SeekUI<Button>("img_title/*btn_close");
        text_intro = _uiSeeker.SeekUI<Text>("img_title/*text_intro");
        text_loading = _uiSeeker.SeekUI<Text>("img_title/*text_loading");
        btn_watchad = _uiSeeker.SeekUI<Button>("img_title/*btn_watchad");
        btn_watchad_disable = _uiSeeker.SeekUI<Button>("img_title/*btn_watchad_disable");
        text_time = _uiSeeker.SeekUI<Text>("img_title/*text_time");

        btn_close.onClick.AddListener(() =>
        {
            if (onClick_btn_close != null)
            {
                onClick_btn_close();
            }
        });
        btn_watchad.onClick.AddListener(() =>
        {
            if (onClick_btn_watchad != null)
            {
                onClick_btn_watchad();
            }
        });
        btn_watchad_disable.onClick.AddListener(() =>
        {
            if (onClick_btn_watchad_disable != null)
            {
                onClick_btn_watchad_disable();
            }
        });
    }
}
  
}
