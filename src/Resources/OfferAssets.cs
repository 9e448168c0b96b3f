/*
 * Special offers: the SpecialOfferScroll (its timer button, item panel with the item layouts and the
 * buy panel) and the MoreGameAnimation button, as parts of the game scene; the shop's outlets tab
 * SpecialOfferLayoutW, built by OfferTab into the shop widget.
 */
using System.Collections.Generic;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public static class OfferAssets
{
    [UnityEngine.StandIn.RegisterAssets]
    static void Register()
    {
        Build.ScenePart("SpecialOfferScroll", canvas => OfferScroll(canvas));
        Build.ScenePart("MoreGame", canvas => MoreGame(canvas));
    }

    // The outlets tab of the shop widget under parent (the CompositieWidget's object or one of its children).
    public static SpecialOfferLayoutW OfferTab(Transform parent)
    {
        var tab = Build.Ui<SpecialOfferLayoutW>("SpecialOfferLayoutW", parent, 600, 800);
        tab.widgetName = WidgetName.OutletsPanel;
        tab.parentCompositieWidget = parent.GetComponentInParent<CompositieWidget>();
        tab.remainTimeText.Add(Build.Text("RemainTime", tab.transform));
        tab.unlockPanel = UnlockPanel(tab.transform);
        Layouts(tab.layouts, tab.transform);
        return tab;
    }

    // The timer button (opens the offer) and the offer panel (time, items, buy and close buttons).
    static SpecialOfferScroll OfferScroll(Transform canvas)
    {
        var scroll = Build.Ui<SpecialOfferScroll>("SpecialOfferScroll", canvas, 600, 800);
        var timer = Build.Button("OfferTimer", scroll.transform, scroll, "showSpecialOfferItems");
        scroll.specialTimerRoot = timer.gameObject;
        scroll.showingTimeRemains.Add(Build.Text("Time", timer.transform));
        scroll.waitingTimeRemain = Build.Text("WaitTime", scroll.transform);

        var panel = Build.Ui<UITween>("OfferPanel", scroll.transform, 600, 800);
        panel.tweenName = "SpecialOfferItems";
        scroll.specialItemsPanelRoot = panel.gameObject;
        scroll.showingTimeRemains.Add(Build.Text("Time", panel.transform));
        Build.Button("Close", panel.transform, scroll, "hideSpecialOfferItems");
        scroll.unlockPanel = UnlockPanel(panel.transform);
        Layouts(scroll.layouts, panel.transform);
        return scroll;
    }

    // The layouts of one to three items, each with its icons, texts, connectors, old price and "% OFF".
    static void Layouts(List<SpecialOfferItemsLayout> layouts, Transform parent)
    {
        for (int n = 1; n <= 3; n++)
        {
            var root = Build.Ui("Layout" + n, parent, 600, 300);
            var layout = new SpecialOfferItemsLayout { layoutRoot = root.gameObject };
            for (int i = 0; i < n; i++)
            {
                var icon = Build.Ui<Image>("Icon" + i, root);
                var setter = icon.gameObject.AddComponent<ImageSpriteSizeSetter>();
                setter.image = icon;
                layout.iconImages.Add(setter);
                layout.itemInfoTexts.Add(Build.Text("Info" + i, root));
                if (i < n - 1)
                    layout.itemConnectors.Add(Build.Ui("Plus" + i, root).gameObject);
            }
            layout.oldPriceText = Build.Text("OldPrice", root);
            layout.offerInfoValueText = Build.Text("Off", root);
            layouts.Add(layout);
        }
    }

    // The buy panel of an offer: its dollar price on the buy button.
    static UnlockTypePanel UnlockPanel(Transform parent)
    {
        var panel = Build.Ui<UnlockTypePanel>("UnlockPanel", parent, 300, 100);
        panel.unlockTypesRoot = panel.gameObject;
        panel.dollarUnlockRoot = Build.Button("Buy", panel.transform, panel, "UnLockByPurchassItem").gameObject;
        panel.dollarPrice = Build.Text("Price", panel.dollarUnlockRoot.transform);
        return panel;
    }

    // The more-games button, shown while the promotion is on, with its frame animation; a blank while off.
    static MoreGameAnimation MoreGame(Transform canvas)
    {
        var more = Build.Ui<MoreGameAnimation>("MoreGame", canvas, 120, 120);
        more.timeDuration = 5;
        var image = Build.Ui<Image>("MoreGameButton", more.transform, 120, 120);
        more.hasObject = image.gameObject;
        more.noObject = Build.Ui("NoMoreGame", more.transform).gameObject;
        more.yoAnimation = image.gameObject.AddComponent<UiAnimation>();
        more.yoAnimation.shower = image;
        more.yoAnimation.playOnStart = false;
        for (int i = 0; i < 3; i++)
            more.yoAnimation.sprites.Add(Resources.Load<Sprite>("MoreGame/yo" + i));
        return more;
    }
}
