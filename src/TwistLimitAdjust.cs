/*
 * Recentres a CharacterJoint's twist limits on the twist angle of its connected body whenever that
 * body changes. Update polls connectedBody, and on a change to a non-null body, CaculateTwistLimit
 * keeps the current span (high minus low). CaculateLimit then splits that span evenly around the
 * centre angle it derives.
 */
using UnityEngine;

public class TwistLimitAdjust : MonoBehaviour
{
	public CharacterJoint targetJoint;

	/// <summary>
	/// The last connected body seen; it starts as null, so the first non-null body triggers a
	/// recalculation.
	/// </summary>
	private Rigidbody preConnectedBody;

	void Reset()
	{
		targetJoint = GetComponent<CharacterJoint>();
	}

	// Use this for initialization
	void Start()
	{
		// Falls back to a CharacterJoint on this object when none was assigned.
		if (targetJoint == null)
		{
			Reset();
		}
	}

	// Update is called once per frame
	void Update()
	{
		CheckConnectedBody();
	}

	[ContextMenu("CheckConnectedBody")]
	public void CheckConnectedBody()
	{
		// A change to null only updates the record; the limits are left as they were.
		if (preConnectedBody != targetJoint.connectedBody)
		{
			preConnectedBody = targetJoint.connectedBody;
			if (preConnectedBody != null)
			{
				CaculateTwistLimit(targetJoint);
			}
		}
	}

	//计算2Bone下的连接扭曲
	static void CaculateTwistLimit(CharacterJoint targetJoint)
	{
		var lowTwist = targetJoint.lowTwistLimit;
		var highTwist = targetJoint.highTwistLimit;

		float lowValue;
		float highValue;
		// For example, low -20 and high 40 give a span of 60; with a centre angle of 15 the new
		// limits are -15 and 45.
		CaculateLimit(targetJoint, highTwist.limit - lowTwist.limit, 0.5f, out lowValue, out highValue);
		lowTwist.limit = lowValue;
		highTwist.limit = highValue;
		targetJoint.lowTwistLimit = lowTwist;
		targetJoint.highTwistLimit = highTwist;
	}

	/// <summary>
	/// 计算当前Joint的大小限制范围
	/// </summary>
	/// <param name="targetJoint">Target joint.</param>
	/// <param name="maxAngle">Max angle.</param>
	/// <param name="lowLimitPercent">Low limit percent.</param>
	/// <param name="lowLimitValue">Low limit value.</param>
	/// <param name="hightLimitValue">Hight limit value.</param>
	static void CaculateLimit(Joint targetJoint, float maxAngle, float lowLimitPercent, out float lowLimitValue, out float hightLimitValue)
	{
		//父级Bone对于当前Bone的转向，切掉Y向(最开始父级Bone指向Z正向)
		Vector3 targetLooktAt = targetJoint.connectedBody.transform.forward;
		// The connected body's forward is moved into the joint's local space, and dropping y
		// projects it onto the local XZ plane.
		targetLooktAt = targetJoint.transform.InverseTransformDirection(targetLooktAt);
		targetLooktAt.y = 0f;
		//Bone指向为Z
		Vector3 tempForward = Vector3.forward;
		//得出当前Bone的0角度，必须先得出父Bone的X正向是否和当前Bone的X正向相同，才可以得出确切的0角度方向
		Vector3 tempRight = Vector3.right;
		// The sign is negative when the direction leans toward local +X. For example, the
		// direction (1,0,1) is 45 degrees from right and 45 from forward, giving a centre of -45.
		float sign = Vector3.Angle(targetLooktAt, tempRight) < 90 ? -1 : 1;
		float centerAngle = sign * Vector3.Angle(tempForward, targetLooktAt);

		// lowLimitPercent sets how much of the span lies below the centre; 0.5 puts half on each
		// side.
		lowLimitValue = maxAngle * -lowLimitPercent + centerAngle;
		hightLimitValue = maxAngle * (1 - lowLimitPercent) + centerAngle;
	}
}
