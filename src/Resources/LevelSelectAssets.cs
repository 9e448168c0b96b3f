/*
 * The level-select widget (Widget/LevelSelectPanel): the paged level map with its icon and page header
 * templates, page buttons, dots and moving state, the medal bar, the level rewards with their claim dialog
 * and flying icons, the unlock-all-levels button and the money and gold targets the rewards fly to.
 * The widget's OnShow calls LevelSelect.InitLevels, as wired in the editor.
 */
using System.Collections.Generic;
using GameDataEditor;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the single level-select widget prefab. Panel puts a Widget and a LevelSelect on one root,
/// then builds the full-screen map. The map's Content holds both templates the two LevelListMakers
/// copy: the level icon and the page header. The page buttons, page states and page dots all point
/// at that same SelectType1 map. Prices come from Price, which fills unlock items from dictionaries
/// of field values. Flight and Target build the reward animations and the FinalPosition targets
/// they share a position type with.
/// </summary>
public static class LevelSelectAssets
{
    [UnityEngine.StandIn.RegisterAssets]
    static void Register()
    {
        Build.Prefab("Widget/" + WidgetName.LevelSelectPanel, Panel);
    }

    static GameObject Panel()
    {
        RectTransform root = Build.Ui("LevelSelectPanel", null, Screen.width, Screen.height);
        Widget widget = root.gameObject.AddComponent<Widget>();
        LevelSelect select = root.gameObject.AddComponent<LevelSelect>();
        widget.OnShow.AddPersistentListener(select, "InitLevels");

        SelectType1 map = Build.Ui<SelectType1>("Map", root, Screen.width, Screen.height);
        map.content = Build.Ui("Content", map.transform);
        // moveScale is set to 1.
        map.moveScale = 1;
        select.pageSelect = map;

        select.maker = Build.Ui<LevelListMaker>("Levels", root);
        // The icon template is built inside the map's content, next to the header template.
        select.maker.copyLevel = Icon(map.content).gameObject;
        // Worked layout: 3 × 4 gives 12 icons a page, 200 units apart. The negative y spacing lays
        // rows downward, and pages are a screen width apart, matching the full-screen map.
        select.maker.tileX = 3;
        select.maker.tileY = 4;
        select.maker.tileXDistance = 200;
        select.maker.tileYDistance = -200;
        select.maker.pageDistance = Screen.width;
        select.maker.positionOffset = new Vector2(-200, 300);

        select.headerMaker = Build.Ui<LevelListMaker>("Headers", root);
        LevelPage header = Build.Ui<LevelPage>("Header", map.content);
        header.pageHeader = Build.Text("Text", header.transform);
        select.headerMaker.copyLevel = header.gameObject;
        // One header per page, offset 500 upward.
        select.headerMaker.tileX = 1;
        select.headerMaker.tileY = 1;
        select.headerMaker.pageDistance = Screen.width;
        select.headerMaker.positionOffset = new Vector2(0, 500);

        PageSeelctButtons buttons = Build.Ui<PageSeelctButtons>("PageButtons", root);
        buttons.selectType1 = map;
        buttons.prePageButtons.Add(Build.Button("Prev", buttons.transform));
        buttons.nextPageButtons.Add(Build.Button("Next", buttons.transform));

        PageSeelctStates states = Build.Ui<PageSeelctStates>("PageStates", root);
        states.selectType = map;
        states.pageMovingActiveItems.Add(Build.Ui("Moving", states.transform).gameObject);

        PagePoint1 points = Build.Ui<PagePoint1>("PagePoints", root);
        points.selector = map;
        // Resources.Load gives null for a missing sprite, so these paths must exist.
        points.choosePoint = Resources.Load<Sprite>("UI/PagePointOn");
        points.noChoosePoint = Resources.Load<Sprite>("UI/PagePointOff");
        points.xDistance = 30;
        points.pageIndex = Build.Text("PageIndex", points.transform);

        select.medalInfoProperty = Build.Ui<PropertyDisplayer>("Medal", root);
        select.medalInfoProperty.trailStr = "/{0}";
        select.medalInfoProperty.currentInfoText = Build.Text("Count", select.medalInfoProperty.transform);
        select.medalInfoProperty.current = Build.Ui<ProcessBar>("Bar", select.medalInfoProperty.transform);
        // The bar's slot image is an Image added to the bar's own object.
        select.medalInfoProperty.current.slotImage = select.medalInfoProperty.current.gameObject.AddComponent<Image>();

        select.unlockAllDatas = Build.Ui<UnlockAllItems_Levels>("UnlockAllLevels", root);
        select.unlockAllDatas.analyticsKeyWord = "UnlockAllLevels";
        // "Levels" is the prefs key recorded for this unlock, beside the analytics keyword.
        select.unlockAllDatas.unlockTypePrefsKeys.Add("Levels");
        UnlockTypePanel allPanel = select.unlockAllDatas.gameObject.AddComponent<UnlockTypePanel>();
        // The purchase is priced at "2.99" with no coins.
        allPanel.unLockItem = Price("Dollar", 0, "2.99", "unlockalllevels");
        allPanel.dollarUnlockRoot = Build.Button("Buy", allPanel.transform, allPanel, "UnLockByPurchassItem").gameObject;
        // The label "$ 2.99" is typed separately from the item's price, so a price change needs
        // both edited.
        allPanel.dollarPrice = Build.Text("Price", allPanel.dollarUnlockRoot.transform, "$ 2.99");
        select.unlockAllDatas.unlockTypePanel = allPanel;

        LevelSelectRewardTypes rewards = Build.Ui<LevelSelectRewardTypes>("LevelRewards", root);
        rewards.analyticsKeyWord = "LevelReward";
        // This claim dialog has the same layout as the spin panel's: an icon, info text and a
        // Claim button calling OnClaim.
        LotteryItemClaimDialog claim = Build.Ui<LotteryItemClaimDialog>("ClaimDialog", root);
        claim.icons.Add(Build.Ui<Image>("Icon", claim.transform));
        claim.infoText = Build.Text("Info", claim.transform);
        Build.Button("Claim", claim.transform, claim, "OnClaim");
        rewards.claimDialog = claim;
        // Two flights, one to the money target and one to the gold target.
        rewards.rewardTypes.Add(Flight("CashAnim", rewards.transform, FinalPosition.PositionType.Money));
        rewards.rewardTypes.Add(Flight("GoldAnim", rewards.transform, FinalPosition.PositionType.Gold));
        select.levelReward = rewards;

        Target("MoneyTarget", root, FinalPosition.PositionType.Money, -250);
        // The targets sit at x −250 and 250 and y = Screen.height / 2 − 60; for a 1920-high screen
        // that is 900.
        Target("GoldTarget", root, FinalPosition.PositionType.Gold, 250);
        return root.gameObject;
    }

    // The level button template: number, lock, three medals and the unlock panel (coins or an ad).
    static LevelIcon Icon(Transform parent)
    {
        Button button = Build.Button("Level", parent);
        LevelIcon icon = button.gameObject.AddComponent<LevelIcon>();
        button.onClick.AddPersistentListener(icon, "OnClick");
        icon.levelText = Build.Text("Text", icon.transform);
        icon.lockimage = Build.Ui<Image>("Lock", icon.transform).gameObject;
        icon.starImage = Build.Ui("Stars", icon.transform).gameObject;
        icon.starImages = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            icon.starImages[i] = Build.Ui<Image>("Star" + i, icon.starImage.transform);
        }
        UnlockTypePanel panel = Build.Ui<UnlockTypePanel>("Unlock", icon.transform);
        // A level costs 300 coins or an ad, with empty usd and purchaseId.
        panel.unLockItem = Price("CoinAndWatchAd", 300, "", "");
        panel.coinUnlockRoot = Build.Button("Coin", panel.transform, panel, "UnLockByCashBuy").gameObject;
        // The "300" label is typed separately from the price, so both must change together.
        panel.coinPriceText = Build.Text("Price", panel.coinUnlockRoot.transform, "300");
        panel.watchUnlockRoot = Build.Button("WatchAd", panel.transform, panel, "UnLockByWatchAd").gameObject;
        icon.unlockTypePanel = panel;
        return icon;
    }

    // A price typed into the inspector: an item without a record key.
    static GDEUnLockItemData Price(string unlockType, int coin, string usd, string purchaseId)
    {
        // The data manager is initialized before LoadFromDict reads the values.
        GDEDataExtensions.InitGDEDataManager();
        GDEUnLockItemData item = new GDEUnLockItemData();
        // Values are keyed by field name: coin is an int, and usd, purchaseId and unlockType are
        // strings.
        item.LoadFromDict(string.Empty, new Dictionary<string, object>
        {
            { "coin", coin }, { "usd", usd }, { "purchaseId", purchaseId }, { "unlockType", unlockType }
        });
        return item;
    }

    static RewardAnimType Flight(string name, Transform parent, FinalPosition.PositionType type)
    {
        // RewardAnimType is created with new rather than added as a component; only its
        // GetRewardAnim, icon and info live in the hierarchy.
        RewardAnimType flight = new RewardAnimType();
        flight.positionType = type;
        flight.rewardAnim = Build.Ui<GetRewardAnim>(name, parent);
        flight.icon = flight.rewardAnim.gameObject.AddComponent<Image>();
        flight.info = Build.Text("Info", flight.rewardAnim.transform);
        return flight;
    }

    static void Target(string name, Transform parent, FinalPosition.PositionType type, float x)
    {
        FinalPosition target = Build.Ui<FinalPosition>(name, parent);
        target.positionType = type;
        target.transform.localPosition = new Vector3(x, Screen.height / 2f - 60, 0);
    }
}
