/*
 * The top bar and the shop: the scene parts FirstPurchaseSingleton, TopBar (the tab buttons of the shop widget,
 * the cash and gold buttons with their counters and the coin adder), MainBackButton and GarageTip; the prefabs
 * Widget/CompositeShops (tabs: cash shop, gold shop, first purchase, daily bonus, spin, outlets, settings) and
 * Widget/FirstPurchaseTipPanel.
 */
using milaTor.Widget;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Builds the top bar and shop assets with Build and wires each component's fields to the children
/// created with it. Shops assembles one CompositieWidget out of seven tab widgets. Some of these
/// are made here, and others come from DailyAssets and OfferAssets. Tab registers each widget
/// together with its button, so a button's index always names its own tab. Small helpers build the
/// repeated pieces: state buttons, icon animations, back buttons, cash-pack lists and on/off
/// toggles.
/// </summary>
public static class ShopAssets
{
    [RegisterAssets]
    static void Register()
    {
        // before the top bar: its first-purchase button checks the offer when it is enabled
        Build.ScenePart("FirstPurchaseSingleton", canvas => Build.Add<FirstPurchaseSingleton>("FirstPurchaseSingleton"));
        Build.ScenePart("TopBar", TopBar);
        Build.ScenePart("MainBackButton", canvas => BackButton("MainBackButton", canvas));
        Build.ScenePart("GarageTip", GarageTip);
        Build.Prefab("Widget/CompositeShops", Shops);
        Build.Prefab("Widget/FirstPurchaseTipPanel", FirstPurchaseTip);
    }

    static void TopBar(Transform canvas)
    {
        var bar = Build.Ui<TopBarW>("TopBar", canvas, Screen.width, 120);
        bar.widgetName = WidgetName.TopBar;
        bar.dailyButton = StateButton("DailyButton", bar.transform);
        bar.dailySpinButton = StateButton("SpinButton", bar.transform);
        // Of the state buttons, only the spin button gets a light item type and alwayCheckLight.
        bar.dailySpinButton.lightItemType = WidgetName.SpinPrizeWheelPanel;
        bar.dailySpinButton.alwayCheckLight = true;
        bar.outletsButton = StateButton("OutletsButton", bar.transform);
        bar.firstPuechaseButton = StateButton("FirstPurchaseButton", bar.transform);
        bar.firstPuechaseButton.gameObject.AddComponent<FirstPurchaseCheckButton>();
        var gift = Animation("Gift", bar.firstPuechaseButton.transform);
        gift.sprites.Add(Resources.Load<Sprite>("UI/Gift1"));
        gift.sprites.Add(Resources.Load<Sprite>("UI/Gift2"));
        bar.settingButton = StateButton("SettingButton", bar.transform);
        var gear = Build.Ui("Gear", bar.settingButton.transform).gameObject.AddComponent<UITween>();
        gear.tweenName = "SettingButton";
        gear.tweenType = UITween.TweenType.Rotation;
        gear.targetValue = new Vector3(0, 0, -90);

        bar.cashButton = Build.Button("CashButton", bar.transform);
        var money = Build.Text("Money", bar.cashButton.transform).gameObject.AddComponent<moneyShow>();
        // moneyShow is added to the object that Build.Text made, so its text field points at the
        // Text already on that object.
        money.text = money.GetComponent<Text>();
        // PositionType.Money is the value that RewardAnimType.Init copies into a money reward
        // animation's targetType, so this counter and those animations share one tag.
        money.gameObject.AddComponent<FinalPosition>().positionType = FinalPosition.PositionType.Money;
        var adder = Build.Button("CoinAdder", bar.cashButton.transform).gameObject.AddComponent<WidgetButton>();
        // Reset runs before widgetData is assigned, so the value set on the next line is not
        // replaced by whatever Reset puts there.
        adder.Reset();
        // Points the adder at the CompositeShops widget and its ShopPanle tab, the cash shop that
        // Shops builds.
        adder.widgetData = new WidgetPushData(WidgetName.CompositeShops, WidgetName.ShopPanle, true, true, false, false, true);
        adder.gameObject.AddComponent<UITween>().tweenName = "CoinAdder";

        bar.golaButton = Build.Button("GoldButton", bar.transform);
        // The gold counter gets the Gold tag, matching gold rewards in the same way as the money
        // counter above.
        Build.Text("Gold", bar.golaButton.transform).gameObject.AddComponent<FinalPosition>().positionType = FinalPosition.PositionType.Gold;
    }

    // A button with its red point, chosen and unchosen images and click sound.
    static ThreeStateButton StateButton(string name, Transform parent)
    {
        var button = Build.Button(name, parent);
        button.gameObject.AddComponent<ClickEventSound>().soundType = "Click";
        Build.Ui<Image>("RedPoint", button.transform, 20, 20);
        // RedPoint and SelectedImage are created before the ThreeStateButton exists and are not
        // assigned here. UnselectedImage is created after Reset and assigned by hand, so that
        // assignment survives Reset.
        Build.Ui("SelectedImage", button.transform);
        var item = button.gameObject.AddComponent<ThreeStateButton>();
        item.Reset();
        item.UnselectedObj = Build.Ui("UnselectedImage", button.transform).gameObject;
        return item;
    }

    static UiAnimation Animation(string name, Transform parent)
    {
        // The returned animation has an empty sprite list. TopBar fills it for the gift, while
        // GarageTip and FirstPurchaseTip leave it as it is.
        return Build.Ui<Image>(name, parent, 60, 60).gameObject.AddComponent<UiAnimation>();
    }

    static MainBackButton BackButton(string name, Transform parent)
    {
        var button = Build.Button(name, parent);
        var back = button.gameObject.AddComponent<MainBackButton>();
        back.backButton = button;
        return back;
    }

    static void GarageTip(Transform canvas)
    {
        var tip = Build.Ui<GarageTip>("GarageTip", canvas);
        var button = Build.Button("TipButton", tip.transform);
        // Unlike StateButton, no Reset is called here; _button is set directly on the new
        // ThreeStateButton.
        tip.targetButton = button.gameObject.AddComponent<ThreeStateButton>();
        tip.targetButton._button = button;
        Animation("Gift", button.transform);
    }

    static GameObject Shops()
    {
        var shops = Build.Ui<CompositieWidget>("CompositeShops", null, Screen.width, Screen.height);
        var buttons = Build.Ui("TabButtons", shops.transform, Screen.width, 80);

        var cash = Build.Ui<ShopW>("ShopPanle", shops.transform);
        cash.panelRootAdjustTopAnchor = Build.Ui("Panel", cash.transform);
        var close = BackButton("CloseButton", cash.transform);
        close.backSceneName = "";
        cash.closeButton = close.gameObject;
        CashPacks(cash.panelRootAdjustTopAnchor);
        // Tabs are added in the order cash, gold, first purchase, daily, spin, outlets and
        // settings, which gives them indices 0 to 6. For example, the settings button calls
        // OpenTab(6).
        Tab(shops, buttons, cash, WidgetName.ShopPanle);

        // The gold shop tab is a bare Widget with no content built under it.
        Tab(shops, buttons, Build.Ui<Widget>("GoldShopPanel", shops.transform), WidgetName.GoldShopPanel);

        var first = Build.Ui<FirstPurchaseW>("FirstPurchasePanel", shops.transform);
        // The first-purchase panel is given the shops widget directly. OfferTab reaches the same
        // widget through GetComponentInParent, because it is parented under shops.transform.
        first.parentCompositieWidget = shops;
        CashPacks(first.transform);
        Tab(shops, buttons, first, WidgetName.FirstPurchasePanel);

        Tab(shops, buttons, DailyAssets.DailyPanel(shops.transform), WidgetName.DailyPanel);
        Tab(shops, buttons, DailyAssets.SpinPanel(shops.transform), WidgetName.SpinPrizeWheelPanel);
        Tab(shops, buttons, OfferAssets.OfferTab(shops.transform), WidgetName.OutletsPanel);

        var setting = Build.Ui<SettingPanelW>("SettingPanel", shops.transform);
        ((Widget)setting).OnHide.AddPersistentListener(setting, "OnHide");
        var sound = setting.gameObject.AddComponent<SoundSetting>();
        sound.sound = Switch("Sound", setting.transform);
        sound.music = Switch("Music", setting.transform);
        Tab(shops, buttons, setting, WidgetName.SettingPanel);
        return shops.gameObject;
    }

    // A tab of the shop widget with its button (which opens the tab by its index).
    static void Tab(CompositieWidget shops, Transform buttons, Widget tab, WidgetName id)
    {
        tab.widgetName = id;
        // The button is named from the enum value, such as "ShopPanleTab".
        var button = Build.Button(id + "Tab", buttons);
        // The index is read before the tab is added, so the argument equals the tab's position in
        // tabWidgets: 0 for the first call, 1 for the next, and so on.
        button.onClick.AddPersistentListener(shops, "OpenTab", shops.tabWidgets.Count);
        shops.tabWidgets.Add(tab);
        // tabWidgets and tabButtons grow together, so the same index reaches a tab and its button.
        shops.tabButtons.Add(button.gameObject);
    }

    // The list of cash packs (Shop) with its BuyCashButton template.
    static void CashPacks(Transform parent)
    {
        var list = Build.Ui<Shop>("CashPacks", parent, 600, 600);
        // The pack button is a child of its list and serves as the list's cashPackPrefab. The cash
        // panel and the first-purchase panel each get their own list and template.
        var pack = Build.Button("BuyCashButton", list.transform).gameObject.AddComponent<BuyCashButton>();
        pack.Reset();
        pack.realMoneyText = Build.Text("Price", pack.transform);
        pack.addCoinText = Build.Text("Coin", pack.transform);
        pack.hotImage = Build.Ui<Image>("Hot", pack.transform, 30, 30);
        pack.iconImage = Build.Ui<Image>("Icon", pack.transform, 60, 60);
        list.cashPackPrefab = pack;
    }

    // A sound or music toggle with its on and off images.
    static Toggle Switch(string name, Transform parent)
    {
        var toggle = Build.Ui<Toggle>(name, parent, 120, 60);
        // ONOFF holds the two images. The Toggle itself is returned because SoundSetting keeps the
        // Toggle, not the ONOFF.
        var state = toggle.gameObject.AddComponent<ONOFF>();
        state.on = Build.Ui<Image>("On", toggle.transform);
        state.off = Build.Ui<Image>("Off", toggle.transform);
        return toggle;
    }

    static GameObject FirstPurchaseTip()
    {
        var tip = Build.Ui<FirstPurchaseTipW>("FirstPurchaseTipPanel", null, Screen.width, Screen.height);
        var icon = Build.Ui<Image>("Icon", tip.transform, 80, 80);
        // Icons, reward animations and particles are each one-element arrays, and the only
        // GetRewardAnim sits on the icon itself.
        tip.icons = new[] { icon };
        tip.anims = new[] { icon.gameObject.AddComponent<GetRewardAnim>() };
        tip.uiAnimation = Animation("Light", tip.transform);
        tip.particl = new[] { Build.Ui("Particle", tip.transform).gameObject };
        return tip.gameObject;
    }
}
