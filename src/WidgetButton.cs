/*
 * Generic button that pushes a configured widget and, when togglePushAndPopClick is set, pops it
 * again if that widget is already on top. Each frame it marks its linked state item as chosen
 * while that widget is on top, and clicks are carried out after actionDelayTime.
 */
using UnityEngine;
using UnityEngine.UI;
using milaTor.Widget;
using milaTor.Sound;
using DG.Tweening;

public class WidgetButton : MonoBehaviour
{
    public Button button;
    public ThreeStateButton widgetStateItem;
    public bool togglePushAndPopClick = true;
    public float actionDelayTime;

	public WidgetPushData widgetData = new WidgetPushData(WidgetName.DailyPanel, true, false, false, false, true);

    public void Reset()
    {
        button = gameObject.GetComponent<Button>();

    }
    void Start()
    {
        if (button != null)
        {
            button.onClick.AddListener(OnButtonClickWithDelay);

        }
    }

    void Update()
    {

        if (widgetStateItem != null)
        {

            // Polled every frame, so the highlight follows the stack however the widget was opened
            // or closed.
            widgetStateItem.SetChoosed(CheckTopWidget(this.widgetData.id));
        }
    }

    public void OnButtonClickWithDelay()
    {
        // The top-widget check runs after the delay, so it sees the stack as it is then.
        DOVirtual.DelayedCall(actionDelayTime, () =>
        {
            OnButtonClick();
        });
    }
    public void OnButtonClick()
    {

        if (togglePushAndPopClick && CheckTopWidget(this.widgetData.id))
        {
            OnPopClick();
        }
        else
        {
            OnPushClick();
        }
    }

    public static bool CheckTopWidget(WidgetName id)
    {
        return wSingleton<WidgetManager>.Instance.CheckTopWidget(id);
    }

    public void OnPushClick()
    {
		widgetData.Push();
    }

    public void OnPopClick()
    {
        // A pop happens only when the stack holds at least one widget.
        if (wSingleton<WidgetManager>.Instance.nowStackSize >= 1)
        {

            wSingleton<WidgetManager>.Instance.Pop(true);
        }
    }
}
