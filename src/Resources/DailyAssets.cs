/*
 * The daily spin panel (widget SpinPrizeWheelPanel) and the daily-bonus panel (widget DailyPanel), also the shop's
 * tabs (SpinPanel, DailyPanel); the flying gift (FlyRewardControl) with its paths, watch-ad dialog and rewards, as a
 * part of the game scene.
 */
using System.Reflection;
using FluffyUnderware.Curvy;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers two widget prefabs and one scene part. Each builder creates UI objects with the Build
/// helpers and fills in the components' fields and persistent listeners, so the panels do their
/// work through those components. SpinPanel and DailyPanel take a parent so they can be built under
/// another transform; the registered prefabs pass null. WatchAdButton is shared by the spin panel,
/// the daily panel and the fly dialog. In each case it sends the click to the ad component, and the
/// ad's reward to a named method on the owner. FlyReward runs later, with the scene canvas as its
/// parent, and puts the gift control and its dialog side by side under it.
/// </summary>
public static class DailyAssets
{
    [UnityEngine.StandIn.RegisterAssets]
    static void Register()
    {
        // A null parent builds the panel as a root object, and that root's GameObject is what the
        // lambda hands to Build.Prefab.
        Build.Prefab("Widget/SpinPrizeWheelPanel", () => SpinPanel(null).gameObject);
        Build.Prefab("Widget/DailyPanel", () => DailyPanel(null).gameObject);
        // FlyReward is not run here; the Cover scene's BuildScene invokes registered parts through
        // Build.BuildSceneParts and passes its canvas transform.
        Build.ScenePart("FlyReward", FlyReward);
    }

    // The spin panel under parent: the wheel with its slice template, the spin and watch-ad buttons, the claim dialog.
    public static DailyLotteryReward SpinPanel(Transform parent)
    {
        var panel = Build.Ui<DailyLotteryReward>("SpinPrizeWheelPanel", parent, 600, 800);
        panel.widgetName = WidgetName.SpinPrizeWheelPanel;
        var wheel = Build.Ui<LotteryWheelControl>("Wheel", panel.transform, 500, 500);
        panel.lotteryControl = wheel;
        // One RectTransform serves as both the wheel's rotation root and the parent of its items,
        // assigned in one chained statement.
        wheel.rotationRoot = wheel.itemsParent = Build.Ui("RotationRoot", wheel.transform, 500, 500);
        // The slice template is built as a child of that root, so it is saved inside the prefab
        // rather than as a separate asset.
        wheel.itemPrefab = Slice(wheel.rotationRoot);
        // firstLotteryElementIndex is a non-public instance field of the base class, so it is set
        // by reflection. If the field is renamed, GetField returns null and SetValue throws while
        // the prefab is being built.
        typeof(LotteryBaseControl).GetField("firstLotteryElementIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wheel, 2);
        // Two colour entries, red then yellow. The bgColor = { color } collection initializer
        // calls Add on the list the entry already holds, so that list must be non-null.
        foreach (var color in new[] { Color.red, Color.yellow })
            wheel.wheelColorDatas.Add(new LotteryWheelControl.WheelColorData { bgColor = { color } });
        wheel.callbackEvents.knotAuduioSource = wheel.gameObject.AddComponent<AudioSource>();
        // Resources.Load returns null when "Sound/Knot" is missing, and that null would go into
        // the clip list.
        wheel.callbackEvents.knotClips.Add(Resources.Load<AudioClip>("Sound/Knot"));

        panel.freeSpinItems.Add(Build.Button("Spin", panel.transform, panel, "OnClickSpin").gameObject);
        // The ad button's reward calls OnWatchAdSucceed on the panel.
        panel.adSpinItems.Add(WatchAdButton(panel.transform, panel, "OnWatchAdSucceed").gameObject);
        panel.claimDialog = ClaimDialog(panel.transform);
        return panel;
    }

    // One wheel slice: its coloured fill, icon, name and info.
    static LotteryWheelElement Slice(Transform parent)
    {
        // The slice is 250 square, but its Bg and Fill are 500 square, the same size as the wheel.
        var slice = Build.Ui<LotteryWheelElement>("Element", parent, 250, 250);
        slice.bgItemParent = Build.Ui("Bg", slice.transform, 500, 500);
        var fill = Build.Ui<Image>("Fill", slice.bgItemParent, 500, 500);
        // A Filled image draws only the fraction given by its fillAmount, which lets one full-size
        // fill show a single slice.
        fill.type = Image.Type.Filled;
        slice.bgFills.Add(fill);
        slice.iconImage = Build.Ui<ImageSpriteSizeSetter>("Icon", slice.transform, 80, 80);
        slice.iconImage.image = slice.iconImage.gameObject.AddComponent<Image>();
        slice.nameText = Build.Text("Name", slice.transform);
        slice.infoText = Build.Text("Info", slice.transform);
        return slice;
    }

    static LotteryItemClaimDialog ClaimDialog(Transform parent)
    {
        var dialog = Build.Ui<LotteryItemClaimDialog>("ClaimDialog", parent, 400, 400);
        dialog.icons.Add(Build.Ui<Image>("Icon", dialog.transform));
        dialog.infoText = Build.Text("Info", dialog.transform);
        // The claim button is not stored; it only calls OnClaim on the dialog.
        Build.Button("Claim", dialog.transform, dialog, "OnClaim");
        return dialog;
    }

    // A watch-ad button whose reward calls target's method.
    static WatchAdButtonWithTwoStates WatchAdButton(Transform parent, Object target, string method)
    {
        var button = Build.Button("WatchAd", parent);
        var ad = button.gameObject.AddComponent<WatchAdButtonWithTwoStates>();
        // The click first reaches OnClickWatchVideo. Both listeners are persistent, so they are
        // kept with the object rather than added at run time.
        button.onClick.AddPersistentListener(ad, "OnClickWatchVideo");
        ad.OnReward.AddPersistentListener(target, method);
        return ad;
    }

    // The daily-bonus panel under parent: the row of seven day cells, the claim and watch-ad buttons.
    public static DailyBonusControl DailyPanel(Transform parent)
    {
        var panel = Build.Ui<DailyBonusControl>("DailyPanel", parent, 600, 800);
        panel.widgetName = WidgetName.DailyPanel;
        // five of the seven cells show; the row and its cells are placed by their left edges, the row's starting at
        // the view's left edge
        var scroll = Build.Ui<ScrollRect>("Scroll", panel.transform, 750, 200);
        // Worked sizes: the row is 7 × 150 = 1050 wide and the 750-wide view fits 5 × 150.
        var row = Build.Ui<HorizontalLayoutGroup>("Days", scroll.transform, 1050, 200);
        scroll.content = Left((RectTransform)row.transform);
        // -375 is half of the 750-wide view, the distance from a centred anchor to the view's left
        // edge.
        scroll.content.anchoredPosition = new Vector2(-375, 0);
        for (int i = 0; i < 7; i++)
        {
            var cell = Left(Build.Ui("Day" + (i + 1), row.transform, 150, 200));
            // Cell i's left edge sits at padding.left + 150 × i; for example, i = 3 gives
            // padding.left + 450.
            cell.anchoredPosition = new Vector2(row.padding.left + 150 * i, 0);
            panel.dayList.Add(cell.gameObject);
            // Counts run 100, 200, … 700; only the seventh day (i == 6) is marked gold.
            var reward = new DailyBonusControl.DayReward { count = 100 * (i + 1), isGold = i == 6 };
            reward.countText = Build.Text("Count", cell);
            reward.gotItems.Add(Build.Ui("Got", cell).gameObject);
            reward.todayItems.Add(Build.Ui("Today", cell).gameObject);
            panel.dayRewards.Add(reward);
        }
        // DayLayoutMove gets the row, its layout group and the panel; offset_XX is set as given.
        var move = panel.gameObject.AddComponent<DayLayoutMove>();
        move.LayoutRoot = (RectTransform)row.transform;
        move.dailyBonusControl = panel;
        move.horizontalLayoutGroup = row;
        move.offset_XX = 300;

        // Each reward has two lists: objects for the available state and objects for the
        // already-got state. The first pair is for the normal reward, the second pair for the ad
        // reward.
        panel.rewardAvailableItems.Add(Build.Button("Claim", panel.transform, panel, "GetReward").gameObject);
        panel.rewardGotItems.Add(Build.Text("Claimed", panel.transform, "Come back tomorrow").gameObject);
        panel.adsRewardAvailableItems.Add(WatchAdButton(panel.transform, panel, "GetAdsReward").gameObject);
        panel.adsRewardGotItems.Add(Build.Text("AdClaimed", panel.transform, "Claimed").gameObject);
        return panel;
    }

    /// <summary>
    /// Only the pivot changes; anchors and size stay as built, and the same rect is returned for
    /// chaining.
    /// </summary>
    static RectTransform Left(RectTransform rect)
    {
        rect.pivot = new Vector2(0, 0.5f);
        return rect;
    }

    // The gift that flies along one of two paths across the screen; tapped, it offers a reward for a watched ad.
    static void FlyReward(Transform canvas)
    {
        var control = Build.Ui<FlyRewardControl>("FlyReward", canvas, 0, 0);
        // nowTime starts equal to intervalTime; both are 30.
        control.intervalTime = control.nowTime = 30;
        for (int p = 0; p < 2; p++)
        {
            var path = Build.Add<CurvySpline>("Path" + (p + 1), control.transform);
            for (int i = 0; i < 3; i++)
                Build.Add<CurvySplineSegment>("CP" + i, path.transform).transform.localPosition = new Vector3(600 * i - 600, 300 - 200 * p + 100 * (i % 2), 0);
            control.pathList.Add(path);
        }
        var gift = Build.Button("FlyingGift", control.transform, control, "OnClickGift");
        control.flyingGift = gift.gameObject;
        var follow = gift.gameObject.AddComponent<FlyFollowSpline>();
        follow.Speed = 200;
        // When the gift reaches the end of its spline, overEvents calls ShowOver on the control.
        follow.overEvents.AddPersistentListener(control, "ShowOver");

        var rewards = control.gameObject.AddComponent<FlyRewards>();
        var responses = control.gameObject.AddComponent<RewardResponses>();
        foreach (int coin in new[] { 100, 200, 300 })
        {
            var action = new UnityEngine.Events.UnityEvent();
            // Each action calls CoinReward with its own amount, so the actions list holds three
            // entries: 100, 200 and 300 coins.
            action.AddPersistentListener(responses, "CoinReward", coin);
            rewards.actions.Add(action);
        }
        // A successful ad watch invokes InvokeRandomAction on FlyRewards, which chooses among
        // those three actions.
        control.watchAdSucceedEvents.AddPersistentListener(rewards, "InvokeRandomAction");
        // The dialog is built under the canvas, not under the control, so it is a sibling of the
        // flying gift's control.
        control.dialogPanel_FlyReward = FlyDialog(canvas);
    }

    static DialogPanel_FlyReward FlyDialog(Transform canvas)
    {
        var dialog = Build.Ui<DialogPanel_FlyReward>("DialogPanel_FlyReward", canvas, 500, 400);
        dialog.gameObject.AddComponent<UITween>().tweenName = "DialogPanel";
        dialog.title = Build.Text("Title", dialog.transform);
        dialog.info = Build.Text("Info", dialog.transform);
        dialog.noADImage = Build.Ui<Image>("Image", dialog.transform);
        dialog.noADSprite = Resources.Load<Sprite>("UI/NoAd");
        dialog.nomalSprite = Resources.Load<Sprite>("UI/Gift");
        dialog.normalItems.Add(Build.Ui("GiftIcon", dialog.transform).gameObject);
        dialog.noAdItems.Add(Build.Text("NoAdTip", dialog.transform, "No Ad Available").gameObject);
        dialog.ok = Build.Button("OK", dialog.transform, dialog, "OnOK").gameObject;
        var yes = WatchAdButton(dialog.transform, dialog, "OnWatchAdSucceed");
        // When no ad is available, the yes button calls OnNoAD, the method that switches the
        // dialog to its no-ad items.
        yes.onNoAvailable.AddPersistentListener(dialog, "OnNoAD");
        dialog.yes = yes.gameObject;
        dialog.no = Build.Button("No", dialog.transform, dialog, "OnNo").gameObject;
        // The close button and the No button share OnNo.
        dialog.closeButton = Build.Button("Close", dialog.transform, dialog, "OnNo").gameObject;
        dialog.gameObject.SetActive(false);
        return dialog;
    }
}
