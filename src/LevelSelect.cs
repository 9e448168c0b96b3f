#if UNITY_EDITOR
using UnityEditor;
#endif
using SwiftCSharp;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LevelSelect : MonoBehaviour
{
	public LevelSelectRewardTypes levelReward;
	public PageSelectDragerTypes pageSelect;
	public UnlockAllItems_Levels unlockAllDatas;
	public LevelListMaker maker;
	public LevelListMaker headerMaker;
	public bool autoSetMaxpage=true;
	public string pageHeaderFormat="{0} - {1}";
	public List<LevelIcon> levels=new List<LevelIcon>();
	public List<GameDataEditor.GDELevelDataData>levelDatas=new List<GameDataEditor.GDELevelDataData>();
	public RectTransform mapPanel;
	public Sprite[]wetherSprites;
	public Image wetherImage;
	public PropertyDisplayer medalInfoProperty;
	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this,"FreshTaskText");
	}
	[ContextMenu("InitLevels")]
	public void InitLevels()
	{
		if(InGameRule.Instance!=null)
		{
			levelDatas = new List<GameDataEditor.GDELevelDataData>();
		}
		if(levelDatas.Count==0)
		{
			levelDatas = Main.Sington().levelDatas;
		}
		if (unlockAllDatas)
		{
			unlockAllDatas.levelSelect = this;
			unlockAllDatas.SetDatas(this.levelDatas);
		}
		if(levels.Count==0)
		{
			List<GameObject>levelObjects=maker.MakeList(levelDatas.Count);
			for(int i=0;i<levelObjects.Count;i++)
			{
				levels.Add(levelObjects[i].GetComponent<LevelIcon>());
			}
			int orMaxPage=pageSelect.maxPage;
			pageSelect.pageOffset = -maker.pageDistance;
			pageSelect.elementsCountPerPage = maker.GetPageCountPer();
			pageSelect.SetMaxPage(levelDatas.Count);
			if(headerMaker!=null)
			{
				List<LevelPage>pageHeaders=headerMaker.MakeList<LevelPage>(pageSelect.maxPage);
				for(int i=0;i<pageHeaders.Count;i++)
				{
					pageHeaders[i].pageHeader.text = string.Format(pageHeaderFormat, i * pageSelect.elementsCountPerPage + 1, Mathf.Min((i+1)*pageSelect.elementsCountPerPage, levels.Count));
				}
			}
			if (!autoSetMaxpage)
			{
				pageSelect.maxPage = orMaxPage;
			}
		}
		for(int i=0;i<levels.Count;i++)
		{
			var levelData = levelDatas[i];
			LevelSelectRewardTypes.CheckRewardItems(levelData);
			LevelIcon item=levels[i];
			if (levelData.isComplete&&!levelData.isunlock)
			{
				levelData.isunlock = true;
			}
			item.FreshData(levelData);
			if (item.unlockTypePanel != null)
			{
				item.unlockTypePanel.SetUnlockAnalyticsAction(levels[i].data.name);
				item.unlockTypePanel.SetUnlockSuccessCallback(delegate
				{
					UnlockLevel(item);
				});
			}
		}
		if (levelReward != null)
		{
			levelReward.levelSelect = this;
			levelReward.DetectLevelFinishReward();
		}
		else
		{
			FreshMapPosition();
		}
		if (medalInfoProperty != null)
		{
			medalInfoProperty.fullValue = levels.Count * 3;
			medalInfoProperty.Fill(Main.Sington().GetUserData().totalMedal);
		}
		FreshWatchUnlockItem();
	}

	public void UnlockLevel(LevelIcon item)
	{
		item.data.isunlock = true;
		item.FreshData(item.data);
		FreshWatchUnlockItem();
	}
	public void FreshWatchUnlockItem()
	{
		for (int i = 0; i < levels.Count; i++)
		{
			UnlockTypePanel.ToggleOjectActive(levels[i].unlockTypePanel, i != 0 && !levels[i].data.isunlock && levels[i - 1].data.isunlock);
		}
	}
	public void SetTargetPage(LevelIcon level)
	{
		Debug.Log("SetTargetPage:" + level.gameObject.name + " -> level key " + level.data.Key + " -> " + Time.time, level.gameObject);
		pageSelect.SetAndClampNowPageIndex(levels.IndexOf(level) / maker.GetPageCountPer(), !pageSelect.snapToPagePosition);
	}
	public void OnPlay()
	{
		
	}
	public void DelayFreshMapPosition()
	{
		Invoke("FreshMapPosition", 0.5f);
	}
	[ContextMenu("FreshMapPosition")]
	public void FreshMapPosition()
	{
		SetTargetPage(levels[GetTargetPlayNext() - 1]);
	}
	public static int GetTargetPlayNext()
	{
		int playerPlayLevel = Main.Sington().GetUserData().nowlevel;
		var nowLevelData = Main.Sington().level;
		if (nowLevelData.isComplete &&Main.HasNextLevel())
		{
			var nextLevelData = Main.GetLevelData(playerPlayLevel + 1);
			if (nextLevelData.isunlock && !nextLevelData.isComplete)
			{
				playerPlayLevel++;
			}
		}
		return playerPlayLevel;
	}
	public void FreshMapPositionOver()
	{
	}
}
