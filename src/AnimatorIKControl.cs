/*
 * Drives Animator IK goals and hints from two lists of settings, each entry pointing at a scene
 * transform. Start hides the mesh renderers on the goal targets, and the context menu can show
 * them again. During Unity's IK pass, OnAnimatorIK walks both lists and copies each active entry's
 * target position, rotation and weight into the Animator. The public setters change the weights or
 * targets of stored entries, which take effect on the next IK pass.
 */
using UnityEngine;
using System.Collections.Generic;
[RequireComponent(typeof(Animator))]
public class AnimatorIKControl : MonoBehaviour 
{
	public Animator animator;
	public List<IKConfigure> iKConfigures=new List<IKConfigure>();
	public List<IKHintConfigure> iKHintConfigures=new List<IKHintConfigure>();

	void Start()
	{
		DisableRender ();
	}

	[ContextMenu("DisableRender")]
	public  void DisableRender()
	{
		ToggleTargetTransformRender (false);
	}
	[ContextMenu("EnableRender")]
	public  void EnableRender()
	{
		ToggleTargetTransformRender (true);
	}
	/// <summary>
	/// Only goal targets are toggled; hint targets and objects without a MeshRenderer are left as
	/// they are.
	/// </summary>
	void ToggleTargetTransformRender(bool visible)
	{
		foreach (IKConfigure item in iKConfigures) 
		{
			if (item.targetTransform != null) 
			{
				MeshRenderer renderer = item.targetTransform.GetComponent<MeshRenderer> ();
				if (renderer != null) 
				{
					renderer.enabled = visible;
				}
			}
		}
	}

	/// <summary>
	/// Unity calls this during the IK pass; nothing is applied while the animator field is
	/// unassigned.
	/// </summary>
	void OnAnimatorIK()
	{
		if (animator != null) {
			for (int i = 0; i < iKConfigures.Count; i++) {
				OnAnimatorIK (iKConfigures [i]);
			}
			for (int i = 0; i < iKHintConfigures.Count; i++) {
				OnAnimatorIKHint (iKHintConfigures [i]);
			}
		}
	}
	/// <summary>
	/// Position and rotation share one weight; each part is applied only when its flag is set, and
	/// entries without a target are skipped.
	/// </summary>
	public  void OnAnimatorIK(IKConfigure configure)
	{
		if(configure.ikActive && configure.targetTransform != null)
		{	
			if(configure.positionIk)
			{
				
				animator.SetIKPositionWeight(configure.targetIk,configure.weight);
				animator.SetIKPosition(configure.targetIk,configure.targetTransform.position);
			}
			if(configure.rotationIk)
			{
				animator.SetIKRotationWeight(configure.targetIk,configure.weight);
				animator.SetIKRotation(configure.targetIk,configure.targetTransform.rotation);
			}
		}
	}
	public  void OnAnimatorIKHint(IKHintConfigure hintConfigure)
	{
		if(hintConfigure.ikActive && hintConfigure.targetTransform != null)
		{	
			animator.SetIKHintPosition(hintConfigure.targetIkHint,hintConfigure.targetTransform.position);
			animator.SetIKHintPositionWeight(hintConfigure.targetIkHint,hintConfigure.weight);
		}
	}
	public  void SetIkControlWeight(float targetWeight)
	{
		for (int i = 0; i < iKConfigures.Count ; i++) 
		{
			iKConfigures [i].weight = targetWeight;
		}
	}
	/// <summary>
	/// Every entry with the matching goal is updated, so duplicate goals all receive the new
	/// weight; no match changes nothing.
	/// </summary>
	public void SetTargetIkControlWeight(AvatarIKGoal targetIk,float targetWeight)
	{
		for (int i = 0; i < iKConfigures.Count; i++) {
			if (iKConfigures [i].targetIk == targetIk) {
				iKConfigures [i].weight = targetWeight;
			}
		}
	}
	public void SetTargetIkControlTarget(AvatarIKGoal targetIk,Transform target)
	{
		for (int i = 0; i < iKConfigures.Count; i++) {
			if (iKConfigures [i].targetIk == targetIk) {
				iKConfigures [i].targetTransform=target;
			}
		}
	}
	public  void SetIkHintControlWeight(float targetWeight)
	{
		for (int i = 0; i < iKHintConfigures.Count ; i++) 
		{
			iKHintConfigures [i].weight = targetWeight;
		}
	}
	public void SetTargetIkHintControlWeight(AvatarIKHint targetIkHint,float targetWeight)
	{
		for (int i = 0; i < iKHintConfigures.Count; i++) 
		{
			if (iKHintConfigures [i].targetIkHint == targetIkHint) 
			{
				iKHintConfigures [i].weight = targetWeight;
			}
		}
	}
	public void SetTargetIkHintControlTarget(AvatarIKHint targetIk,Transform target)
	{
		for (int i = 0; i < iKHintConfigures.Count; i++) 
		{
			if (iKHintConfigures [i].targetIkHint == targetIk) {
				iKHintConfigures [i].targetTransform=target;
			}
		}
	}
}
