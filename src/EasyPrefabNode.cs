/*
 * Rebuilds a hierarchy of prefab instances under this object from the flat, depth-ordered
 * nodeList, and can capture the current hierarchy back into that list. GetNowData walks children
 * that carry EasyPrefabNode and records name, local transform and EasyPrefabExData values into a
 * tree. It then flattens the tree depth-first, with a depth on each entry. LoadAsset removes those
 * children, instantiates each entry under the last object created at its parent depth, and applies
 * its stored extra data. A shared static pivot converts local offsets into the world placement
 * Instantiate needs.
 */
using UnityEngine;
using System.Collections.Generic;

public class EasyPrefabNode : MonoBehaviour {
	public string assetName = string.Empty;
	public string tag1 = string.Empty;
	public string tag2 = string.Empty;
	public string tag3 = string.Empty;

	public bool CreatBySelf = false;
	public bool AutoCreat = false;
	public List<EasyPrefabNodeData> nodeList = new List<EasyPrefabNodeData>();

	public static Transform assetTargetPivot = null;

	void Start()
	{
		if(AutoCreat)
		{
			LoadAsset();
		}
	}

	public void LoadAsset()
	{
		CleanNodes();
		// trams[d] is the parent for entries at depth d: index 0 is this object, and each new
		// object becomes the parent slot for d+1. For example, depths 0,1,1,0 put both depth-1
		// entries under the first object and the last entry under this object.
		List<Transform> trams = new List<Transform>();
		trams.Add(this.transform);
		int deepCount = 0;
		for (int i = 0; i < nodeList.Count; i++) {
			// An entry without a prefab is skipped with an error, so slot d+1 keeps whatever
			// object it held before.
			if(nodeList[i].prefab==null)
			{
				Debug.LogError("Prafab :"+nodeList[i].name+" is null");
				continue;
			}
			deepCount = nodeList[i].depth;
			GameObject eachObject = null;
			if(eachObject==null)
			{
				if (assetTargetPivot==null)
				{
					assetTargetPivot = (new GameObject(typeof(EasyPrefabNode).ToString()+"_LoadAssetPivot")).transform;
				}
				// The pivot takes the entry's local values under the parent, so its world position
				// and rotation can be passed to Instantiate; scale is copied separately because
				// Instantiate takes none.
				assetTargetPivot.transform.parent = trams[deepCount];
				assetTargetPivot.transform.localPosition = nodeList[i].position;
				assetTargetPivot.transform.localEulerAngles = nodeList[i].angle;
				assetTargetPivot.transform.localScale = nodeList[i].scale;
				
				eachObject = Instantiate(nodeList[i].prefab,assetTargetPivot.position,assetTargetPivot.rotation);
				eachObject.transform.parent = trams[deepCount];
				eachObject.transform.localScale = assetTargetPivot.localScale;
			}
			else
			{
				eachObject.transform.parent = trams[deepCount];
				eachObject.transform.localPosition = nodeList[i].position;
				eachObject.transform.localEulerAngles = nodeList[i].angle;
				eachObject.transform.localScale = nodeList[i].scale;
			}
			eachObject.name = nodeList[i].name;
			EasyPrefabExData epex = eachObject.GetComponent<EasyPrefabExData>();
			if(epex!=null)
			{
				epex.SetExData(nodeList[i].exData);
			}
			if(trams.Count<=deepCount+1)
			{
				trams.Add(eachObject.transform);
			}
			else
			{
				trams[deepCount+1] = eachObject.transform;
			}
		}
		if (assetTargetPivot!=null)
			{
			assetTargetPivot.parent = null;
			}
	}
	public void GetNowData()
	{
		
		List<EasyPrefabNodeDataTree> tnodeList = new List<EasyPrefabNodeDataTree>();
		for (int j = 0; j < this.transform.childCount; j++)
		{
			EasyPrefabNodeDataTree epndT = new EasyPrefabNodeDataTree();
			Transform currentTram = this.transform.GetChild(j);
			// Only children with EasyPrefabNode are recorded, and when CreatBySelf is set their
			// own children are not read.
			if(currentTram.GetComponent<EasyPrefabNode>()!=null)
			{
				epndT.name = currentTram.GetComponent<EasyPrefabNode>().assetName;
				epndT.position = currentTram.localPosition;
				epndT.angle = currentTram.localEulerAngles;
				epndT.scale = currentTram.localScale;
				if(currentTram.GetComponent<EasyPrefabExData>()!=null)
				{
					currentTram.GetComponent<EasyPrefabExData>().GetExData();
					epndT.exData = currentTram.GetComponent<EasyPrefabExData>().dataList;
				}
				if(!currentTram.GetComponent<EasyPrefabNode>().CreatBySelf)
					ReadFromTransfrom(currentTram,epndT);
				tnodeList.Add(epndT);
			}
		}
		// The list is rebuilt from scratch, so previous entries are discarded.
		this.nodeList = new List<EasyPrefabNodeData>();
		TreeDataToUseData(tnodeList,0);
	}

	private void ReadFromTransfrom(Transform tram , EasyPrefabNodeDataTree parentNode)
	{
		
		for(int i=0;i<tram.childCount;i++)
		{
			EasyPrefabNodeDataTree epndT = new EasyPrefabNodeDataTree();
			Transform currentTram = tram.GetChild(i);
			if(currentTram.GetComponent<EasyPrefabNode>()!=null)
			{
				epndT.name = currentTram.GetComponent<EasyPrefabNode>().assetName;
				epndT.position = currentTram.localPosition;
				epndT.angle = currentTram.localEulerAngles;
				epndT.scale = currentTram.localScale;
				if(currentTram.GetComponent<EasyPrefabExData>()!=null)
				{
					currentTram.GetComponent<EasyPrefabExData>().GetExData();
					epndT.exData = currentTram.GetComponent<EasyPrefabExData>().dataList;
				}
				if(!currentTram.GetComponent<EasyPrefabNode>().CreatBySelf)
					ReadFromTransfrom(currentTram,epndT);
				parentNode.list.Add(epndT);
			}
		}
	}
	/// <summary>
	/// Pre-order flattening adds each node before its subtree, at one more than its parent's depth,
	/// which is the order LoadAsset's parent slots expect. isFirsrOfChild marks the first entry of
	/// each sibling list.
	/// </summary>
	private void TreeDataToUseData(List<EasyPrefabNodeDataTree> _list , int _depth)
	{
		for(int i=0;i<_list.Count;i++)
		{
			EasyPrefabNodeData epnd = new EasyPrefabNodeData();
			epnd.name = _list[i].name;
			epnd.position = _list[i].position;
			epnd.angle = _list[i].angle;
			epnd.scale = _list[i].scale;
			epnd.prefab = _list[i].prefab;
			epnd.depth = _depth;
			epnd.exData = _list[i].exData;
			if(i==0)
			{
				epnd.isFirsrOfChild = true;
			}
			nodeList.Add(epnd);
			TreeDataToUseData(_list[i].list,_depth+1);
		}
	}
	public void CleanNodes()
	{
		// Children are copied into an array before destroying; Destroy takes effect at the end of
		// the frame.
		Transform[] trams = new Transform[this.transform.childCount];
		for (int j = 0; j < this.transform.childCount; j++)
		{
			trams[j]=this.transform.GetChild(j);
		}
		for (int i = 0; i < trams.Length; i++) 
		{
			Transform current = trams[i];
			if(current.GetComponent<EasyPrefabNode>()!=null)
			{
				Destroy(current.gameObject);
			}
		}
	}
	public void FreashAssetName()
	{
		this.assetName = this.gameObject.name;
	}
}
