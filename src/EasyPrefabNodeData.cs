/*
 * Holds one flat node record with a depth, plus a nested tree form used while capturing a
 * hierarchy before it is flattened into records.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EasyPrefabNodeData
{
	public string name;
	public Vector3 position;
	public Vector3 angle;
	public Vector3 scale;
	public int depth;
	public GameObject prefab;
	public List<EasyPrefabsStringData> exData;
	public bool isFirsrOfChild; 
}

public class EasyPrefabNodeDataTree
{
	public string name;
	public Vector3 position;
	public Vector3 angle;
	public Vector3 scale;
	public GameObject prefab;
	public List<EasyPrefabsStringData> exData;
	public List<EasyPrefabNodeDataTree> list = new List<EasyPrefabNodeDataTree>(); 
}
