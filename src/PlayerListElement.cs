/*
 * One cell of the player list (PlayerList): shows a character's icon and number, its locked or
 * unlocked look, and the selected look while it is the current character. Tapping the cell (a tap
 * that is not a drag of the list) posts "ChangePlayerData" with this element as the sender;
 * PlayerSelect reads _data from it and previews that character.
 */
using EnhancedUI.EnhancedScroller;
using GameDataEditor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerListElement : EnhancedScrollerCellView, IPointerClickHandler
{
    public ImageSpriteSizeSetter icon;
    public Text indexText;
    public string indexFormat = "{0}";

    public List<GameObject> unlockedStateItems = new List<GameObject>();
    public List<GameObject> lockedStateItems = new List<GameObject>();
    public List<GameObject> selectedStateItems = new List<GameObject>();

    /// <summary>
    /// The character this cell shows; set by PlayerList when the cell is handed out.
    /// </summary>
    [NonSerialized]
    public GDEPlayerData _data;
    [NonSerialized]
    public int index = -1;

    public void SetData(int dataIndex, GDEPlayerData data, bool selected)
    {
        index = dataIndex;
        _data = data;
        RefreshCellView();
        SetSelected(selected);
    }

    /// <summary>
    /// Redraws the cell from _data, e.g. after the character was unlocked.
    /// </summary>
    public override void RefreshCellView()
    {
        if (_data == null)
        {
            return;
        }
        if (icon != null)
        {
            icon.SetSprite(UnlockTypePanel.GetIcon(_data));
        }
        if (indexText != null)
        {
            indexText.text = string.Format(indexFormat, index + 1);
        }
        UnlockTypePanel.ToggleOjectActive(unlockedStateItems, _data.isunlock);
        UnlockTypePanel.ToggleOjectActive(lockedStateItems, !_data.isunlock);
    }

    public void SetSelected(bool selected)
    {
        UnlockTypePanel.ToggleOjectActive(selectedStateItems, selected);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A finger that dragged the list does not choose the cell it started on.
        if (eventData != null && eventData.dragging)
        {
            return;
        }
        OnClick();
    }

    /// <summary>
    /// Chooses this cell's character (also bindable to a Button).
    /// </summary>
    public void OnClick()
    {
        if (_data == null)
        {
            return;
        }
        NotificationCenter.DefaultCenter.PostNotification(this, "ChangePlayerData");
    }
}
