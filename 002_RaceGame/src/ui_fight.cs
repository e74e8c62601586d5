/*
 * Binds the in-race display prefab to typed fields: time and speed texts, an n2 progress image, a
 * progress slider with self and champion markers, and level and rank texts. It declares no click
 * actions, and img_bg is an LTPointHandler for other code to hook.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AlnoLor.UI;

namespace RaceGame
{
public class UI_FightData
{
    public UI_FightData()
    {
    }
}

public class UI_Fight : BaseUGUI
{
    public const string OPEN_ID = "OPEN_UI_Fight";
    public const string REFRESH_ID = "REFRESH_UI_Fight";
    public const string CLOSE_ID = "CLOSE_UI_Fight";

    public UI_FightData referData;

    public LTPointHandler img_bg;
    public Text text_time;
    public Text text_speed_value;
    public Image n2_progress;
    public GameObject img_guangdian;
    /// <summary>
    /// The markers and the level text are children of the slider, so they are laid out inside it.
    /// </summary>
    public Slider hprogress_progress;
    public Image img_self;
    public Image img_chapion;
    public Image img_self_chapion;
    public Text text_level;
    public Text text_rank;

    public UI_Fight()
    {
        _uiData.uiName = "UI_Fight";
        _uiData.pkgName = "Assets/_data/ui/ui_fight.prefab";
    }
    protected override void _OnLoaded()
    {
        base._OnLoaded();
        _uiSeeker = new UISeeker(_uiData.rootObj.transform);
        img_bg = _uiSeeker.SeekUI<LTPointHandler>("*img_bg");
        text_time = _uiSeeker.SeekUI<Text>("img_status_bg/*text_time");
        text_speed_value = _uiSeeker.SeekUI<Text>("img_status_bg/*text_speed_value");
        n2_progress = _uiSeeker.SeekUI<Image>("img_n2/*n2_progress");
        // Looks up a GameObject rather than a component, so callers can only toggle, move or query
        // it directly.
        img_guangdian = _uiSeeker.SeekUI<GameObject>("img_n2/*img_guangdian");
        hprogress_progress = _uiSeeker.SeekUI<Slider>("*hprogress_progress");
        img_self = _uiSeeker.SeekUI<Image>("*hprogress_progress/*img_self");
        img_chapion = _uiSeeker.SeekUI<Image>("*hprogress_progress/*img_chapion");
        img_self_chapion = _uiSeeker.SeekUI<Image>("*hprogress_progress/*img_self_chapion");
        text_level = _uiSeeker.SeekUI<Text>("*hprogress_progress/img_/*text_level");
        text_rank = _uiSeeker.SeekUI<Text>("rank_group/*text_rank");
    }
}
  
}
