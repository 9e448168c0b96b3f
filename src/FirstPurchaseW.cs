/*
 * Keeps the first-purchase tab in its parent composite widget only while the offer is running. The
 * check runs on every UpdateWidget call and can only switch the tab off.
 */
using UnityEngine;
using milaTor.Widget;
using PromotSystem;

public class FirstPurchaseW : milaTor.Widget.Widget
{
    public CompositieWidget parentCompositieWidget;

    /// <summary>
    /// The empty override keeps the base Awake from running.
    /// </summary>
    protected override void Awake()
    {
    }


    void Start()
    {
     
    }
    void OnDestroy()
    {
        DestroyWidget();
    }




    public override void UpdateWidget()
    {
        base.UpdateWidget();
        CheckWidgetState();

    }

    [ContextMenu("CheckWidgetState")]
    void CheckWidgetState()
    {
        // Without a parent composite there is no tab to toggle, so the check does nothing.
        if (this.parentCompositieWidget == null)
        {
            return;
        }

        bool inOfferTime = FirstPurchaseSingleton.instance.CheckButtonState();

        // Only switches the tab off and never back on.
        if (!inOfferTime)
        {
            parentCompositieWidget.ToggleTabWidget(this, false);
        }


    }
}
