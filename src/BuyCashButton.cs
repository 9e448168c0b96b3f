/*
 * Drives one shop button for a cash pack. FillInfo copies a shop record into the icon, price, coin
 * and hot-badge widgets, and a click sends the record's purchase id to SDKManager, passing this
 * component along. BuySucceeded then credits the pack's coins through Main.EarnMoney, but only
 * when the item type is CashPack. FillInfo must run before any click, since ClickBuy and
 * BuySucceeded both read the stored record.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ExtensityMethodLibrary;

using GameDataEditor;


public class BuyCashButton : SDKComponent
{
    public bool isHot;
    public Text realMoneyText;
    public Text addCoinText;
    public Image hotImage;
    public Button clickButton;

    public Image iconImage;

    [SerializeField]
    GDEShopData data;

    public GDEItemTypeDataKeys itemType = GDEItemTypeDataKeys.CashPack;

    public void Reset()
    {
        clickButton = GetComponent<Button>();
    }
    // Use this for initialization
    void Start()
    {
        clickButton.onClick.AddListener(ClickBuy);
    }

    public void FillInfo(GDEShopData shopDate)
    {
        data = shopDate;
        isHot = data.hotFlag;
        // Renames the GameObject after the shop record key.
        name = data.Key;
        iconImage.sprite = UnlockTypePanel.GetIcon(data.unLockItem.firstPurchaseIcon);
        // The record's item type key is turned into a string and parsed back into the local enum,
        // so both key sets must use the same names.
        itemType = data.unLockItem.itemType.Key.ToString().ParseEumn<GDEItemTypeDataKeys>();
        realMoneyText.text = UnlockTypePanel.GetUsdPriceString(data.unLockItem.usd);
        addCoinText.text = data.unLockItem.coin.ToString();
        UnlockTypePanel.ToggleOjectActive(hotImage, isHot);
    }

    public void ClickBuy()
    {
        SDKManager.Instance().BillItem(this, data.unLockItem.purchaseId);
    }

    private void GoShop()
    {
        FindObjectOfType<TopBarW>().OnCashClick();
    }

    public override void BuySucceeded()
    {
        if (itemType == GDEItemTypeDataKeys.CashPack)
        {
            Main.EarnMoney(data.unLockItem.coin);
        }
    }
}
