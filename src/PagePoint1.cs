/*
 * Draws page-indicator dots for a PageSelect. Start clears the list and schedules Creat, which
 * builds one Image per page as a child of this object and lays them out. Every frame, Update
 * paints all dots with the unselected sprite and colour, then paints the current page's dot as
 * selected. It can also write an "n/m" page label.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PagePoint1 : MonoBehaviour {
	#region new points
	public List<Image> points = new List<Image>();
	public Sprite choosePoint;
	public Sprite noChoosePoint;
	public Color choosePointColor = Color.white;
	public Color noChoosePointColor = Color.white;
	public float xDistance = 10;
	public float yDistance = 0;
	public Vector2 positionOffset;
	public PageSelect selector;
	public bool freashPositionInRuntime;
	public Text pageIndex;
	public string pageIndexInfoFormat = "{0}/{1}";
	public void FreshPageIndexInfo(){
		if(pageIndex != null ){
			// nowPage is zero-based, so one is added. For example, the first of 5 pages shows
			// "1/5".
			pageIndex.text = string.Format(pageIndexInfoFormat,selector.nowPage + 1,selector.maxPage);
		}
	}
	void Start () {
		points.Clear();
		// Creat runs 0.1 s later, so the dots reflect the selector's maxPage at that moment.
		Invoke("Creat",0.1f);
	}
		
	public void Creat(){
		for( int i = 0 ; i< points.Count ; i++){
			if(points[i] != null ){
				Destroy(points[i].gameObject);
			}
		}
		points.Clear();
		// Dots are created only when both sprites are assigned. Otherwise the list stays empty and
		// FreashPoint returns early.
		if((choosePoint != null)
			&& (noChoosePoint != null)
		){
			for( int i = 0 ; i < selector.maxPage ; i ++){
				GameObject pointObject = new GameObject();
				Image image = pointObject.AddComponent<Image>();
				image.rectTransform.sizeDelta = Vector2.zero;
				pointObject.name = "point" + i;
				pointObject.transform.SetParent(transform);
				pointObject.transform.localScale = Vector3.one;
				points.Add(pointObject.GetComponent<Image>());
			}
		}
		FreashPosition();
	}
	private void FreashPosition()
	{
		for( int i = 0 ; i< points.Count ; i++){
			// Dot i sits at i times the spacing plus the offset. With xDistance 10 and a zero
			// offset, dots land at x = 0, 10, 20 and so on.
			points[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * xDistance , i * yDistance) + positionOffset;
		}
	}
	private void FreashPoint(){
		if( points.Count == 0 ) return;
		for( int i = 0 ; i< points.Count ; i++){
			points[i].sprite = noChoosePoint;
			points[i].color = noChoosePointColor;
			points[i].SetNativeSize();
		}
		// The dot is chosen by indexing with nowPage, so the list must hold at least nowPage + 1
		// dots.
		points[selector.nowPage].sprite = choosePoint;
		points[selector.nowPage].color = choosePointColor;
		points[selector.nowPage].SetNativeSize();
	}
	void Update () {
		if(freashPositionInRuntime){
			FreashPosition();
		}
		FreashPoint();
		FreshPageIndexInfo();
	}
	#endregion
}
