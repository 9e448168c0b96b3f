/*
 * Starts an in-app purchase of the item named by key through SDKManager. When the inherited
 * BuySucceeded callback fires, it adds AddCoin coins, hides the panel named "SpecialPanel" and
 * logs an analytics event.
 */
using UnityEngine;
using milaTor.Widget;
public class SpecialOfferButton : SDKComponent
{
    public string key;
    public int AddCoin;
    public bool removeAd;

    public void ClickBuy()
    {
        SDKManager.Instance().BillItem(this, key);
        AnalyticsEvent.LogItemClickEvent("Special Offse purchase");
    }
    
    public override void BuySucceeded()
    {
        Main.EarnMoney(AddCoin, true);
        Debug.Log("BuyOK");
        if (removeAd)
        {
        }
        UITween.HideTween("SpecialPanel", true);
        AnalyticsEvent.LogItemSuccessEvent("Special Offse purchase");
	}
}
