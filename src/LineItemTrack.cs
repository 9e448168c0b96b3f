/*
 * Points rootItem at targetDot each frame along the chosen local axis, and stretches that axis so
 * the item's length reaches the target. unitLength is the local distance that corresponds to a
 * scale of 1 on that axis.
 */
using UnityEngine;
// transform poin to towards another poin 
public class LineItemTrack : MonoBehaviour {
	public Transform rootItem;
	public Transform targetDot;
	public Transform UpDirection;
	public LineAxis axis = LineAxis.Z;
	public float unitLength = 1;
	public Vector3 targetScale = Vector3.one;
	public enum LineAxis
	{
		X,
		
		Y,
		
		Z
	}

	void Reset()
	{
		rootItem = transform;
	}
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		FreshLine ();
	}
	[ContextMenu("AutoFindTarget")]
	public void AutoFindTarget()
	{
		// Looks first for a child named after this object plus "Target", then for a sibling with
		// that name.
		targetDot=rootItem.Find (gameObject.name+"Target");
		if (targetDot == null && rootItem.parent!=null) {
			targetDot=rootItem.parent.Find (gameObject.name+"Target");
		}
	}
	[ContextMenu("RenameTarget")]
	public void RenameTarget()
	{ 
		if (targetDot != null) {
			targetDot.name = gameObject.name + "Target";
		}
	}
	[ContextMenu("CaculateUnitLength")]
	public void CaculateUnitLength()
	{
		// Stores the current local-space distance to the target as the length that maps to a scale
		// of 1.
		unitLength=rootItem.InverseTransformPoint (targetDot.position).magnitude;

	}
	[ContextMenu("FreshLine")]
	public void FreshLine()
	{
		SetDirection ();
		SetLengthScale ();
	}
	void SetLengthScale()
	{
		// Zero would divide by zero below, so it falls back to 1.
		if (unitLength == 0) {
			unitLength = 1;
		}
		targetScale = rootItem.localScale;
		// The axis scale is reset to 1 before measuring so the previous stretch does not shrink
		// the local distance. For example, a target 4 local units away with unitLength 2 gives a
		// scale of 2.
		SetValue (ref targetScale, axis, 1);
		rootItem.localScale = targetScale;
		SetValue (ref targetScale, axis, rootItem.InverseTransformPoint (targetDot.position).magnitude/unitLength);
		rootItem.localScale = targetScale;
	}
	void SetDirection()
	{
		if (axis == LineAxis.X) {
			rootItem.right=(targetDot.position - rootItem.position ).normalized;
		}
		else if (axis == LineAxis.Y) {
			rootItem.up=(targetDot.position - rootItem.position ).normalized;

		}
		else {
			// Without an up reference, the item's own up is used, and rootItem is stored as that
			// reference.
			if (UpDirection == null) {
				UpDirection = rootItem;
			}
			rootItem.LookAt (targetDot,UpDirection.up);
		}
	}
	public  float GetValue(Vector3 vector,LineAxis axis)
	{
		if(axis == LineAxis.X)
		{
			return vector.x;
		}
		else if(axis == LineAxis.Y)
		{
			return vector.y;
		}
		else if(axis == LineAxis.Z)
		{
			return vector.z;
		}
		Debug.LogError ("Error Axis ");
		return 0;
	}
	public void SetValue(ref Vector3 vector,LineAxis axis,float value)
	{
		
		if(axis == LineAxis.X)
		{
			vector.x=value;
		}
		else if(axis == LineAxis.Y)
		{
			vector.y=value;
		}
		else if(axis == LineAxis.Z)
		{
			vector.z=value;
		}
		else
		{
			Debug.LogError ("Error Axis ");
		}
	}
}
