/*
 * Turns this object to face a target each frame, then decides which of the two keeps that facing.
 * The aim uses upTransform's up, or this object's own up, plus an optional world-space adjustment.
 * The target can copy the aim, copy it turned 180 degrees about world up, or stay unchanged. This
 * object can keep the aim, turn 180 degrees, or return to its rotation from before the aim.
 */
using UnityEngine;
public class AxisForward : MonoBehaviour
{
	public Transform targetTransform;
	public TargetRotaitonOption targetRotaitonOption = TargetRotaitonOption.None;
	public TargetRotaitonOption itemRotaitonOption = TargetRotaitonOption.SameRotation;
	public Transform upTransform;
	public Vector3 targetUpDirection {get{ return upTransform!=null?upTransform.up:myTransform.up; } }
	public Vector3 rotationAdjust = Vector3.zero;
	Quaternion oldItemRotation;
	Transform _myTransform;
	Transform myTransform
	{
		get
		{
			if (_myTransform == null) 
			{
				_myTransform = transform;
			}
			return _myTransform;
		}

	}
	public enum TargetRotaitonOption
	{
		InverseRotation= -1,
		None = 0
		,
		SameRotation = 1
	}
	/// <summary>
	/// Unity calls Reset when the component is added or reset, so a child or sibling named after
	/// this object plus "Target" is linked at once.
	/// </summary>
	public void Reset()
	{
		AutoFindTarget ();
	}
	[ContextMenu("AutoFindTarget")]
	public void AutoFindTarget()
	{
		targetTransform=myTransform.Find (gameObject.name+"Target");
		if (targetTransform == null && myTransform.parent!=null) {
			targetTransform=myTransform.parent.Find (gameObject.name+"Target");
		}
	}
	[ContextMenu("RenameTarget")]
	public void RenameTarget()
	{ 
		if (targetTransform != null) {
			targetTransform.name = gameObject.name + "Target";
		}
	}
	void Update()
	{
		LookForwardWithAxis ();
	}
	[ContextMenu("LookForwardWithAxis")]
	public void LookForwardWithAxis()
	{
		if (targetTransform == null)
			return;
		if(itemRotaitonOption == TargetRotaitonOption.None)
		{
			oldItemRotation = myTransform.rotation;
		}
		myTransform.LookAt(targetTransform,targetUpDirection);
		if (rotationAdjust != Vector3.zero) 
		{
			myTransform.Rotate(rotationAdjust,Space.World);
		}
		if(targetRotaitonOption != TargetRotaitonOption.None)
		{
			targetTransform.rotation = myTransform.rotation;
		}
		if(targetRotaitonOption == AxisForward.TargetRotaitonOption.InverseRotation)
		{
			
			targetTransform.Rotate(Vector3.up*180,Space.World);
		}
		// With None on the item, the aim only serves to rotate the target.
		if(itemRotaitonOption == TargetRotaitonOption.None)
		{
			myTransform.rotation = oldItemRotation;
		}
		else if(itemRotaitonOption == AxisForward.TargetRotaitonOption.InverseRotation)
		{
			if(targetRotaitonOption == AxisForward.TargetRotaitonOption.InverseRotation)
			{
				myTransform.rotation = targetTransform.rotation;
			}
			else
			{
				myTransform.Rotate(Vector3.up*180,Space.World);
			}
		}

	}
}
