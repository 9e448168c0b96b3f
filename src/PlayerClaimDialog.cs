/*
 * Shows claimed reward icons in a dialog built on ItemsTipW and puts a glow object over each icon.
 * SetIcons lets the base class create the icons and has setPosiiton lay them out. It then clones
 * prefabLight once per icon, hides the template, and stores the clones in particl. Update moves
 * each clone onto its icon every frame. ShowItemsTipW opens the widget and shortens the item
 * animation when the unlock did not come from a level.
 */
using milaTor.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerClaimDialog : ItemsTipW {
	public GameObject prefabLight;
	public GameObject claimButton;
	public GridSetPosition setPosiiton;

	protected override void Start() {
		if (uiAnimation != null) { uiAnimation.StartPlay(); }

	}

	void Update() {
		// particl[i] is paired with icons[i] by index, so the two arrays have to line up.
		for (int i = 0; i < particl.Length; i++) {
			particl[i].transform.position = icons[i].transform.position;
		}
	}

	public override void SetIcons(params Sprite[] targetIcons) {
		base.SetIcons(targetIcons);
		var lights = new List<GameObject>();
		setPosiiton.SortPosition();
		if (prefabLight != null) {
			for (int i = 0; i < targetIcons.Length; i++) {
				var light = GameObject.Instantiate(prefabLight);
				light.transform.SetParent(prefabLight.transform.parent, false);
				light.transform.position = icons[i].transform.position;
				// Each clone takes the template's sibling index, which keeps it at the template's
				// place in the draw order under the shared parent.
				light.transform.SetSiblingIndex(prefabLight.transform.GetSiblingIndex());
				lights.Add(light);
			}
			prefabLight.gameObject.SetActive(false);
			particl = lights.ToArray();
		}
	}

	public override void PlayItemAnim() {
		base.PlayItemAnim();
		UnlockTypePanel.ToggleOjectActive(claimButton, false);
	}

	public static void ShowItemsTipW(Action callback, Sprite[] iconSprites, bool isLevelAutoUnlock) {
		var tipW = ItemsTipW.ShowItemsTipW(WidgetName.PlayerClaimDialog, callback, iconSprites);
		tipW.SetAnimTypeTarget(isLevelAutoUnlock, !isLevelAutoUnlock);
		if (!isLevelAutoUnlock) {
			// For example, an itemAnimDuration of 2 becomes 2 / 2 + 0.5 = 1.5 seconds.
			tipW.itemAnimDuration = tipW.itemAnimDuration / 2 + 0.5f;
		}
	}
}
