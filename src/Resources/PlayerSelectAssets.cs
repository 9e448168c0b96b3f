/*
 * The player-select widget (Widget/PlayerSelect): the scrolling player list with its cell template, the arrow
 * buttons, the index label, the medal bar, the unlock panel of the shown player with the tweens of its buttons,
 * and the unlock-all-players button. The widget's OnShow calls PlayerSelect.Init, as wired in the editor.
 * Also the preview belt ("PlayerSelectBelt") that the game scene's player-select loader puts above the level.
 */
using System.Collections.Generic;
using GameDataEditor;
using EnhancedUI.EnhancedScroller;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public static class PlayerSelectAssets
{
    [UnityEngine.StandIn.RegisterAssets]
    static void Register()
    {
        Build.Prefab("Widget/" + WidgetName.PlayerSelect, Panel);
        Build.Prefab("PlayerSelectBelt", PreviewBelt);
    }

    // A level belt 3 units above the loader, whose origin is the preview player's start: its jump lands under the belt.
    static GameObject PreviewBelt()
    {
        GameObject root = Build.Go("PlayerSelectBelt");
        Part("LevelParts/Belt", root.transform, new Vector3(0, 3, 0), new Vector3(-90, 0, 0));
        Part("LevelParts/Player", root.transform, Vector3.zero, Vector3.zero);
        return root;
    }

    static void Part(string path, Transform parent, Vector3 position, Vector3 angle)
    {
        GameObject part = (GameObject)Object.Instantiate(Resources.Load<GameObject>(path), parent, false);
        part.name = path.Substring(path.LastIndexOf('/') + 1);
        part.transform.localPosition = position;
        part.transform.localEulerAngles = angle;
    }

    static GameObject Panel()
    {
        RectTransform root = Build.Ui("PlayerSelect", null, Screen.width, Screen.height);
        Widget widget = root.gameObject.AddComponent<Widget>();
        PlayerSelect select = root.gameObject.AddComponent<PlayerSelect>();
        widget.OnShow.AddPersistentListener(select, "Init");

        select.initChildCount = 0; // the scene's loader holds no children before it loads the belt
        select.playerIndex = Build.Text("Index", root);
        Build.Button("Prev", root).onClick.AddPersistentListener(select, "JumpByIndexStep", -1);
        Build.Button("Next", root).onClick.AddPersistentListener(select, "JumpByIndexStep", 1);

        // A horizontal list 3 cells wide; the padding lets the first and last cells reach the middle.
        RectTransform players = Build.Ui("Players", root, 600, 200);
        players.gameObject.AddComponent<ScrollRect>();
        EnhancedScroller scroller = players.gameObject.AddComponent<EnhancedScroller>();
        scroller.scrollDirection = EnhancedScroller.ScrollDirectionEnum.Horizontal;
        scroller.padding = new RectOffset(200, 200, 0, 0);
        scroller.snapping = true;
        PlayerList list = players.gameObject.AddComponent<PlayerList>();
        list.scroller = scroller;
        list.playerSelect = select;
        list.cellViewPrefab = Cell(root);
        select.playerScrollList = list;

        select.medalInfoProperty = Build.Ui<PropertyDisplayer>("Medal", root);
        select.medalInfoProperty.trailStr = "/{0}";
        select.medalInfoProperty.currentInfoText = Build.Text("Count", select.medalInfoProperty.transform);
        select.medalInfoProperty.current = Build.Ui<ProcessBar>("Bar", select.medalInfoProperty.transform);
        select.medalInfoProperty.current.slotImage = select.medalInfoProperty.current.gameObject.AddComponent<Image>();

        select.unlockType = UnlockPanel(root, out select.unlockButtonTween);

        select.unlockAllPlayers = Build.Ui<UnlockAllItems_Players>("UnlockAllPlayers", root);
        select.unlockAllPlayers.analyticsKeyWord = "UnlockAllPlayers";
        select.unlockAllPlayers.unlockTypePrefsKeys.Add("Players");
        UnlockTypePanel allPanel = select.unlockAllPlayers.gameObject.AddComponent<UnlockTypePanel>();
        GDEDataExtensions.InitGDEDataManager();
        allPanel.unLockItem = new GDEUnLockItemData();
        allPanel.unLockItem.LoadFromDict(string.Empty, new Dictionary<string, object>
        {
            { "usd", "4.99" }, { "purchaseId", "unlockallplayers" }, { "unlockType", "Dollar" }
        });
        allPanel.dollarUnlockRoot = Build.Button("Buy", allPanel.transform, allPanel, "UnLockByPurchassItem").gameObject;
        allPanel.dollarPrice = Build.Text("Price", allPanel.dollarUnlockRoot.transform);
        select.unlockAllPlayers.unlockTypePanel = allPanel;
        return root.gameObject;
    }

    // The list cell template (inactive; the scroller shows copies): icon, number, lock and selected frame.
    static PlayerListElement Cell(Transform parent)
    {
        PlayerListElement cell = Build.Ui<PlayerListElement>("Cell", parent, 200, 200);
        cell.gameObject.AddComponent<Image>();
        cell.icon = Build.Ui<ImageSpriteSizeSetter>("Icon", cell.transform, 160, 160);
        cell.icon.image = cell.icon.gameObject.AddComponent<Image>();
        cell.indexText = Build.Text("Index", cell.transform);
        cell.lockedStateItems.Add(Build.Ui("Lock", cell.transform).gameObject);
        cell.selectedStateItems.Add(Build.Ui("Selected", cell.transform).gameObject);
        cell.gameObject.SetActive(false);
        return cell;
    }

    // The unlock ways of the shown player; the buttons' scale tweens play when a locked player is shown.
    static UnlockTypePanel UnlockPanel(Transform parent, out UITweenList tweens)
    {
        UnlockTypePanel panel = Build.Ui<UnlockTypePanel>("Unlock", parent);
        panel.unlockTypesRoot = Build.Ui("Types", panel.transform).gameObject;
        Transform types = panel.unlockTypesRoot.transform;
        tweens = panel.gameObject.AddComponent<UITweenList>();
        tweens.elementList.Add(new UITweenList.TweenElement());

        panel.coinUnlockRoot = Way("Coin", types, panel, "UnLockByCashBuy", tweens);
        panel.coinPriceText = Build.Text("Price", panel.coinUnlockRoot.transform);
        panel.goldUnlockRoot = Way("Gold", types, panel, "UnLockByGoldBuy", tweens);
        panel.goldPriceText = Build.Text("Price", panel.goldUnlockRoot.transform);
        panel.watchUnlockRoot = Way("WatchAd", types, panel, "UnLockByWatchAd", tweens);
        panel.dollarUnlockRoot = Way("Dollar", types, panel, "UnLockByPurchassItem", tweens);
        panel.dollarPrice = Build.Text("Price", panel.dollarUnlockRoot.transform);
        panel.giftUnlockRoot = Way("Gift", types, panel, "UnLockByOnGift", tweens);

        GameObject level = Build.Ui("Level", types).gameObject;
        panel.levelUnlockRoots.Add(level);
        panel.levelRequireText = Build.Text("Text", level.transform);
        panel.levelRequireTipText = Build.Text("Tip", level.transform);
        GameObject medal = Build.Ui("Medal", types).gameObject;
        panel.medalUnlockRoots.Add(medal);
        panel.medalRequireText = Build.Text("Text", medal.transform);
        return panel;
    }

    static GameObject Way(string name, Transform parent, UnlockTypePanel panel, string method, UITweenList tweens)
    {
        Button button = Build.Button(name, parent, panel, method);
        tweens.elementList[0].items.Add(button.gameObject.AddComponent<UITween>());
        return button.gameObject;
    }
}
