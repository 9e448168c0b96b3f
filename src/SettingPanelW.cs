/*
 * Settings panel widget whose hide plays the hide tween of the settings button that TopBarW shows
 * on open.
 */
using UnityEngine;
using milaTor.Widget;
using DG.Tweening;

public class SettingPanelW : Widget
{


    /// <summary>
    /// The empty override keeps the base Awake from running.
    /// </summary>
    protected override void Awake()
    {

    }

    void OnDestroy()
    {
        DestroyWidget();
    }

    public void OnShow()
    {
    }
    public void OnHide()
    {
        UITween.HideTween("SettingButton");
    }

}
