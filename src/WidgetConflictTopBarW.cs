/*
 * Base for panels whose layout depends on whether a top bar exists. In Awake it checks
 * TopBarW.instance. With a top bar, it pulls the panel root's top edge in by topBarTopAdjustValue,
 * -80 by default, and shows the top-bar items. Without one, it resets the offset to 0 and shows
 * the close button and the other items.
 */
using milaTor.Widget;
using System.Collections.Generic;
using UnityEngine;

public class WidgetConflictTopBarW : milaTor.Widget.Widget
{

	public RectTransform panelRootAdjustTopAnchor;
	public GameObject closeButton;
	public float topBarTopAdjustValue = -80;

	public List<GameObject> itemWithTopbar = new List<GameObject>();

	public List<GameObject> itemsWithoutTopbar = new List<GameObject>();
	public bool hasTopBar = true;
	protected override void Awake()
	{
		base.Awake();
		CheckAdjust();
	}

	[ContextMenu("CheckAdjust")]
	public void CheckAdjust()
	{
		// The result depends on whether TopBarW.instance is already set when this Awake runs.
		SetState(TopBarW.instance != null);
	}

	public void SetState(bool flag)
	{
		hasTopBar = flag;
		if (panelRootAdjustTopAnchor != null)
		{
			if (hasTopBar)
				panelRootAdjustTopAnchor.offsetMax = new Vector2(0, topBarTopAdjustValue);
			else
			{
				panelRootAdjustTopAnchor.offsetMax = new Vector2(0, 0);
			}
		}
		// The close button is shown only without a top bar, where no top-bar navigation is
		// available.
		UnlockTypePanel.ToggleOjectActive(closeButton, !hasTopBar);
		UnlockTypePanel.ToggleOjectActive(itemWithTopbar, hasTopBar);
		UnlockTypePanel.ToggleOjectActive(itemsWithoutTopbar, !hasTopBar);
	}


}
