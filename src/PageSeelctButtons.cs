/*
 * Connects lists of previous/next buttons to a PageSelect. Clicks step the page by -1 or +1. Each
 * button's interactable state is refreshed whenever the selector raises pageChangeEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class PageSeelctButtons : MonoBehaviour {
	public PageSelect selectType1;
	public List<Button> prePageButtons = new List<Button>();
	public List<Button> nextPageButtons = new List<Button>();
	/// <summary>
	/// Listeners are added here and removed in OnDisable. Because of this pairing, disabling and
	/// re-enabling the object does not stack duplicate handlers. The state is refreshed once
	/// immediately, since no page-change event may arrive until the page moves.
	/// </summary>
	void OnEnable() {
		AddListener(prePageButtons,OnLeft);
		AddListener(nextPageButtons,OnRight);
		FreshButtonState();
		selectType1.pageChangeEvent.AddListener(FreshButtonState);
	}
	void OnDisable() {
		RemoveListener(prePageButtons,OnLeft);
		RemoveListener(nextPageButtons,OnRight);
		selectType1.pageChangeEvent.RemoveListener(FreshButtonState);
	}
	public void OnLeft(){
		selectType1.PageStep(-1);
	}
	public void OnRight(){
		selectType1.PageStep(1);
	}
	public void FreshButtonState(){
		// The buttons follow IsPrePageActionAble and IsNextPageActionAble, so they stay clickable
		// at the ends when looping or Unrestricted.
		UnlockTypePanel.ToggleButtonInteractable(prePageButtons,selectType1.IsPrePageActionAble);
		UnlockTypePanel.ToggleButtonInteractable(nextPageButtons,selectType1.IsNextPageActionAble);
	}
	public static void AddListener(List<Button> list,UnityAction action){
		for( int i = 0 ; i < list.Count ; i++){
			AddListener(list[i],action);
		}
	}
	public static void AddListener(Button item,UnityAction action){
		// Null entries in the lists are skipped.
		if(item!= null){
			item.onClick.AddListener(action);
		}
	}
	public static void RemoveListener(List<Button> list,UnityAction action){
		for( int i = 0 ; i < list.Count ; i++){
			RemoveListener(list[i],action);
		}
	}
	public static void RemoveListener(Button item,UnityAction action){
		if(item!= null){
			item.onClick.RemoveListener(action);
		}
	}
}
