/*
 * Shows a claim panel whose icons all get one sprite and whose text gets a line, then on claim
 * hides it, fires the claim events and passes the stored callback to GetRewardAnim.InvokeAction.
 * The static overload uses that callback directly when there is no dialog. Showing marks the panel
 * inited, so a later Start does not hide it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class LotteryItemClaimDialog : MonoBehaviour {
	public bool  		    setNativeSize         	= true;
	public Text  		    infoText;
	public List<Image>      icons				  	= new List<Image>();
	public UnityEngine.Events.UnityEvent  	showClaimAdditionAction = new UnityEngine.Events.UnityEvent();
	public UnityEngine.Events.UnityEvent  	onClaimAdditionAction	= new UnityEngine.Events.UnityEvent();
	public Action		    claimCallback;

	private bool			hasInited;

	public void Init(){
		if (hasInited) {
			return;
		}
		hasInited = true;

		gameObject.SetActive (false);
	}

	public void OnClaim(){
		gameObject.SetActive (false);
		onClaimAdditionAction.Invoke ();
		GetRewardAnim.InvokeAction (claimCallback);
	}
	public void ShowClaimDialog(Sprite iconSprite, string info, Action callback){
		hasInited = true;

		// A null sprite leaves the icons' current sprites unchanged.
		if (iconSprite != null) {
			for (int i = 0; i < icons.Count; i++) {
				icons[i].sprite = iconSprite;

				if (setNativeSize) {
					icons[i].SetNativeSize();
				}
			}
		}

		if (infoText != null) {
			infoText.text = info;
		}

		ShowClaimDialog (callback);
	}

	void ShowClaimDialog(Action callback){
		// Each show replaces the stored callback, so only the most recent one runs on claim.
		claimCallback = callback;
		gameObject.SetActive (true);

		showClaimAdditionAction.Invoke ();
	}

	public static void ShowClaimDialog(LotteryItemClaimDialog claimDialog, Sprite iconSprite, string info, Action callback){
		if (claimDialog != null) {
			claimDialog.ShowClaimDialog(iconSprite, info, callback);
		} else {
			GetRewardAnim.InvokeAction (callback);
		}
	}

	void Start () {
		Init ();
	}
	
	void Update () {
	
	}
}
