/*
 * Follows a PageSelectDragerTypes' inMoving flag every frame. It shows one group of objects while
 * moving and another while still, and eases a shared local scale toward the scale for the current
 * state. Start snaps straight to the target scale; Update moves toward it gradually.
 */
using UnityEngine;
using System.Collections.Generic;

public class PageSeelctStates : MonoBehaviour {
	public PageSelectDragerTypes selectType;
	public Vector3 nowScaleValue;
	public Vector3 movingStateScale;
	public Vector3 staticStateScale;
	[Header("Active And Inactive")]
	public List<GameObject> pageMovingActiveItems = new List<GameObject>();
	public List<GameObject> pageMovingInactiveItems = new List<GameObject>();
	[Header("LocalScale")]
	public float scaleSpeed = 10;
	public List<Transform> pageMoveScaleItems = new List<Transform>();
	
	void Start () {FreshState(true);}
	// Update is called once per frame
	void Update () {FreshState(false);}
	
	public void FreshState(bool withoutTween){
		UnlockTypePanel.ToggleOjectActive(pageMovingActiveItems,selectType.inMoving);
		UnlockTypePanel.ToggleOjectActive(pageMovingInactiveItems,! selectType.inMoving);
		
		Vector3 target = selectType.inMoving ? movingStateScale : staticStateScale;
		// MoveTowards advances at most scaleSpeed units per second of unscaled time, so the easing
		// still runs when timeScale is zero. For example, with scaleSpeed 10 and a 0.02 s frame,
		// the scale moves by at most 0.2.
		SetScale(withoutTween? target : Vector3.MoveTowards(nowScaleValue,target, scaleSpeed * Time.unscaledDeltaTime));
	}
	public void SetScale(Vector3 value){
		nowScaleValue = value;
		for(int i=0 ; i < pageMoveScaleItems.Count ; i++){
			pageMoveScaleItems[i].localScale = nowScaleValue;
		}
	}

}
