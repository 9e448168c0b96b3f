/*
 * Reward tip for a won item (lottery or level reward that is not money): shows the item's icon in
 * the claim dialog widget and runs the callback when the dialog closes, after the player claims it.
 */
using System;
using UnityEngine;

public static class LotteryReward
{
    public static void ShowItemsTipW(Sprite icon, Action callback)
    {
        PlayerClaimDialog.ShowItemsTipW(callback, new Sprite[] { icon }, false);
    }
}
