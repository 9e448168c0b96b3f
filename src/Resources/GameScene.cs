/*
 * The game scene "Cover" (registered first: the game starts with it). The follow camera with its
 * level and player-select views, the belt settings, the audio objects (playlist "Cover"), InGameRule and its UI canvas
 * (InGameUI: HUD, pause, fail and win menus), the widget root and the back-key check. Other builders
 * add their parts to the canvas (Build.ScenePart).
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Registers the Cover scene builder. BuildScene creates the camera, the audio objects and
/// InGameRule, then the canvas with InGameUI, and links rule and UI to each other before building
/// the HUD and menus. Helpers make small pieces: named tweens, hidden menus and labelled buttons.
/// MenuButtons adds the same Restart, LevelSelect and Home buttons to the pause, fail and win
/// menus. Parts registered by other builders are added last, after the widget root and the FWindow
/// target exist on the canvas.
/// </summary>
public static class GameScene
{
    [RegisterAssets(Order = -10)]
    static void Register()
    {
        Engine.RegisterScene("Cover", BuildScene);
    }

    static void BuildScene()
    {
        var cam = Build.Add<GameCamera>("GameCamera");
        cam.theCamera = Build.Add<Camera>("Camera", cam.transform);
        // The MainCamera tag is what Camera.main looks up.
        cam.theCamera.gameObject.tag = "MainCamera";
        cam.cameraDataList.Add(View("LevelCamera", new Vector3(0, 0, -20)));
        cam.cameraDataList.Add(View("PlayerCamera", new Vector3(0, 0, -10)));
        // Index 0 is the level view at z −20 and index 1 the player view at z −10; the camera
        // starts on the level view.
        cam.nowCameraData = cam.cameraDataList[0];

        Build.Add<BeltConfig>("BeltConfig");
        var sound = Build.Add<SoundSetting>("SoundSetting");
        sound.masterAudio = Build.Add<MasterAudio>("MasterAudio");
        Build.Add<PlaylistController>("PlaylistController").startPlaylistName = "Cover";
        Build.Add<BGMStayCtrl>("BGMStayCtrl");

        var rule = Build.Add<InGameRule>("InGameRule");
        rule.levelPositionOffset = 100;
        rule.cameraFollow = cam;
        rule.playerSelectPrefabLoader = Build.Add<EasyPrefabNode>("PlayerSelectLoader", rule.transform);
        // Resources.Load returns null when "PlayerSelectBelt" is missing, and the node would then
        // hold no prefab.
        rule.playerSelectPrefabLoader.nodeList.Add(new EasyPrefabNodeData
        {
            name = "PlayerSelectBelt", scale = Vector3.one, prefab = Resources.Load<GameObject>("PlayerSelectBelt")
        });
        rule.playerSelectPlayerStartPosition = Build.Go("PlayerStartPosition", rule.transform).transform;
        rule.checkExitGame = Build.Add<CheckExitGame>("CheckExitGame");

        var canvas = Build.Canvas("Canvas");
        var ui = canvas.gameObject.AddComponent<InGameUI>();
        ui.gameRule = rule;
        // The rule and the UI reference each other, so both assignments are needed.
        rule.ui = ui;
        Hud(ui, canvas.transform);
        Menus(ui, canvas.transform);

        var widgets = Build.Add<WidgetManager>("Widgets", canvas.transform);
        // The manager's widget root is its own transform, so widgets it creates are placed under
        // it.
        widgets.widgetRoot = widgets.transform;
        Build.Ui<FinalPosition>("FWindow", canvas.transform).positionType = FinalPosition.PositionType.FWindow;
        // This comes last so that registered parts find the canvas with its HUD, menus, widget
        // root and FWindow target already built.
        Build.BuildSceneParts(canvas.transform);
    }

    static GameCamera.CameraConfig View(string name, Vector3 offset)
    {
        return new GameCamera.CameraConfig { name = name, positionOffset = offset, positionDamping = new Vector3(60, 60, 60) };
    }

    // A UI object with a named tween of its scale (shown 1, hidden 0).
    static UITween Tweened(string name, Transform parent, string tweenName)
    {
        var tween = Build.Ui<UITween>(name, parent);
        tween.tweenName = tweenName;
        return tween;
    }

    static void Hud(InGameUI ui, Transform canvas)
    {
        var hud = Build.Ui("HUD", canvas, Screen.width, Screen.height);
        // SetAsFirstSibling draws the jump area behind every later HUD child, so buttons laid over
        // it receive their own clicks first.
        Build.Button("JumpArea", hud, ui, "JumpItem").transform.SetAsFirstSibling();
        ui.levelInfoTweenName = "levelInfo";
        // levelInfoTweenName must be set before this line because the tween takes its name from
        // it.
        ui.levelText = Build.Text("LevelText", Tweened("LevelInfo", hud, ui.levelInfoTweenName).transform);
        for (int i = 1; i <= 3; i++)
        {
            var star = Tweened("Star" + i, hud, "star");
            star.gameObject.AddComponent<Image>();
            ui.inGameStarTweens.Add(star);
            // Sound names "Star1" to "Star3" match the star tweens by index.
            ui.inGameStarAdditionSound.Add("Star" + i);
        }
        Build.Button("PauseButton", hud, ui, "OnPause");

        var player = Build.Button("PlayerButton", hud);
        // The Skin target here is the position type that the player-claim icons use as their
        // target.
        player.gameObject.AddComponent<FinalPosition>().positionType = FinalPosition.PositionType.Skin;
        var open = player.gameObject.AddComponent<WidgetButton>();
        open.button = player;
        open.widgetData = new WidgetPushData(WidgetName.PlayerSelect, true, true, false, false, true);
        ui.playerButtonIcon = Build.Ui<ImageSpriteSizeSetter>("Icon", player.transform);
        ui.playerButtonIcon.image = ui.playerButtonIcon.gameObject.AddComponent<Image>();
        Tweened("ChangePlayer", player.transform, "changePlayer");
        ui.changePlayerTweens.Add("changePlayer");
        var medals = Build.Ui<PropertyDisplayer>("MedalUnlock", player.transform);
        medals.currentInfoText = Build.Text("Count", medals.transform);
        // "/{0}" is the trailing text format, and "0" is the value format.
        medals.trailStr = "/{0}";
        medals.valueStringForamt = "0";
        ui.playerMedalUnlockProperty = new[] { medals };
    }

    static void Menus(InGameUI ui, Transform canvas)
    {
        ui.pauseMenu = Menu("PauseMenu", canvas, "pause");
        Labeled("Resume", ui.pauseMenu.transform, ui, "OnResume");
        MenuButtons(ui, ui.pauseMenu.transform);

        ui.failMenu = Menu("FailMenu", canvas, "fail");
        MenuButtons(ui, ui.failMenu.transform);
        var skip = Labeled("SkipLevel", ui.failMenu.transform, null, null);
        skip.gameObject.AddComponent<NextLevelIsUnlock>();
        // The skip button has no target of its own; its click goes to OnClick on the
        // SkipLevelButton added to it.
        skip.onClick.AddPersistentListener(skip.gameObject.AddComponent<SkipLevelButton>(), "OnClick");

        ui.winMenu = Menu("WinMenu", canvas, "win");
        ui.winMenuTitle = Build.Text("Title", ui.winMenu.transform);
        ui.winMenuTitleInfo.AddRange(new[] { "Finished", "Good", "Great", "Perfect" });
        for (int i = 1; i <= 3; i++)
            ui.winMenuStarTweens.Add(Tweened("Star" + i, ui.winMenu.transform, "winStar"));
        var buttons = Tweened("Buttons", ui.winMenu.transform, "winOver");
        ui.winOverItemTween = buttons.gameObject.AddComponent<UITweenList>();
        var next = Labeled("NextLevel", buttons.transform, ui, "OnNextLevel");
        var last = Build.Text("LastLevel", buttons.transform, "More levels soon");
        var check = buttons.gameObject.AddComponent<NextLevelAvailableCheck>();
        check.availableStateItems.Add(next.gameObject);
        check.unAvailableStateItems.Add(last.gameObject);
        MenuButtons(ui, buttons.transform);
        // At this point the container holds five children: NextLevel, LastLevel, Restart,
        // LevelSelect and Home. Each one gets a "winButton" tween in its own element, in sibling
        // order.
        foreach (Transform button in buttons.transform)
        {
            var element = new UITweenList.TweenElement();
            element.items.Add(button.gameObject.AddComponent<UITween>());
            element.items[0].tweenName = "winButton";
            ui.winOverItemTween.elementList.Add(element);
        }
    }

    static GameObject Menu(string name, Transform canvas, string tweenName)
    {
        var menu = Tweened(name, canvas, tweenName).gameObject;
        // Every menu is built inactive.
        menu.SetActive(false);
        return menu;
    }

    static void MenuButtons(InGameUI ui, Transform menu)
    {
        Labeled("Restart", menu, ui, "OnRestart");
        Labeled("LevelSelect", menu, ui, "OnLevelSelect");
        Labeled("Home", menu, ui, "OnBackCover");
    }

    // A menu button with its name as its label.
    static Button Labeled(string name, Transform parent, Object target, string method)
    {
        var button = Build.Button(name, parent, target, method);
        Build.Text("Label", button.transform, name);
        return button;
    }
}
