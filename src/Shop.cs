/*
 * Builds the shop's cash-pack buttons from shop data. Entries with a negative listOrder are
 * dropped and the rest are sorted by listOrder. The inactive template button is then cloned and
 * filled once per entry. Start runs this once, and it can be rerun from the context menu. It
 * rebuilds the buttons only when there are none or their count no longer matches the data; when
 * the counts match, the existing buttons are kept unchanged.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

public class Shop : MonoBehaviour
{
    public BuyCashButton cashPackPrefab;
    public List<BuyCashButton> cashPackList = new List<BuyCashButton>();
    public List<GDEShopData> shopDataList = new List<GDEShopData>();

    void Start()
    {
        FillInfo();
    }

    [ContextMenu("FillInfo")]
    public void FillInfo()
    {
        shopDataList = GDEDataExtensions.GetDataList<GDEShopData>();

        for (int i = 0; i < shopDataList.Count; i++)
        {
            GDEShopData data = shopDataList[i];
            // A negative listOrder hides an entry. Stepping i back after RemoveAt stops the entry
            // that shifts into index i from being skipped.
            if (data.listOrder < 0)
            {
                shopDataList.RemoveAt(i);
                i--;
            }
        }

        // Sorts ascending: with listOrder values 3 and 1, the entry with 1 comes first.
        shopDataList.Sort((a, b) => { return a.listOrder - b.listOrder; });

        cashPackPrefab.gameObject.SetActive(false);

        if(cashPackList.Count != 0 && cashPackList.Count != shopDataList.Count)
        {
            for (int i = 0; i < cashPackList.Count; i++)
            {
                if (cashPackList[i] != null)
                {
                    Destroy(cashPackList[i].gameObject);
                }
            }
            cashPackList.Clear();
        }

        if (cashPackList.Count == 0)
        {
            for (int i = 0; i < shopDataList.Count; i++)
            {
                BuyCashButton prefabClone = Instantiate(cashPackPrefab);
                prefabClone.transform.SetParent(cashPackPrefab.transform.parent);
                prefabClone.transform.localPosition = cashPackPrefab.transform.localPosition;
                prefabClone.transform.localRotation = cashPackPrefab.transform.localRotation;
                prefabClone.transform.localScale = cashPackPrefab.transform.localScale;
                prefabClone.gameObject.SetActive(true);
                // Each clone i takes sibling index i under the template's parent, so the on-screen
                // order follows the sorted data.
                prefabClone.transform.SetSiblingIndex(i);
                prefabClone.FillInfo(shopDataList[i]);
                cashPackList.Add(prefabClone);
            }
        }
    }
}
