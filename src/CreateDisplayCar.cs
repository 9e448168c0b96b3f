/*
 * Strips a hierarchy down for display. GetObjectPath records the listed objects as paths relative
 * to this transform. CreateDisplayObj then removes the named components from this object, the
 * named component types from all children including inactive ones, and the objects at the recorded
 * paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ExtensityMethodLibrary;

public class CreateDisplayCar : MonoBehaviour {
	public List<string> components = new List<string>();
	public List<string> childComponents = new List<string>();
	public List<string>  deletedObjectPaths = new List<string>();
	public List<Transform> objlist = new List<Transform>();
	void Start () 
	{
		
	}
	[ContextMenu("GetObjectPath")]
	public void GetObjectPath()
	{
		ExtensityMethod.ClearNullItem (ref objlist);
		if (objlist.Count == 0) {
			return;
		}
		string rootPath = ExtensityMethod.GetPath (transform, true);
		for (int i = 0; i < objlist.Count; i++) 
		{
			// The root path plus one separator character is cut off so the result works with
			// transform.Find; the listed objects are expected to sit under this transform.
			string newPath = ExtensityMethod.GetPath (objlist [i], true).Substring(rootPath.Length+1);
			if (!deletedObjectPaths.Contains (newPath)) 
			{
				deletedObjectPaths.Add (newPath);
			}
		}
	}
	[ContextMenu("CreateDisplayObj")]
	public void CreateDisplayObj()
	{
		for (int i = 0; i < components.Count; i++) 
		{
			if (!string.IsNullOrEmpty (components [i])) 
			{
				Component item = gameObject.GetComponent (components [i]);
				if (item != null) 
				{
					DestroyImmediate (item);
					// A destroyed component compares equal to null, so the index steps back and
					// the same name is looked up again until none is left.
					if (item == null) 
					{
						i -= 1;
					}
				}
			}
		}
		for (int i = 0; i < childComponents.Count; i++) 
		{
			if (!string.IsNullOrEmpty (childComponents [i])) 
			{
				try{
				Component[] items = null;
					if(childComponents[i] == "BoxCollider")
				{
					items = gameObject.GetComponentsInChildren<BoxCollider>(true);
				}
				else
				{
					// Names are resolved as given, then as UnityEngine types; any exception is
					// caught and logged for that name.
					items = gameObject.GetComponentsInChildren (Type.GetType ( childComponents [i] ) ?? typeof(Component).Assembly.GetType ("UnityEngine." + childComponents [i]),true);
				}
				for (int j = 0; j < items.Length; j++) 
				{
					if (items[j] != null) 
					{
						
							DestroyImmediate (items[j]);

					}
				}
				}
				catch(Exception)
				{
					Debug.LogError ("get Compoennt Error "+ childComponents [i]);
				}
			}
		}

		for (int i = 0; i < deletedObjectPaths.Count; i++) 
		{
			Transform itemTrans = transform.Find (deletedObjectPaths [i]);
			if (itemTrans != null) 
			{
				DestroyImmediate (itemTrans.gameObject);
			}
		}
	}
}
