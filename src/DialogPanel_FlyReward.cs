/*
 * Runs a modal dialog for the flying-gift reward. ShowInfo fills in the text after 0.1 seconds,
 * opens the panel with its tween and time freeze, and shows either one OK button or yes and no
 * buttons. Each button handler runs its stored callback at most once, clears it and closes the
 * panel, which releases the freeze. A message containing "No Ad Available" switches to the error
 * layout; any other message restores the normal one.
 */
using UnityEngine;
using System.Collections.Generic;
using milaTor.Widget;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class DialogPanel_FlyReward : MonoBehaviour
{
	public Text info;
	public GameObject ok;
	public GameObject yes;
	public GameObject no;
	public GameObject closeButton;
	public Image noADImage;
	public Sprite noADSprite;
	public Sprite nomalSprite;

	public System.Action OKFunction;
	public System.Action WatchAdSucceedFunction;
	public System.Action NoAdFunction;
	public System.Action NoFunction;

	public Text title;
	public string normalTitle = "Rewarded";
	public List<GameObject> normalItems = new List<GameObject>();
	public string noAdTitle = "Error";
	public List<GameObject> noAdItems = new List<GameObject>();
	/// <summary>
	/// Each callback is cleared after it runs, so it fires once per ShowInfo call that set it.
	/// </summary>
	public void OnOK()
	{
			if (OKFunction != null)
			{
					OKFunction();
					OKFunction = null;
			}

			Close();
	}

	public void OnWatchAdSucceed()
	{
			if (WatchAdSucceedFunction != null)
			{
					WatchAdSucceedFunction();
					WatchAdSucceedFunction = null;
			}

			Close();
	}

	public void OnNoAD()
	{
			if (NoAdFunction != null)
			{
					NoAdFunction();
					NoAdFunction = null;
			}
			Close();
	}

	public void OnNo()
	{
			if (NoFunction != null)
			{
					NoFunction();
					NoFunction = null;
			}
			Close();
	}

	public void Open()
	{
			gameObject.SetActive(true);
			UITween.SetTweenHide("DialogPanel");
			UITween.ShowTween("DialogPanel", true);
			// FreezeTime and UnFreezeTime both receive this object, so every Open needs a matching
			// Close to release the freeze.
			TimeManager.FreezeTime(gameObject);
	}

	public void Close()
	{
			TimeManager.UnFreezeTime(gameObject);
			gameObject.SetActive(false);
	}

	public void ShowInfo(string _info, System.Action _OKFunction = null, bool isTip = true, System.Action _WatchAdSucceedFunction = null, System.Action _NoAdFunction = null, System.Action _NoFunction = null)
	{

		DOVirtual.DelayedCall(0.1f, () =>
		{
			Debug.Log(_info);

			info.text = _info;

			Open();


					// isTip true wires only the OK callback; false wires the ad-success, no-ad and
					// no callbacks to the yes and no buttons.
					if (isTip)
					{
						OKFunction = _OKFunction;

						ok.SetActive(true);
						yes.SetActive(false);
						no.SetActive(false);
					}
					else
					{
						WatchAdSucceedFunction = _WatchAdSucceedFunction;
						NoAdFunction = _NoAdFunction;
						NoFunction = _NoFunction;

						ok.SetActive(false);
						yes.SetActive(true);
						no.SetActive(true);
					}

			// The check is a substring match on the message, so the fly reward control's OnNoAD
			// text selects the error layout.
			if (_info.Contains("No Ad Available"))
			{
				SetNoAdTip();
			}
			else
			{
				SetHaveAdTip();
			}
		});
	}

	[ContextMenu("SetNoAdTip")]
	public void SetNoAdTip()
	{
		info.gameObject.SetActive(false);
		// The error layout hides the info text and close button, leaving the no-ad items as the
		// way out.
		closeButton.gameObject.SetActive(false);
		if(noADImage != null)
		{
			noADImage.sprite = noADSprite;
			noADImage.SetNativeSize();
		}

		title.text = noAdTitle;

		UnlockTypePanel.ToggleOjectActive(normalItems,false);
		UnlockTypePanel.ToggleOjectActive(noAdItems,true);
	}

	[ContextMenu("SetHaveAdTip")]
	public void SetHaveAdTip()
	{
		info.gameObject.SetActive(true);
		closeButton.gameObject.SetActive(true);
		if(noADImage != null)
		{
			noADImage.sprite = nomalSprite;
			noADImage.SetNativeSize();
		}

		title.text = normalTitle;

		UnlockTypePanel.ToggleOjectActive(normalItems,true);
		UnlockTypePanel.ToggleOjectActive(noAdItems,false);
	}
}
