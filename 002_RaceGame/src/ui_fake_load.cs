/*
 * Binds the fake-load panel prefab; it has no widgets to look up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AlnoLor.UI;

namespace RaceGame
{
public class UI_FakeloadData
{
    public UI_FakeloadData()
    {
    }
}

public class UI_Fakeload : BaseUGUI
{
    public const string OPEN_ID = "OPEN_UI_Fakeload";
    public const string REFRESH_ID = "REFRESH_UI_Fakeload";
    public const string CLOSE_ID = "CLOSE_UI_Fakeload";

    public UI_FakeloadData referData;

    public UI_Fakeload()
    {
        _uiData.uiName = "UI_Fakeload";
        _uiData.pkgName = "Assets/_data/ui/ui_fakeload.prefab";
    }
    /// <summary>
    /// Creates _uiSeeker even though no lookup uses it, keeping the same load steps as the other
    /// panels.
    /// </summary>
    protected override void _OnLoaded()
    {
        base._OnLoaded();
        _uiSeeker = new UISeeker(_uiData.rootObj.transform);
    }
}
  
}
