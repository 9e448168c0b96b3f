/*
 * Collects the Renderers under a GameObject into RendererLayerAndOrder records, each holding the
 * renderer together with a sorting layer name and order, and pushes new layer names and orders to
 * them. The static SetLayerOrder overloads loop over a list and call the matching record overload.
 * That overload stores the new value and then applies both stored fields to its renderer. The
 * component keeps one such list in rendererList, which GetRendererList fills and
 * SetSameSortingLayer updates.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetSortingLayerAndOrder : MonoBehaviour {
    /// <summary>
    /// Renderer要設置的sortingLayer名子
    /// </summary>
    public string targetLayer = string.Empty;
    /// <summary>
    /// 所有renderer列表
    /// </summary>
    public List<RendererLayerAndOrder> rendererList = new List<RendererLayerAndOrder>();

    void Start()
    {

    }

    void Update()
    {

    }
    /// <summary>
    /// 取rederer列表
    /// </summary>
    public void GetRendererList()
    {
        // The instance form always includes inactive children and reuses the serialized list.
        GetRendererList(ref rendererList, gameObject,true);
    }
    /// <summary>
    /// 將所有renderer設置為targetLayer的sortingLayer
    /// </summary>
    public void SetSameSortingLayer()
    {
        // A null or empty targetLayer leaves every renderer unchanged; sorting orders are never
        // touched here.
        if (string.IsNullOrEmpty(targetLayer))
        {
            return;
        }
        SetLayerOrder(rendererList, targetLayer);
    }
    /// <summary>
    /// 取得子物件的render資訊
    /// </summary>
    public static List<RendererLayerAndOrder> GetRendererList(GameObject root,bool includeInactive)
    {
        List<RendererLayerAndOrder> result = new List<RendererLayerAndOrder>();
        GetRendererList(ref result, root, includeInactive);
        return result;
    }
    /// <summary>
    /// 取得子物件的render資訊
    /// </summary>
    public static void GetRendererList(ref List<RendererLayerAndOrder> list,GameObject root, bool includeInactive)
    {
        // Clearing first means the list holds only the renderers from this call, and a null root
        // leaves it empty.
        list.Clear();
        if (root == null)
        {
            return;
        }
        // The renderer lookup goes through the ExtensityMethod helper, which receives
        // includeInactive.
        var components = ExtensityMethodLibrary.ExtensityMethod.GetComponentsInChildren<Renderer>(root, includeInactive);
        for (int i = 0; i < components.Count; i++)
        {
            // Each record takes a snapshot of the renderer's current sorting layer and order.
            list.Add(new RendererLayerAndOrder(components[i]));
        }
    }
    /// <summary>
     /// 相同設置一個layerName，與orderinLayer
     /// </summary>
    public static void SetLayerOrder(List<RendererLayerAndOrder> list,string layerName,int order)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetLayerOrder(layerName, order);
        }
    }
    /// <summary>
    /// 相同設置一個layerName
    /// </summary>
    public static void SetLayerOrder(List<RendererLayerAndOrder> list, string layerName)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetLayerOrder(layerName);
        }
    }
    /// <summary>
    ///  相同設置orderinLayer
    /// </summary>
    public static void SetLayerOrder(List<RendererLayerAndOrder> list,int order)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetLayerOrder(order);
        }
    }
    /// <summary>
    /// 暂存renderer的type
    /// </summary>
    [System.Serializable]
    public class RendererLayerAndOrder
    {
        /// <summary>
        /// 目前物件的render
        /// </summary>
        public Renderer render;
        /// <summary>
        /// 目前物件的sortLayername
        /// </summary>
        public string sortingLayerName;
        /// <summary>
        /// 目前物件的sortingOrder
        /// </summary>
        public int sortingOrder;

        public RendererLayerAndOrder()
        {

        }
        public RendererLayerAndOrder(Renderer item)
        {
            // A null renderer leaves the record at its defaults, with render null, so later
            // SetLayerOrder calls store values without applying them.
            if (item== null)
            {
                return;
            }
            render = item;
            sortingLayerName = item.sortingLayerName;
            sortingOrder = item.sortingOrder;
        }
        /// <summary>
        /// 設置Layername與orderInlayer   
        /// </summary>
        public void SetLayerOrder(string layerName, int order)
        {
            // Both fields are stored before the apply step, which always writes both; the
            // one-value overloads also write the other stored value again.
            sortingLayerName = layerName;
            sortingOrder = order;
            SetLayerOrder();
        }
        /// <summary>
        /// 設置Layername
        /// </summary>
        public void SetLayerOrder(string layerName)
        {
            sortingLayerName = layerName;
            SetLayerOrder();
        }
        /// <summary>
        /// 設置orderinLayer
        /// </summary>
        public void SetLayerOrder(int order)
        {
            sortingOrder = order;
            SetLayerOrder();
        }
        /// <summary>
        /// 實際設置Layer
        /// </summary>
        public void SetLayerOrder()
        {
            // Without a renderer, the stored values stay in the record only.
            if (render == null)
            {
                return;
            }
            render.sortingLayerName = sortingLayerName;
            render.sortingOrder = sortingOrder;
        }
    }
}
