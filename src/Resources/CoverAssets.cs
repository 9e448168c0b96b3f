/*
 * Widgets of the game scene: "Widget/Cover" (the cover with its running preview level, Play and the
 * level select), "Widget/PlayerClaimDialog" (icons of the players just unlocked, flying to the player
 * button on Claim) and "Widget/ChristmasTip" (the tip after the last level, closing by itself).
 */
using milaTor.Widget;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class CoverAssets
{
    [RegisterAssets]
    static void Register()
    {
        Build.Prefab("Widget/Cover", Cover);
        Build.Prefab("Widget/PlayerClaimDialog", PlayerClaim);
        Build.Prefab("Widget/ChristmasTip", () => Tip<ItemsTipW>("ChristmasTip").gameObject);
    }

    static GameObject Cover()
    {
        var root = Build.Ui<Widget>("Cover", null, Screen.width, Screen.height).gameObject;
        var cover = root.AddComponent<Cover>();
        cover.coverBeltLevel = LevelAssets.Layout(root.transform);
        // its belts are set when the cover loads it
        cover.coverBeltLevel.hasSetBelt = true;
        Build.Text("Label", Build.Button("Play", root.transform, cover, "Play").transform, "Play");
        var levels = Build.Button("LevelSelect", root.transform).gameObject.AddComponent<WidgetButton>();
        levels.button = levels.GetComponent<Button>();
        levels.widgetData = new WidgetPushData(WidgetName.LevelSelectPanel, true, true, false, false, true);
        return root;
    }

    static T Tip<T>(string name) where T : ItemsTipW
    {
        var tip = Build.Ui<T>(name, null, Screen.width, Screen.height);
        Build.Ui<UITween>("Congratulation", tip.transform).tweenName = tip.hideItemTweenName;
        tip.icons = new Image[0];
        tip.anims = new GetRewardAnim[0];
        tip.particl = new GameObject[0];
        return tip;
    }

    static GameObject PlayerClaim()
    {
        var dialog = Tip<PlayerClaimDialog>("PlayerClaimDialog");
        dialog.setPosiiton = Build.Ui<GridSetPosition>("Icons", dialog.transform, 400, 120);
        dialog.setPosiiton.targetRoot = dialog.setPosiiton.transform;
        dialog.icons = new Image[3];
        dialog.anims = new GetRewardAnim[3];
        for (int i = 0; i < 3; i++)
        {
            dialog.icons[i] = Build.Ui<Image>("Icon" + i, dialog.setPosiiton.transform);
            dialog.anims[i] = dialog.icons[i].gameObject.AddComponent<GetRewardAnim>();
            dialog.anims[i].targetType = FinalPosition.PositionType.Skin;
        }
        dialog.prefabLight = Build.Ui("Light", dialog.transform).gameObject;
        dialog.claimButton = Build.Button("Claim", dialog.transform, dialog, "PlayItemAnim").gameObject;
        return dialog.gameObject;
    }
}
