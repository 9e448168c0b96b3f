/*
 * Shows a single modal dialog built from the "Dialog" prefab. The static AddInfo and AddUnlockInfo
 * calls first destroy any dialog already open, then place a new one under
 * FinalPosition.GetFWindow() and fill in its text, target object and callback method names. The
 * Yes, No and unlock-success handlers each send their stored method name to the target through
 * SendMessage and then destroy the dialog. Keyword panels can show or hide extra objects depending
 * on words found in the message text. The static sington field always refers to the dialog created
 * last.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine.UI;

public class InfoWindowsCtrl : MonoBehaviour
{
	public const string notEnoughMoney 		= "Not enough cash!\nDo you want to buy some?";
	public const string notEnoughGold 			= "Not enough diamond!\nDo you want to buy some?";
	public const string notEnoughToken 		= "Not enough Keys!\nDo you want to buy some?";
	public const string checkinternet 			= "Please check your internet connection";
	public const string notAdCheckInternet 	= "No Ad Available PLEASE CHECK YOUR INTERNET CONNECTION.";
	public const string vehicleUnlockTip		= "Unlock this vehicle?";
	public const string paintCustomExit		= "Give up customizing your vehicle?";
	public const string wheelCustomExit		= "Give up customizing your vehicle?";
	
	[System.Serializable]
	public class SpecialTypePanel{
		public bool hideComanageMessageText;
		public List<string> keyWords = new List<string>();
		public List<GameObject> items = new List<GameObject>();
		public List<GameObject> hideItems = new List<GameObject>();
		/// <summary>
		/// Matching ignores case, and every keyword must appear somewhere in the message. An empty
		/// list never matches. For example, keywords {"cash","buy"} match notEnoughMoney, because
		/// the upper-cased message contains both CASH and BUY.
		/// </summary>
		public bool CheckMatchKeyWords(string message){
			if(keyWords.Count == 0) return false;
			message = message.ToUpper();
			for(int i = 0 ; i < keyWords.Count ; i++){
				if( ! message.Contains(keyWords[i].ToUpper()) ) return false;
			}
			return true;
		}
	}
	public List<SpecialTypePanel> specialInfoTypes = new List<SpecialTypePanel>();
	/// <summary>
	/// Every panel is evaluated, so several panels can match the same message. The hideItems of
	/// each matching panel go to the inactive list. Because that list is applied last, it decides
	/// the final state of any object that appears in both lists. The message text is hidden if any
	/// matching panel has hideComanageMessageText set.
	/// </summary>
	public void CheckSpecialInfoType(string message){
		List<GameObject> activeTargetList = new List<GameObject>();
		List<GameObject> inactiveTargetList = new List<GameObject>();
		bool hideComanageMessageText = false;
		for(int i = 0 ; i < specialInfoTypes.Count ; i++){
			bool hasMatchKeyWords = specialInfoTypes[i].CheckMatchKeyWords(message);
			UnlockTypePanel.AddList(ref activeTargetList,ref inactiveTargetList,specialInfoTypes[i].items,hasMatchKeyWords);
			if( specialInfoTypes[i].hideComanageMessageText && hasMatchKeyWords ){
				hideComanageMessageText = true;
			}
			if( hasMatchKeyWords ){
				inactiveTargetList.AddRange(specialInfoTypes[i].hideItems);
			}
		}
		
		UnlockTypePanel.ToggleOjectActive(info,! hideComanageMessageText);
		UnlockTypePanel.ToggleOjectActive(activeTargetList,true);
		UnlockTypePanel.ToggleOjectActive(inactiveTargetList,false);
	}
	
	public List<UnlockTypePanel> unlockTypePanels = new List<UnlockTypePanel>();
	/// <summary>
	/// A null item calls SetUnlockType(false) on every panel. Otherwise each panel receives the
	/// item, with SuccessUnlock as its callback.
	/// </summary>
	public void SetUnlockType(GDEUnLockItemData unLockItem){
		if( unLockItem != null ){
			for( int i = 0 ; i < unlockTypePanels.Count ; i++){
				unlockTypePanels[i].SetUnlockType(unLockItem,SuccessUnlock,true,null);
			}
		}
		else{
			for( int i = 0 ; i < unlockTypePanels.Count ; i++){
				unlockTypePanels[i].SetUnlockType(false);
			}
		}
	}
	
	/// <summary>
	/// Only the most recent dialog is tracked here. ClearInfo destroys it before a new one is
	/// assigned.
	/// </summary>
	private static InfoWindowsCtrl sington;
	
	public Text info;
	public Transform body;
	public GameObject messTarget;
	/// <summary>
	/// This is the method name sent to messTarget when Yes is pressed. An empty value sends
	/// nothing.
	/// </summary>
	public string messFunction;
	public string messSuccessFunction;		//解锁成功的消息，不用于提示框
	public string noFunction;
	public GameObject ok;
	public GameObject yes;
	public GameObject no;
	public GameObject close;
	void Start()
	{
	}
	
	/// <summary>
	/// This is handed to the unlock panels as their success callback. It sends messSuccessFunction
	/// and then closes the dialog.
	/// </summary>
	void SuccessUnlock(){
		SendTargetMesshage(messSuccessFunction);
		DestroyInfo();
	}
	
	public void OnYes()
	{
		SendTargetMesshage(messFunction);
		DestroyInfo();
	}
	
	public void OnNo()
	{
		SendTargetMesshage(noFunction);
		DestroyInfo();
	}
	
	public void DestroyInfo(){
		Destroy (gameObject);
	}
	/// <summary>
	/// A null or empty name skips SendMessage. For example, AddNoAd passes an empty yesFunction, so
	/// pressing OK sends nothing.
	/// </summary>
	void SendTargetMesshage(string message){
		if(!string.IsNullOrEmpty(message)){
			messTarget.SendMessage(message);
		}
	}
	public static void AddNoAd(){
		// This is a tip dialog, showing only OK, with no target object.
		InfoWindowsCtrl.AddInfo(null,notAdCheckInternet,"",true);
	}
	/// <summary>
	/// When isTip is true, only the OK button is shown; otherwise Yes and No are shown. Buttons are
	/// hidden by scaling them to zero rather than deactivating them. The success callback is
	/// cleared, and the unlock panels are switched off through SetUnlockType(null).
	/// </summary>
	public static InfoWindowsCtrl AddInfo(GameObject target,string info,string yesFunction="",bool isTip=false,string nofunction="")
	{
		ClearInfo();
		GameObject Dialog = Resources.Load<GameObject>("Dialog");
		sington = Instantiate<GameObject>(Dialog).GetComponent<InfoWindowsCtrl>();
		// Setting transform.parent keeps the world transform, which changes the local scale and
		// position. Copying the prefab's own values afterwards restores the prefab layout under
		// the new parent.
		sington.transform.parent = FinalPosition.GetFWindow();
		RectTransform dialogRectTransform = Dialog.GetComponent<RectTransform>();
		sington.transform.localScale  = dialogRectTransform.localScale;
		sington.GetComponent<RectTransform>().anchoredPosition3D = dialogRectTransform.anchoredPosition3D;
		
		sington.info.text = info;
		sington.messTarget = target;
		sington.messFunction = yesFunction;
		sington.messSuccessFunction = string.Empty;
		sington.noFunction = nofunction;
		if(isTip){
			sington.ok.transform.localScale = Vector3.one;
			sington.yes.transform.localScale = Vector3.zero;
			sington.no.transform.localScale = Vector3.zero;
		}else{
			sington.ok.transform.localScale = Vector3.zero;
			sington.yes.transform.localScale = Vector3.one;
			sington.no.transform.localScale = Vector3.one;
		}
		sington.SetUnlockType(null);
		sington.CheckSpecialInfoType(info);
		return sington;
	}
	public static InfoWindowsCtrl AddUnlockInfo(GameObject target,string info,string yesFunction,string nofunction,string successFunction,GDEUnLockItemData unLockItem){
		// Unlike AddInfo, this path leaves the OK, Yes and No scales as they were instantiated
		// from the prefab. It also passes the unlock item to the panels.
		ClearInfo();
		GameObject Dialog = Resources.Load<GameObject>("Dialog");
		sington = Instantiate<GameObject>(Dialog).GetComponent<InfoWindowsCtrl>();
		sington.transform.parent = FinalPosition.GetFWindow();
		RectTransform dialogRectTransform = Dialog.GetComponent<RectTransform>();
		sington.transform.localScale  = dialogRectTransform.localScale;
		sington.GetComponent<RectTransform>().anchoredPosition3D = dialogRectTransform.anchoredPosition3D;

		sington.info.text = info;
		sington.messTarget = target;
		sington.messFunction = yesFunction;
		sington.messSuccessFunction = successFunction;
		sington.noFunction = nofunction;
		
		sington.SetUnlockType(unLockItem);
		sington.CheckSpecialInfoType(info);
		return sington;
	}

	public static void ClearInfo(){
		if( sington != null ){
			sington.DestroyInfo();
		}
	}
}
