// Stand-in for the Unibill store plugin's Unibiller event and PurchaseEvent (global namespace): raised only for a purchase that completed.
using System;
using UnityEngine.StandIn;

/// <summary>
/// A completed purchase.
/// </summary>
public class PurchaseEvent
{
}

public static class Unibiller
{
    static Unibiller()
    {
        Engine.OnReset += () => { onPurchaseCompleteEvent = null; };
    }

    /// <summary>
    /// Raised after a purchase completed. The stand-in store never completes one unless a test
    /// makes it pay (SDKManager).
    /// </summary>
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    internal static void RaisePurchaseComplete(PurchaseEvent e)
    {
        Action<PurchaseEvent> handler = onPurchaseCompleteEvent;
        if (handler != null)
        {
            handler(e);
        }
    }
}
