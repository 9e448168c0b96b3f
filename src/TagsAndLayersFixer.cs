/*
 * Saves and restores the tag and layer of every object under a list of roots. CacheTagsAndLayers
 * builds one TagsAndLayersFixerData per root. Each is a tree that records an object's name, tag,
 * layer name and sibling index, with one child record per child. UseCacheTagsAndLayers finds each
 * root's record by name and walks the tree, matching children by their stored sibling index and
 * resolving layers again by name through LayerMask.NameToLayer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 依函示邏佈Layer與Tags
/// </summary>
public class TagsAndLayersFixer : MonoBehaviour
{
    /// <summary>
    /// 要變更Layer與Tags的清單
    /// </summary>
    public List<Transform> roots = new List<Transform>();
    /// <summary>
    /// 系统裡到底有哪些Tags
    /// </summary>
    public List<string> tags = new List<string>();
    /// <summary>
    /// 系统裡到低月哪些Layers
    /// </summary>
    public List<string> layers = new List<string>();
    /// <summary>
    /// 備用清單
    /// </summary>
    public List<TagsAndLayersFixerData> datas = new List<TagsAndLayersFixerData>();
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// 先將已設好的Tag與Layer存起來
    /// </summary>
    [ContextMenu("CacheTagsAndLayers")]
    public void CacheTagsAndLayers() {
        // Clearing first drops all records from an earlier cache, including those for roots that
        // are now missing.
        datas.Clear();
        for (int i = 0; i < roots.Count; i++) {
            if (roots[i] == null) {
                continue;
            }
            datas.Add(new TagsAndLayersFixerData(roots[i],true));
        }
    }
    /// <summary>
    /// 使用先存下來的對應資料來更新Data的Tag與Layer
    /// </summary>
    [ContextMenu("UseCacheTagsAndLayers")]
    public void UseCacheTagsAndLayers()
    {
        for (int i = 0; i < roots.Count; i++)
        {
            if (roots[i] == null)
            {
                continue;
            }
            // Roots are matched by name and the first record with that name wins, so roots that
            // share a name all receive that one record.
            var data = TagsAndLayersFixerData.GetDataByName(datas, roots[i].name);
            if (data!=null)
            {
                data.UseCacheInfos(roots[i],true);
            }
            else
            {
                Debug.LogError("Can not find Data of "+roots[i].name,roots[i].gameObject);
            }
        }
    }
    /// <summary>
    /// 更新目標物件的Tag
    /// </summary>
    /// <param name="item"></param>
    /// <param name="data"></param>
    public void UseCacheTagsAndLayers(Transform item,TagsAndLayersFixerData data) {
        // Only the tag is applied here; the layer and the children are left as they are.
        item.tag = data.targetTagName;
    }
}
/// <summary>
/// 單一物件的Tag與Layer資料
/// </summary>
[System.Serializable]
public class TagsAndLayersFixerData
{
    /// <summary>
    /// 對象名稱
    /// </summary>
    public string name;
    /// <summary>
    /// 該對象
    /// </summary>
    public Transform item;
    /// <summary>
    /// 要修改的Tag名稱
    /// </summary>
    public string targetTagName;
    /// <summary>
    /// 要修改的Layer名稱
    /// </summary>
    public string targetLayerName;
    /// <summary>
    /// 原本的Layer索引值
    /// </summary>
    public int oldLayerIndex;
    /// <summary>
    /// 對象在Behaiver的第幾筆，-1為根對象
    /// </summary>
    public int childIndex=-1;
    /// <summary>
    /// 子對象的設置清單
    /// </summary>
    public List<TagsAndLayersFixerData> childs = new List<TagsAndLayersFixerData>();
    /// <summary>
    /// 讀取parent下的物件的層的設置
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="childIndex"></param>
    public TagsAndLayersFixerData(Transform parent, int childIndex,bool requireChildDatas)
    {
        // A null parent leaves the record at its defaults, including childIndex -1.
        if (parent ==null )
        {
            return;
        }
        this.childIndex = childIndex;
        // An out-of-range index gives a null target, so after the error log the record keeps only
        // its childIndex and has no children.
        var targetItem = childIndex < 0 || childIndex >= parent.childCount ? null:parent.GetChild(childIndex);
        if (targetItem == null)
        {
            Debug.LogError("Out Range Child Index "+childIndex+" of "+parent.name,parent.gameObject);
        }
        CacheItemInfo(targetItem);
        CheckAndCacheItemInfoChildItemInfos(targetItem, requireChildDatas);
    }
    /// <summary>
    /// 直接讀取Transform層的Tag與Layers
    /// </summary>
    /// <param name="targetItem"></param>
    public TagsAndLayersFixerData(Transform targetItem, bool requireChildDatas)
    {
        CacheItemInfo(targetItem);
        CheckAndCacheItemInfoChildItemInfos(targetItem, requireChildDatas);
    }
    /// <summary>
    /// 暫存物件資料
    /// </summary>
    /// <param name="targetItem"></param>
    private void CacheItemInfo(Transform targetItem)
    {
        if (targetItem==null)
        {
            return;
        }
        name =targetItem.name;
        item = targetItem;
        targetTagName =targetItem.tag;
        oldLayerIndex =targetItem.gameObject.layer;
        // The layer is stored by name, so restoring maps it to whatever index that name has at
        // restore time.
        targetLayerName =LayerMask.LayerToName(oldLayerIndex);
        if (oldLayerIndex == -1)
        {
            Debug.LogError("Error Layer of "+name,targetItem.gameObject);
        }
        // LayerToName gives an empty string for a layer with no name, and that case is logged
        // here.
        if (string.IsNullOrEmpty(targetLayerName))
        {
            Debug.LogError("Error Empty Layer Index of "+ oldLayerIndex,targetItem.gameObject);
        }
    }
    /// <summary>
    /// 取得並存取Behaviur之下的所有物件
    /// </summary>
    /// <param name="targetItem"></param>
    private void CheckAndCacheItemInfoChildItemInfos(Transform targetItem, bool requireChildDatas)
    {
        if (targetItem == null)
        {
            return;
        }
        if (requireChildDatas)
        {
            for (int i = 0; i < targetItem.childCount; i++)
            {
                // Each child record is built from the parent and the child's index, so the whole
                // subtree is captured recursively while requireChildDatas is true.
                childs.Add(new TagsAndLayersFixerData(targetItem, i, requireChildDatas));
            }
        }
       
    }
    /// <summary>
    /// 指定名稱來尋找指定的data物件
    /// </summary>
    /// <param name="list"></param>
    /// <param name="name"></param>
    public static TagsAndLayersFixerData GetDataByName(List<TagsAndLayersFixerData> list, string name)
    {
        TagsAndLayersFixerData result = null;
        for (int i = 0; i < list.Count; i++)
        {
            // This is plain string equality, so names are compared case-sensitively.
            if (list[i].name == name)
            {
               result= list[i];
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// 使用暫存中的物件更新為對應的Tag與Layer（遞解）
    /// </summary>
    /// <param name="targetItem"></param>
    public void UseCacheInfos(Transform targetItem, bool requireChildUseCacheInfo)
    {
        if (targetItem == null)
        {
            return;
        }
        // item is pointed at the object being restored.
        item = targetItem;
        targetItem.tag = targetTagName;
        // NameToLayer returns -1 for an unknown name; in that case the layer is left unchanged and
        // an error is logged.
        int targetLayerIndex = LayerMask.NameToLayer(targetLayerName);
        if (targetLayerIndex!=-1)
        {
            targetItem.gameObject.layer = targetLayerIndex;
        }
        else
        {
            Debug.LogError("Unknow LayerName :"+targetLayerName,targetItem);
        }
        if (requireChildUseCacheInfo)
        {
            for (int i = 0; i < childs.Count; i++)
            {
                // Children are found by sibling index rather than by name, so reordering siblings
                // after caching applies records to different objects; a missing index is logged
                // and its subtree is skipped.
                var nextItem = childs[i].childIndex >= 0 && childs[i].childIndex < targetItem.childCount ? targetItem.transform.GetChild(childs[i].childIndex) : null;
                if (nextItem != null)
                {
                    childs[i].UseCacheInfos(nextItem, requireChildUseCacheInfo);
                }
                else
                {
                    Debug.LogError(targetItem.name + " didn't contant with child Index " + childs[i].childIndex,targetItem.gameObject);
                }
            }
        }
    }
}
