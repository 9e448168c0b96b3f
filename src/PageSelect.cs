/*
 * Tracks the current page index for a paged view. All changes go through SetAndClampNowPageIndex,
 * which clamps, wraps or passes the index through depending on moveType and loop. The private
 * nowPage setter records the step direction and raises pageChangeEvent only when the value
 * actually changes. FixToPagePosition is an empty virtual hook that subclasses override to snap
 * their view.
 */
using UnityEngine;
using UnityEngine.Events;

public class PageSelect : MonoBehaviour {
#region Page Step Event
	/// <summary>
	/// This is -1 for a backward step and 1 for a forward step. It is set by the nowPage setter and
	/// passed on by TriggerPageEndDragEvent.
	/// </summary>
	public int lastChangeDirection {get;private set;}
	
	[System.Serializable]
	public class EndDragChangeEvent : UnityEvent<int>{}
	
	public UnityEvent pageChangeEvent = new UnityEvent();
	public UnityEvent movingEventAdditionUpdate = new UnityEvent();
	public EndDragChangeEvent pageEndDragEvnet = new EndDragChangeEvent();
	
	[ContextMenu("TriggerPageChangeEvent")]
	public void TriggerPageChangeEvent(){
		if( pageChangeEvent != null){
			pageChangeEvent.Invoke();
		}
	}
	[ContextMenu("TriggerMovingEvent")]
	public void TriggerMovingEvent(){
		if(movingEventAdditionUpdate != null ){
			movingEventAdditionUpdate.Invoke();
		}
	}
	[ContextMenu("TriggerPageEndDragEvent")]
	public void TriggerPageEndDragEvent(){
		if(pageEndDragEvnet != null ){
			pageEndDragEvnet.Invoke(lastChangeDirection);
		}
	}
	
#endregion
	
#region Page Index is Step,Get,Set,(& write the status.)
	[SerializeField]private int _nowPage;
	public int nowPage{
		get{
			return _nowPage;
		}
		private set{
			if( _nowPage != value){
				int old = _nowPage;
				_nowPage = value;
				// With maxPage 5 and loop on, 4 to 0 counts as forward (+1) and 0 to 4 counts as
				// backward (-1). A move such as 3 to 1 gives -1. Because && binds tighter than ||,
				// the 0 to last-page case gives -1 even when loop is off.
				lastChangeDirection = ( old > value && !(loop && old == maxPage-1 && value == 0) || old == 0 && value == maxPage-1 ) ? -1 : 1;// 0 >> (0 + x) || (0 + x) >> 0
				TriggerPageChangeEvent();
			}
		}
	}
	public bool loop;
	public enum MovementDirectionType{TargetValueDirection,NearstValueDirection,IncrementalNearstValueDirection}
	public MovementDirectionType moveDirectioType;
	public enum MovementType { Unrestricted, Elastic, Clamped}
	public MovementType moveType = MovementType.Clamped;
	
	public int elementsCountPerPage = 1;
	public int _maxPage = 5;
	public int maxPage{
		get{ return _maxPage;}
		set{
			if(_maxPage != value){
				// Values below 1 become 1. The current page is then re-clamped, which can fire
				// pageChangeEvent.
				if(value<1) value = 1;
				_maxPage = value;
				SetAndClampNowPageIndex(nowPage);
			}
		}
	}
	public void SetMaxPage(int _totalCount,int countPerPage){
		elementsCountPerPage = countPerPage;
		SetMaxPage(_totalCount);
	}
	public void SetMaxPage(int _totalCount){
		// This is ceiling division of the element count by page size. For example, 10 elements at
		// 3 per page gives 9/3 + 1 = 4 pages, and 0 elements gives 1 page.
		maxPage = (_totalCount-1)/elementsCountPerPage + 1;
	}
	public int GetElementPageIndex(int elementIndex){
		return elementIndex/(elementsCountPerPage);
	}
	public bool clampeValueLimit{
		get{ return moveType != MovementType.Unrestricted;}
	}
	///<summary>当前的页码 nowPage == 0</summary>
	public bool IsFirstPage{
		get{ return nowPage == 0;}
	}
	///<summary>当前的页码 nowPage == maxPage - 1 </summary>
	public bool IsLastPage{
		get{ return nowPage == maxPage - 1;}
	}
	
	///<summary>如果能循环，那么能执行上一页操作；如果不能循环，
	///<para>把操作行为设定为无限制，那么能执行上一页操作。</para></summary>
	public bool IsPrePageActionAble{
		get{ return loop || moveType == MovementType.Unrestricted || !IsFirstPage;}
	}
	///<summary>如果能循环，那么能执行下一页操作；如果不能循环，
	///<para>把操作行为设定为无限制，那么能执行下一页操作。</para></summary>
	public bool IsNextPageActionAble{
		get{ return loop || moveType == MovementType.Unrestricted || ! IsLastPage;}
	}
	
	public virtual void PageStep(int step){
		SetAndClampNowPageIndex(nowPage+step);
	}
	public virtual void PageStep(int step,bool withoutTween){
		SetAndClampNowPageIndex(nowPage+step,withoutTween);
	}
	public virtual void SetAndClampNowPageIndex(int pageIndex){
		SetAndClampNowPageIndex(pageIndex,false);
	}
	public virtual void SetAndClampNowPageIndex(int pageIndex,bool withoutTween){
		// In Unrestricted mode, no limits apply, so the index can go below 0 or past maxPage - 1.
		if(moveType == MovementType.Unrestricted){
			nowPage = pageIndex;
		}
		else if(!loop){
			//不能循环
			nowPage =  Mathf.Clamp(pageIndex,0,maxPage-1);
		}
		else{
			//能循环
			while(pageIndex < 0 && maxPage>0 ){
				// maxPage is added until the index is non-negative, and then the modulo wraps any
				// overflow. With maxPage 5, -1 becomes 4 and 7 becomes 2.
				pageIndex += maxPage;
			}
			nowPage = pageIndex % maxPage ;
		}
		
		// The snap runs only after nowPage, and so its change event, has already been updated.
		if( withoutTween ) FixToPagePosition();
	}
#endregion
	
	public virtual void FixToPagePosition(){}
}
