/*
 * Counts the triangles in the meshes of the MeshFilter and SkinnedMeshRenderer components on this
 * object, and also on its children when includeChildrend is set. It then appends the total to the
 * GameObject's name after a colon. Both lists are rebuilt on each run and keep the components
 * found, so they can be inspected.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriangleCounter : MonoBehaviour
{
	public bool includeChildrend;
	public bool includeInactive;
	public List<MeshFilter> filterList = new List<MeshFilter>();
	public List<SkinnedMeshRenderer> skinMesh=new List<SkinnedMeshRenderer>();
	[ContextMenu("CountTriangle")]
	public void CountTriangle()
	{
		filterList.Clear();
		skinMesh.Clear();
		if(includeChildrend)
		{
			// The result includes this object itself; includeInactive decides whether components
			// on inactive children are counted.
			filterList.AddRange(gameObject.GetComponentsInChildren<MeshFilter>(includeInactive));
		}
		else
		{
			var filter=gameObject.GetComponent<MeshFilter>();
			if(filter!=null)
			{
				filterList.Add(filter);
			}
		}
		int total=0;
		for(int i=0;i<filterList.Count;i++)
		{
			if(filterList[i].sharedMesh!=null)
			{
				// The index array holds three indices per triangle, and the shared mesh asset is
				// read.
				total+=filterList[i].sharedMesh.triangles.Length/3;
			}
		}

		if(includeChildrend)
		{
			skinMesh.AddRange(gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(includeInactive));
		}
		else
		{
			var skinned=gameObject.GetComponent<SkinnedMeshRenderer>();
			if(skinned!=null)
			{
				skinMesh.Add(skinned);
			}
		}
		for(int i=0;i<skinMesh.Count;i++)
		{
			if(skinMesh[i].sharedMesh!=null)
			{
				total+=skinMesh[i].sharedMesh.triangles.Length/3;
			}
		}
		RenameWithCountNumber(total);
	}

	/// <summary>
	/// 根据三角面的个数重命名物体名称
	/// </summary>
	/// <param name="triangleCount"></param>
	public void RenameWithCountNumber(int triangleCount)
	{
		// Everything from the first colon onward is removed so that repeated runs replace the
		// count; for example, "Rock:1200" becomes "Rock:980". A name that already had a colon
		// loses that part too.
		var index=gameObject.name.IndexOf(":");
		if(index!=-1)
		{
		 gameObject.name=gameObject.name.Substring(0,index);
		}
		gameObject.name=gameObject.name+":"+triangleCount;
	}
}
