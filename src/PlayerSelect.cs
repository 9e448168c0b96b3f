/*
 * Drives the character-selection carousel. Init runs once per enable, because OnDisable sets
 * requireInit again. It finds the preview scene objects, loads the player data, scrolls to the
 * saved player and fills the medal progress. Arrow steps, drag ends, list-element notifications
 * and unlocks all lead to PlayerListDragEnd and then FreshPage, which updates the index label, the
 * unlock panel and the preview character. A character is stored as the user's nowPlayer only if it
 * is unlocked. Many steps wait 0.1 s through DOTween so that the scroller has rebuilt its cells
 * before jumping or highlighting.
 */
using EnhancedUI.EnhancedScroller;
using GameDataEditor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerSelect : MonoBehaviour
{
	public Text playerIndex;
	public EasyPrefabNode prefabLoader;
	public List<BeltRectMaker> belts = new List<BeltRectMaker>();
	public List<GDEPlayerData> datas = new List<GDEPlayerData>();

	public Transform playerStartPosition;
	public BeltPlayer playerPreview;
	public int nowIndex;
	public PlayerList playerScrollList;

	public UnlockTypePanel unlockType;

	public milaTor.Widget.UITweenList unlockButtonTween;

	public UnlockAllItems_Players unlockAllPlayers;
	public PropertyDisplayer medalInfoProperty;

	public Renderer[] itemRenderlist;

	public string indexFormat = "{0} / {1}";
	public int initChildCount = 2;
	public float jumpTweenTime = 0.5f;
	public EnhancedScroller.TweenType jumpTweenType = EnhancedScroller.TweenType.linear;

	[ReadOnly]
	[SerializeField]
	public bool requireInit = true;

	/// <summary>
	/// Setting the flag here makes the next Init after re-enabling reload everything.
	/// </summary>
	void OnDisable() {
		requireInit = true;
	}

	void Start()
	{
		// The listener is added only after a short delay. After that, every scroll movement
		// highlights nowIndex again.
		DG.Tweening.DOVirtual.DelayedCall(0.1f, () =>
		{
			playerScrollList.scroller.GetComponent<ScrollRect>().onValueChanged.AddListener(v =>
			{
				ToggleCurrentSelect();
			});
		});

		// The notification names match the PurchaseRewardEvent and ChangePlayerData methods below.
		NotificationCenter.DefaultCenter.AddObserver(this, "PurchaseRewardEvent");
		NotificationCenter.DefaultCenter.AddObserver(this, "ChangePlayerData");
	}

	[ContextMenu("SetSortingLayer")]
	public void SetSortingLayer() {
		// Moves every renderer under the prefab loader onto the "UI" sorting layer. It runs again
		// after each preview load so that newly loaded parts are included.
		itemRenderlist = prefabLoader.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < itemRenderlist.Length; i++)
		{
			itemRenderlist[i].sortingLayerName = "UI";
		}
	}

	public void Init() {
		if (!requireInit) { return; }
		requireInit = false;
		InitItems();
		ReloadPlayerData(true);
		if(medalInfoProperty != null) {
			// Each level gives at most 3 medals, so 20 levels give a full value of 60.
			medalInfoProperty.fullValue = Main.Sington().levelDatas.Count * 3;
			medalInfoProperty.Fill(Main.Sington().GetUserData().totalMedal);
		}

		if(unlockAllPlayers != null) {
			unlockAllPlayers.SetDatas(datas);
		}
	}

	public void InitItems() {
		if (prefabLoader == null) {
			prefabLoader = InGameRule.Instance.playerSelectPrefabLoader;
		}

		if(playerStartPosition == null) {
			playerStartPosition = InGameRule.Instance.playerSelectPlayerStartPosition;
		}

		// The asset loads only while the loader still holds just its initial children, so a
		// repeated Init does not load it twice.
		if (prefabLoader.transform.childCount == initChildCount) {
			prefabLoader.LoadAsset();
		}

		// The belts are collected and flagged only the first time.
		if (belts.Count == 0) {
			belts.AddRange(prefabLoader.GetComponentsInChildren<BeltRectMaker>());
			for (int i = 0; i < belts.Count; i++) {
				belts[i].SetInstanceFlag();
			}
		}

		if (playerPreview == null) {
			playerPreview = prefabLoader.GetComponentInChildren<BeltPlayer>();
		}
		playerPreview.ignoreTimeScale = true;
	}

	private void ReloadPlayerData(bool checkAutoUnlockIndex = false) {
		datas = Main.Sington().playerDatas;
		int newUnlockIndex = -1;
		// newUnlockIndex stays -1 unless GetNextMedalUnlock sets it through the ref.
		Main.GetNextMedalUnlock(ref newUnlockIndex);
		nowIndex = datas.GetElementIndex(Main.Sington().GetUserData().nowPlayer);
		playerScrollList.FreshView();
		// The delay gives FreshView time to rebuild the cells before the jump.
		DG.Tweening.DOVirtual.DelayedCall(0.1f, () => {
			playerScrollList.JumpTo(nowIndex);
		});

		DG.Tweening.DOVirtual.DelayedCall(0.1f, () =>
		{
			FreshPage();
		});

		// With the default jumpTweenTime this waits 1.5 s, so the medal auto-unlock appears after
		// the jump.
		Main.CheckAndShowMedalAutoUnlock(FreshPage, jumpTweenTime + 1.0f);

		// Only Init passes true, so a purchase reload never jumps to the newly unlocked character.
		if(checkAutoUnlockIndex && newUnlockIndex != -1) {
			DG.Tweening.DOVirtual.DelayedCall(0.6f, () =>
			{
				JumpToTargetIndex(newUnlockIndex);
			});
		}
	}

	public void PurchaseRewardEvent() {
		Main.Sington().ForceFreshPlayerDatas();
		ReloadPlayerData();
	}

	public void JumpByIndexStep(int step) {
		// Adding Count keeps the value non-negative for backward steps. With 5 players, nowIndex 0
		// and step -1: (0 - 1 + 5) % 5 = 4.
		JumpToTargetIndex((nowIndex + step + datas.Count) % datas.Count);
	}

	public void JumpToTargetIndex(int index) {
		PlayerListDragEnd(index);
		playerScrollList.JumpTo(index, jumpTweenType, jumpTweenTime);
	}

	public void PlayerListDragEnd(int index) {
		nowIndex = index;
		// Locked characters can be browsed and previewed but are never saved as the current
		// player.
		if (datas[nowIndex].isunlock) {
			Main.Sington().GetUserData().nowPlayer = datas[nowIndex].Key;
		}
		FreshPage();
	}

	public void FreshPage() {
		if(playerIndex != null) { playerIndex.text = string.Format(indexFormat, nowIndex + 1, datas.Count); }
		DG.Tweening.DOVirtual.DelayedCall(0.1f, () =>
		{
			ToggleCurrentSelect();
		});

		// UnlockPlayerSuccess is passed as the callback that runs when the unlock succeeds.
		unlockType.SetUnlockData(datas[nowIndex], UnlockPlayerSuccess);
		if (!datas[nowIndex].isunlock && unlockButtonTween != null) {
			unlockButtonTween.ShowTweens();
		}
		ChangePlayerData(datas[nowIndex]);
	}

	[ContextMenu("ToggleCurrentSelect")]
	public void ToggleCurrentSelect() {
		playerScrollList.ToggleSelect(nowIndex);
	}

	public void UnlockPlayerSuccess() {
		// The flag is set on the in-memory data, then the list and page are redrawn so the
		// unlocked state shows.
		datas[nowIndex].isunlock = true;
		playerScrollList.FreshView();
		playerScrollList.JumpTo(nowIndex);
		FreshPage();
	}

	void ChangePlayerData(NotificationCenter.Notification note) {
		// The sender has to be a PlayerListElement; any other sender makes this cast throw.
		PlayerListElement element = (PlayerListElement)note.sender;
		nowIndex = datas.GetElementIndex(element._data);

		PlayChangePlayerAnimation();
	}

	[ContextMenu("PlayChangePlayerAnimation")]
	public void PlayChangePlayerAnimation() {
		PlayerListDragEnd(nowIndex);
	}

	public void ChangePlayerData(GDEPlayerData data, bool changeLevelPlayer = false) {
		// The preview is taken off its belt and put back at the start pose before the new data
		// loads.
		playerPreview.beltFollowItem.RemoveFormBelt();
		playerPreview.transform.position = playerStartPosition.transform.position;
		playerPreview.transform.rotation = playerStartPosition.transform.rotation;
		playerPreview.LoadData(data, false);
		playerPreview.JumpWithoutCheck();
		SetSortingLayer();

		if (data.isunlock) {
			Main.Sington().nowPlayer = data.Key;
		}

		// An unlocked character always turns the flag on, so the argument only matters for locked
		// data.
		if (data.isunlock && !changeLevelPlayer) {
			changeLevelPlayer = true;
		}

		if (changeLevelPlayer && InGameRule.Instance != null) {
			InGameRule.Instance.ui.FreshPlayerButtonState();
		}

		// The player in the current level is updated as well, but only when a level is loaded.
		if(changeLevelPlayer && InGameRule.Instance != null && InGameRule.Instance.currentLevel != null) {
			InGameRule.Instance.currentLevel.player.LoadData(data);
		}
	}
}
