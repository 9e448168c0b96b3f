/*
 * Lays out the active children of targetRoot on a grid, with columns along x, rows along z and
 * stacked layers along y. Update re-lays them only when a setting differs from the copy saved by
 * the last SortPosition, or when the active children or their order have changed. Centring
 * recomputes startPosition from the active count before the layout runs.
 */
using UnityEngine;
using System.Collections.Generic;
public class GridSetPosition : MonoBehaviour {
	public Transform targetRoot;
	public Vector3 startPosition = Vector3.zero;
	Vector3 oldStartPosition = Vector3.zero;
	public Vector3  offset = new Vector3(10,0,10);
	public bool centerPosition;
	bool oldCenterPosition;
	public int columnCount = 5;
	Vector3 oldOffset;
	int oldcolumnCount;
	public int rowCount = 5;
	int oldRowCount = 5;
	public List<Transform> activeItemList = new List<Transform>();
	public bool ignoreHeight;
	public bool executeInEditModeFlag;
	public int activeCount;
	void Reset()
	{
		targetRoot = transform;
	}
	void Start () {
	
	}
	void Update () 
	{
		if (executeInEditModeFlag || Application.isPlaying) 
		{
			if (CheckNeedSortPosition ()) 
			{
				SortPosition();
			}
		}
	}
	public bool CheckNeedSortPosition()
	{
		if(targetRoot == null)
		{
			return false;
		}
		if (oldCenterPosition != centerPosition || startPosition!=oldStartPosition || offset!=oldOffset
			|| columnCount!=oldcolumnCount || rowCount != oldRowCount || CheckActiveChange(targetRoot))

		{
			return true;
		}
		return false;
	}
	[ContextMenu("SortPosition")]
	public void SortPosition()
	{
		// A zero count would divide by zero in the index arithmetic below.
		if(columnCount == 0)
		{
			return;
		}
		if(rowCount == 0)
		{
			return;
		}
		CheckActiveChange (targetRoot,ref activeCount);
		if (centerPosition) 
		{
			// With 7 active children, 5 columns, 5 rows and offset (10,0,10): x = 20, y = 0 and z
			// = (2 - 1) / 2 * 10 = 5, so the start becomes (-20, 0, -5).
			float x = activeCount > 0  ? (Mathf.Min(columnCount,activeCount) - 1) /2f *offset.x : 0f ;
			float y = (Mathf.CeilToInt(activeCount*1f / (columnCount* rowCount)) - 1) /2f *offset.y ;
			float z =activeCount > 0  ? (Mathf.Min(rowCount, Mathf.CeilToInt( activeCount *1f / columnCount)) - 1) /2f *offset.z : 0f;
			startPosition.x = -x;
			startPosition.y = -y;
			startPosition.z = -z;
		}
		// The old values are saved after centring, so the rewritten startPosition does not trigger
		// another layout.
		oldCenterPosition = centerPosition;
		oldStartPosition = startPosition;
		oldOffset = offset;
		Vector3 position = Vector3.zero;
		oldcolumnCount = columnCount;
		oldRowCount = rowCount;
		activeItemList.Clear ();
		int currentItemIndex = 0;
		for (int i = 0; i < targetRoot.childCount; i++) 
		{
			Transform child = targetRoot.GetChild (i);
			if (child.gameObject.activeSelf) {
				// With 5 columns and 5 rows, index 13 lands in column 3, row 2, layer 0, which
				// gives (30, 0, 20) plus the start for offset (10,0,10).
				position = new Vector3 (offset.x * (currentItemIndex % columnCount),offset.y *(currentItemIndex / (rowCount*columnCount)) , offset.z * (currentItemIndex % (rowCount*columnCount) /columnCount) ) + startPosition;
				if (ignoreHeight) {
					position.y = child.localPosition.y;
				}
				child.localPosition = position;
				activeItemList.Add (child);
				currentItemIndex ++;
			}

		}
	}
	bool CheckActiveChange(Transform root)
	{
		int count = 0;
		return CheckActiveChange (root,ref count);

	}
	bool CheckActiveChange(Transform root,ref int count)
	{
		bool changeFlag = false;
		count = 0;
		for (int i = 0; i < root.childCount; i++) 
		{
			Transform child = targetRoot.GetChild (i);
			if (child.gameObject.activeSelf) {
				// A change is any active child out of place relative to activeItemList, or a
				// length mismatch found below.
				if (activeItemList.Count <= count || activeItemList [count] != child) {
					changeFlag = true;
				}
				count++;
			}
		}
		if (!changeFlag && activeItemList.Count != count) {
			changeFlag = true;
		}
		return changeFlag;
	}
}
