/*
 * A button shown only while the first-purchase offer is open (FirstPurchaseSingleton.CheckButtonState):
 * it hides by scale, so it stays active and keeps being refreshed. Each button checks when it is
 * enabled; CheckAllButtonState refreshes them all (after a purchase or when the reward is given).
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstPurchaseCheckButton : MonoBehaviour
{
    private static List<FirstPurchaseCheckButton> buttons = new List<FirstPurchaseCheckButton>();

    private Vector3 showScale = Vector3.one;
    private bool hasShowScale = false;

    void Awake()
    {
        if (!buttons.Contains(this))
        {
            buttons.Add(this);
        }
    }

    void OnEnable()
    {
        CheckButtonState();
    }

    void OnDestroy()
    {
        buttons.Remove(this);
    }

    [ContextMenu("CheckButtonState")]
    public void CheckButtonState()
    {
        if (!hasShowScale)
        {
            hasShowScale = true;
            if (transform.localScale != Vector3.zero)
            {
                showScale = transform.localScale;
            }
        }
        bool flag = FirstPurchaseSingleton.instance != null && FirstPurchaseSingleton.instance.CheckButtonState();
        transform.localScale = flag ? showScale : Vector3.zero;
    }

    public static void CheckAllButtonState()
    {
        buttons.RemoveAll(item => item == null);
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].CheckButtonState();
        }
    }
}
