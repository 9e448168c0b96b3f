/*
 * The device back key while menus are open: with more than the cover widget on the stack it goes
 * back like the back button (MainBackButton.OnBackAction); on the cover alone it asks whether to
 * quit the game, and quits on yes. InGameRule enables it only while a widget is on the stack.
 */
using UnityEngine;
using milaTor.Widget;

public class CheckExitGame : MonoBehaviour
{
    public string exitInfo = "Do you want to exit the game?";

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackKey();
        }
    }

    public void OnBackKey()
    {
        WidgetManager manager = wSingleton<WidgetManager>.Instance;
        Widget top = manager.GetTopWidget();
        if (manager.nowStackSize > 1 || (top != null && top.Id != WidgetName.Cover))
        {
            MainBackButton.OnBackAction(this);
        }
        else
        {
            InfoWindowsCtrl.AddInfo(gameObject, exitInfo, "ExitGame");
        }
    }

    void ExitGame()
    {
        Application.Quit();
    }
}
