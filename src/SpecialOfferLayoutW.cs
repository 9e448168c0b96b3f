/*
 * Keeps the special-offer tab in its parent composite in step with the SpecialOfferScroll timer.
 * It shows the tab only while the timer is showing and rebuilds the unlock panel and item layouts
 * whenever the scroll's current offer changes. Its remaining-time labels are lent to the scroll's
 * showingTimeRemains list and taken back on destroy. Start forces one toggle, and later
 * UpdateWidget calls toggle only on a state change.
 */
using UnityEngine;
using System.Collections.Generic;
using PromotSystem;
using UnityEngine.UI;
using milaTor.Widget;

public class SpecialOfferLayoutW : milaTor.Widget.Widget
{
    public milaTor.Widget.CompositieWidget parentCompositieWidget;
    public SpecialOfferScroll offerScroll;
    public UnlockTypePanel unlockPanel;
    
      
    public bool nowOfferState = false;
    /// <summary>
    /// Last state pushed to the parent tab, so the tab is toggled only when the state actually
    /// changes.
    /// </summary>
    public bool preStateShowState = false;
    public GameDataEditor.GDESpecialOfferData currentOffer;

    public List<Text> remainTimeText = new List<Text>();
    public List<SpecialOfferItemsLayout> layouts = new List<SpecialOfferItemsLayout>();

    public void SetItemLayout(GameDataEditor.GDESpecialOfferData offer)
    {
        currentOffer = offer;
        SpecialOfferScroll.SetItemLayout(layouts, offer);
     
    }

    public void Start()
    {
        CheckSpecialOfferInstance();
        nowOfferState = offerScroll != null && offerScroll.inShowingTimer;
        // Forced so the tab matches the state on the first frame even when both flags start false.
        FreshState(true); ;

    }

    void CheckSpecialOfferInstance()
    {
        // Labels are registered only when the scroll is found lazily here; a scroll assigned in
        // the inspector does not receive them.
        if (offerScroll == null)
        {
            offerScroll = SpecialOfferScroll.Instance;
            if (offerScroll != null)
            {
                offerScroll.showingTimeRemains.AddRange(remainTimeText);
            }

        }
    }


    public override void UpdateWidget()
    {
        base.UpdateWidget();
        CheckSpecialOfferInstance();
        CheckSpecialOfferState();

    }

    [ContextMenu("CheckSpecialOfferState")]
    void CheckSpecialOfferState()
    {

        nowOfferState = offerScroll != null && offerScroll.inShowingTimer;
        FreshState();
    }

    void FreshState(bool forceFresh = false)
    { 
        // FreshState assumes parentCompositieWidget is assigned.
        if (nowOfferState != preStateShowState || forceFresh)
        {
            preStateShowState = nowOfferState;
            parentCompositieWidget.ToggleTabWidget(this, nowOfferState);
        }

        if (offerScroll != null)
        {
            // Rebuilding happens only when the scroll's current offer differs from the cached one,
            // so repeated updates on the same offer do no work.
            if (currentOffer != offerScroll.currentOffsetData)
            {
                currentOffer = offerScroll.currentOffsetData;
                unlockPanel.SetUnlockType(offerScroll.currentOffsetData.unLockItem, offerScroll.OnBuySpecialOfferSuccess);
                SetItemLayout(currentOffer); 
            }

        }
    }

    void OnDestroy()
    {
        if (offerScroll != null)
        {
            // Removes only this widget's labels, leaving those of other widgets in the scroll's
            // list.
            for (int i = 0; i < remainTimeText.Count; i++)
            {
                offerScroll.showingTimeRemains.Remove(remainTimeText[i]);
            }
        }
        DestroyWidget();

    }

 

}
