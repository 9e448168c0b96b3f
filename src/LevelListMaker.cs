/*
 * Clones a template button into a paged grid, adding one page background per page and then placing
 * every clone by row, column and page. MakeList fills the shared list, makes a background each
 * time a page boundary is crossed, and once the requested count is reached lays the clones out and
 * destroys both templates. Update can re-run the layout every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using DG.Tweening;

public class LevelListMaker : MonoBehaviour {
	public GameObject copyLevel;
	public int tileX = 5;			// X방향 타일수
	public int tileY = 2;			// Y방향 타일수
	public float tileXDistance = 10;	// X방향 타일간의격
	public float tileYDistance = 10;	// Y방향 타일간의격
	public float pageDistance = 1280;	// 페이지간의 격
	public GameObject pagebg = null;
	public int makeNumber = 30;
	public Vector2 positionOffset;
	public bool useYDir;
	public List<GameObject> list = new List<GameObject>();
	public bool autoMaker = false;
	public bool freashPosition = false;

	private void Awake () {
		if(autoMaker) MakeList( makeNumber);
	}

	public int GetPageCountPer(){
		return tileX * tileY;
	}

	public int GetLevelPage(int nowlevel){
		// The integer division happens before CeilToInt, so with 10 buttons per page level 10
		// gives 9/10 = 0 and level 11 gives 10/10 = 1.
		return  Mathf.CeilToInt( (nowlevel-1) / GetPageCountPer());
	}

	public List<T> MakeList<T>( int number) where T : Component {
		List<T> templist = new List<T>();
		List<GameObject> golist = MakeList( number);
		for( int i=0; i < golist.Count; i++){
			templist.Add( golist[i].GetComponent<T>());
		}
		return templist;
	}

	//@@ 리스트를 만든다
	public List<GameObject> MakeList( int number) {
		list.Clear();

		int copyCount = 0;
		int pageCount = 0;
		for( int j = 0; j < 1000000; j++){
			GameObject go = Instantiate(copyLevel);
			go.transform.SetParent( copyLevel.transform.parent);
			go.transform.localScale = copyLevel.transform.localScale ;
			go.transform.localPosition = copyLevel.transform.localPosition;
			go.name = copyLevel.name + "_" + copyCount;
			list.Add( go);
			copyCount ++;
			// The count is checked after each copy is added, so the list ends with exactly number
			// clones for any positive number.
			if( number <= copyCount){
				FreashPosition();// 포지션 재조정
				Destroy( copyLevel);
				Destroy( pagebg);
				return list;
			}
			// With 10 buttons per page, j = 0 makes background 0, j = 9 makes background 1 and j =
			// 19 makes background 2. For 30 buttons the return at j = 29 comes first, so three
			// pages get backgrounds.
			if( pagebg != null && (j+1) / (tileX*tileY) == pageCount){

				GameObject bg = Instantiate(pagebg);
				bg.transform.parent   = pagebg.transform.parent;
				bg.transform.localScale = pagebg.transform.localScale ;
				bg.transform.localPosition = pagebg.transform.localPosition;
				bg.name = pagebg.name + "_" + pageCount;

				if(useYDir){
					bg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, pageCount * pageDistance);
				}else{
					bg.GetComponent<RectTransform>().anchoredPosition = new Vector2(pageCount * pageDistance, 0);
				}
				// Moving the background to the first sibling draws it behind the buttons.
				bg.GetComponent<RectTransform>().SetSiblingIndex(0);
				pageCount ++;
			}
		}
		return list;
	}

	void FreashPosition(){// 포지션 재조정
		int count = 0;
		// Clones fill each page row by row. With tileX 5, tileY 2 and both distances 10, index 7
		// lands on page 0, row 1, column 2, at (20, 10) plus positionOffset.
		for( int page = 0; page < 1000000; page++){	// 페이지 수만큼 돌리기
			for(int ty=0; ty < tileY; ty++){
				for( int tx=0; tx < tileX; tx++){
					if(useYDir){
						list[count].GetComponent<RectTransform>().anchoredPosition = new Vector2(tileXDistance * tx, pageDistance * page + tileYDistance * ty) + positionOffset;
					}else{
						list[count].GetComponent<RectTransform>().anchoredPosition = new Vector2(pageDistance * page + tileXDistance * tx, tileYDistance * ty) + positionOffset;
					}
					count ++;
					if( list.Count <= count){
						return;
					}
				}
			}
		}
	}


	// Update is called once per frame
	void Update () {
		// FreashPosition reads list[0] before it checks the count, so an empty list must be
		// skipped.
		if(list.Count == 0)	return;

		if( freashPosition){
			FreashPosition();
		}
	}
}
