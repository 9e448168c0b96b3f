/*
 * What a scene change shows: the "Loading" scene (progress text and bars), the "changer" full-screen
 * fade, the "changerAnim" overlay (level and vehicle styles), the "FadeCanvas" black fade and the
 * "Dialog" message window (text, OK/Yes/No/Close).
 */
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Each asset builder below creates its objects through Build and then fills the fields of the one
/// component that drives them (Loading, ChangeScene, ChangeSceneAnim, FadeEffect or
/// InfoWindowsCtrl) with the children it just made. Builders are handed to the engine or to
/// Build.Prefab by name in Register. Sizes given as Screen.width and Screen.height are read at the
/// moment a builder runs.
/// </summary>
public static class SceneChangeAssets
{
    [RegisterAssets]
    static void Register()
    {
        // Loading is handed to the engine as a scene builder rather than a prefab, which is why it
        // returns void instead of a root object.
        Engine.RegisterScene("Loading", Loading);
        Build.Prefab("changer", () =>
        {
            var changer = Build.Add<ChangeScene>("changer");
            // Resources.Load returns null when no asset has this name, so a missing texture leaves
            // image null rather than failing here.
            changer.image = Resources.Load<Texture>("ChangeSceneImage");
            return changer.gameObject;
        });
        Build.Prefab("changerAnim", ChangerAnim);
        Build.Prefab("FadeCanvas", () =>
        {
            var fade = Build.Canvas("FadeCanvas").gameObject.AddComponent<FadeEffect>();
            // The fader is sized to the screen as it is when the prefab is built.
            fade.fader = Build.Ui<Image>("Fader", fade.transform, Screen.width, Screen.height);
            return fade.gameObject;
        });
        Build.Prefab("Dialog", Dialog);
    }

    static void Loading()
    {
        var canvas = Build.Canvas("Canvas");
        var loading = canvas.gameObject.AddComponent<Loading>();
        loading.bgGroupProfession = Build.Ui("Profession", canvas.transform).gameObject;
        loading.bgGroupSchool = Build.Ui("School", canvas.transform).gameObject;
        // Each background group gets its own child named "Bar"; the names do not clash because the
        // parents differ. The progress text below sits on the canvas itself, so both groups share
        // it.
        loading.LoadingImageProfession = Build.Ui<Image>("Bar", loading.bgGroupProfession.transform);
        loading.LoadingImageSchool = Build.Ui<Image>("Bar", loading.bgGroupSchool.transform);
        loading.LoadingText = Build.Text("Progress", canvas.transform);
    }

    static GameObject ChangerAnim()
    {
        var anim = Build.Canvas("changerAnim").gameObject.AddComponent<ChangeSceneAnim>();
        anim.giftRender = Build.Ui<ImageSpriteSizeSetter>("Gift", anim.transform);
        anim.giftRender.image = anim.giftRender.gameObject.AddComponent<Image>();
        anim.sliderTweens = Style("Slider", anim.transform);
        anim.vehicleTweens = Style("Vehicle", anim.transform);
        // The overlay is stored inactive, so a fresh copy shows nothing until it is activated.
        anim.gameObject.SetActive(false);
        return anim.gameObject;
    }

    // A style of the overlay: a panel that slides in over the screen and out again.
    static milaTor.Widget.UITweenList Style(string name, Transform parent)
    {
        var list = Build.Ui<milaTor.Widget.UITweenList>(name, parent, Screen.width, Screen.height);
        var panel = Build.Ui<milaTor.Widget.UITween>("Panel", list.transform, Screen.width, Screen.height);
        panel.gameObject.AddComponent<Image>();
        // The tween name comes from the style name, giving "SliderChange" and "VehicleChange".
        panel.tweenName = name + "Change";
        panel.tweenType = milaTor.Widget.UITween.TweenType.Position;
        // One off-screen point, a screen width to the right, serves as both the show start and the
        // hide end, with the origin as the target. On a 1920-pixel-wide screen the panel moves
        // between x = 1920 and x = 0.
        panel.showFromValue = panel.hideToValue = new Vector3(Screen.width, 0, 0);
        panel.targetValue = Vector3.zero;
        var element = new milaTor.Widget.UITweenList.TweenElement();
        element.items.Add(panel);
        list.elementList.Add(element);
        return list;
    }

    static GameObject Dialog()
    {
        var dialog = Build.Ui<InfoWindowsCtrl>("Dialog", null, 600, 400);
        dialog.body = dialog.transform;
        dialog.info = Build.Text("Info", dialog.transform);
        // OK and Close are both wired to DestroyInfo, while Yes and No each get a handler of their
        // own.
        dialog.ok = Build.Button("OK", dialog.transform, dialog, "DestroyInfo").gameObject;
        dialog.yes = Build.Button("Yes", dialog.transform, dialog, "OnYes").gameObject;
        dialog.no = Build.Button("No", dialog.transform, dialog, "OnNo").gameObject;
        dialog.close = Build.Button("Close", dialog.transform, dialog, "DestroyInfo").gameObject;
        return dialog.gameObject;
    }
}
