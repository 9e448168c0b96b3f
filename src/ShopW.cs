/*
 * Shop panel that hides the coin-adder UI while it is shown and restores it on hide.
 */
using UnityEngine;
using milaTor.Widget;

public class ShopW : WidgetConflictTopBarW
{
     
    protected override void Awake()
    {
        // The base runs first so the top-bar layout is applied before the listeners are added.
        base.Awake();
        OnShow.AddListener(OnShopShow);
        OnHide.AddListener(OnShopHide);
    }
    
    public void Start()
    { 
    }
    void OnDestroy()
    {
        DestroyWidget();
    }

    public void OnShopShow()
    {
        UITween.HideTween("CoinAdder");
    }

    public void OnShopHide()
    {
        UITween.ShowTween("CoinAdder");
    }
     

}
