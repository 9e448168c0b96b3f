/*
 * The levels (Resources "Level/level1".."Level/level40", one plain layout), the belt, player and item prefabs
 * their rows load, the player skins, the save-me panel and the rate-me handler.
 *
 * The layout, in the XY plane around the level's position: three belts, each a loop around a line from x -3 to 3
 * (1 unit above and below it), centred at y -5, 0 and 5, all running clockwise (one side in 2 s). The player starts on
 * the top of the lowest belt and passes a checkpoint and a star; a jump from that top lands under the middle
 * belt, which carries the player round its left end (to the second star) onto its top; a jump from there lands under
 * the top belt, round its left end (third star) onto its top and into the finish. A spike hangs under the lowest
 * belt; a jump from a belt end flies off screen.
 */
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;

public static class LevelAssets
{
    public const int LevelCount = 40;

    // The plain layout under parent: a BeltLevel whose EasyPrefabNode rows hold three belts and the player (no items,
    // so it can serve as a preview). It lies within x -4..4 and y -7..7 around its position and is seen by a camera
    // looking along +z (e.g. orthographic, size 8, 10 units in front).
    public static BeltLevel Layout(Transform parent)
    {
        var level = Build.Add<BeltLevel>("Level", parent);
        level.prefabLoader = level.gameObject.AddComponent<EasyPrefabNode>();
        for (int i = 0; i < 3; i++)
            Row(level, "Belt" + (i + 1), "Belt", 0, 5 * i - 5, -90);
        Row(level, "Player", "Player", -2, -4);
        return level;
    }

    static void Row(BeltLevel level, string name, string part, float x, float y, float angleX = 0)
    {
        level.prefabLoader.nodeList.Add(new EasyPrefabNodeData
        {
            name = name, position = new Vector3(x, y, 0), angle = new Vector3(angleX, 0, 0), scale = Vector3.one,
            prefab = Resources.Load<GameObject>("LevelParts/" + part), exData = new List<EasyPrefabsStringData>()
        });
    }

    static GameObject Level(int n)
    {
        var level = Layout(null);
        level.name = "level" + n;
        Row(level, "CheckPoint", "CheckPoint", -1, -3.5f);
        Row(level, "Star1", "Star", 0, -3.5f);
        Row(level, "Spike", "Spike", 0, -6.5f);
        Row(level, "Star2", "Star", -1, 1.5f);
        Row(level, "Star3", "Star", -3.5f, 5);
        Row(level, "Finish", "Finish", 1, 6.5f);
        return level.gameObject;
    }

    static CurvySpline Spline(string name, Transform parent, bool closed)
    {
        var spline = Build.Add<CurvySpline>(name, parent);
        spline.Interpolation = CurvyInterpolation.Linear;
        spline.Closed = closed;
        return spline;
    }

    // A belt: the maker's centre line, the loop its mover carries items on (with the collider the player lands on),
    // and the outlines, laid out by the maker itself.
    static GameObject Belt()
    {
        var maker = Build.Add<BeltRectMaker>("Belt");
        maker.centerSpline = Spline("Center", maker.transform, false);
        Build.Add<CurvySplineSegment>("CP0", maker.centerSpline.transform).transform.localPosition = new Vector3(-3, 0, 0);
        Build.Add<CurvySplineSegment>("CP1", maker.centerSpline.transform).transform.localPosition = new Vector3(3, 0, 0);
        maker.moveSplines = new[] { Spline("Move", maker.transform, true), Spline("MoveBack", maker.transform, true) };
        maker.detailSplines = new[] { Spline("Detail", maker.transform, true), Spline("DetailBack", maker.transform, true) };
        var mover = maker.moveSplines[0].gameObject.AddComponent<BeltMover>();
        mover.movePathSpline = maker.moveSplines[0];
        mover.gameObject.AddComponent<BoxCollider>().size = new Vector3(6.2f, 0.5f, 2.2f);
        maker.SnapPaths();
        return maker.gameObject;
    }

    static GameObject Player()
    {
        var player = Build.Add<BeltPlayer>("Player");
        var go = player.gameObject;
        player.currentState = BeltPlayer.PlayerState.InitInBelt;
        player.jumpMoveSpeed = 2.5f;
        player.beltFollowItem = go.AddComponent<BeltFollowItem>();
        player.beltFollowItem.skinRoot = Build.Go("SkinRoot", go.transform).transform;
        player.beltFollowItem.skinItem = Build.Go("Skin", player.beltFollowItem.skinRoot);
        player.itemFlash = go.AddComponent<ItemFlash>();
        player.rotationParticle = Build.Add<ParticleSystem>("RotationParticle", go.transform);
        player.rotationEffectRenderer = Build.Add<SpriteRenderer>("RotationEffect", go.transform);
        Trigger(go).size = Vector3.one;
        return go;
    }

    static BoxCollider Trigger(GameObject go)
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * 0.6f;
        return box;
    }

    static T Item<T>(string name) where T : Component
    {
        var item = Build.Add<T>(name);
        Trigger(item.gameObject);
        return item;
    }

    static GameObject Finish()
    {
        var finish = Item<FinishItem>("Finish");
        finish.hidePivot = Build.Go("HidePivot", finish.transform).transform;
        finish.hidePivot.localScale = Vector3.one * 0.2f;
        finish.effect = Build.Add<ParticleSystem>("Effect", finish.transform);
        var main = finish.effect.main;
        main.duration = 0.5f;
        return finish.gameObject;
    }

    // The continue offer: coins or a watched ad (an UnlockTypePanel priced by the data's plain coin item), a "no
    // thanks" button and the countdown clock, which runs in unscaled time while the game is paused.
    static GameObject SavemePanel()
    {
        var panel = Build.Ui<SavemePanel>("SavemePanel", null, Screen.width, Screen.height);
        panel.setTimeScale = true;
        var unlock = panel.unlockTypePanel = Build.Ui<UnlockTypePanel>("UnlockType", panel.transform);
        GDEUnLockItemData price;
        "IgnoreNullUnlockItem".TryGetCustom(out price);
        unlock.unLockItem = price;
        unlock.coinUnlockRoot = Build.Button("Coin", unlock.transform, unlock, "UnLockByCashBuy").gameObject;
        unlock.coinPriceText = Build.Text("Price", unlock.coinUnlockRoot.transform);
        unlock.watchUnlockRoot = Build.Button("WatchAd", unlock.transform, unlock, "UnLockByWatchAd").gameObject;
        Build.Button("NoThanks", panel.transform, panel, "CancelSaveme");
        var clock = panel.secondClock = Build.Ui<SecondClock>("Clock", panel.transform);
        clock.ignoreTimeScale = true;
        clock.secondTextList.Add(Build.Text("Count", clock.transform));
        clock.timeClickSound = clock.gameObject.AddComponent<AudioSource>();
        return panel.gameObject;
    }

    [UnityEngine.StandIn.RegisterAssets]
    static void Register()
    {
        Build.Prefab("LevelParts/Belt", Belt);
        Build.Prefab("LevelParts/Player", Player);
        Build.Prefab("LevelParts/Star", () =>
        {
            var star = Item<EatItem>("Star");
            star.skinRoot = Build.Go("Skin", star.transform).transform;
            return star.gameObject;
        });
        Build.Prefab("LevelParts/CheckPoint", () =>
        {
            var point = Item<SavemeCheckPoint>("CheckPoint");
            point.view = Build.Go("View", point.transform);
            return point.gameObject;
        });
        Build.Prefab("LevelParts/Spike", () => Item<DeathItem>("Spike").gameObject);
        Build.Prefab("LevelParts/Finish", Finish);
        for (int i = 1; i <= LevelCount; i++)
        {
            int n = i;
            Build.Prefab("Level/level" + n, () => Level(n));
        }
        for (int i = 1; i <= 24; i++)
        {
            string path = "Player/player" + i;
            Build.Prefab(path, () => Build.Add<SpriteRenderer>(path).gameObject);
        }
        Build.Prefab("UIPrefab/SavemePanel", SavemePanel);
        Build.Prefab("RatemeLevelHandler", () => Build.Add<RatemeLevelHandler>("RatemeLevelHandler").gameObject);
    }
}
