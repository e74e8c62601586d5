/*
 * Binds the race result panel prefab to typed fields: win and lose titles, coin, rank and score
 * texts, and two LTPointHandler controls. No click actions are declared here, so other code
 * attaches handling for btn_watchad and btn_get through those components.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AlnoLor.UI;

namespace RaceGame
{
public class UI_EndData
{
    public UI_EndData()
    {
    }
}

public class UI_End : BaseUGUI
{
    public const string OPEN_ID = "OPEN_UI_End";
    public const string REFRESH_ID = "REFRESH_UI_End";
    public const string CLOSE_ID = "CLOSE_UI_End";

    public UI_EndData referData;

    public Image img_title_win;
    public Image img_title_lose;
    public Text text_coin;
    /// <summary>
    /// An LTPointHandler rather than a Button, so clicks come through that component instead of a
    /// Button onClick listener.
    /// </summary>
    public LTPointHandler btn_watchad;
    public Text text_scale;
    public Text text_ad_reward_coin;
    public LTPointHandler btn_get;
    public Text text_reward_coin;
    public Text text_rank;
    public Text text_current_score;
    public Text text_best_score;

    public UI_End()
    {
        _uiData.uiName = "UI_End";
        _uiData.pkgName = "Assets/_data/ui/ui_end.prefab";
    }
    protected override void _OnLoaded()
    {
        base._OnLoaded();
        _uiSeeker = new UISeeker(_uiData.rootObj.transform);
        img_title_win = _uiSeeker.SeekUI<Image>("*img_title_win");
        img_title_lose = _uiSeeker.SeekUI<Image>("*img_title_lose");
        text_coin = _uiSeeker.SeekUI<Text>("img_coin/*text_coin");
        btn_watchad = _uiSeeker.SeekUI<LTPointHandler>("*btn_watchad");
        // The ad scale and ad coin texts sit under btn_watchad, and text_reward_coin sits under
        // btn_get, so each value stays with its button.
        text_scale = _uiSeeker.SeekUI<Text>("*btn_watchad/img_red/*text_scale");
        text_ad_reward_coin = _uiSeeker.SeekUI<Text>("*btn_watchad/*text_ad_reward_coin");
        btn_get = _uiSeeker.SeekUI<LTPointHandler>("*btn_get");
        text_reward_coin = _uiSeeker.SeekUI<Text>("*btn_get/*text_reward_coin");
        text_rank = _uiSeeker.SeekUI<Text>("text_group/*text_rank");
        text_current_score = _uiSeeker.SeekUI<Text>("text_group/*text_current_score");
        text_best_score = _uiSeeker.SeekUI<Text>("text_group/*text_best_score");
    }
}
  
}
