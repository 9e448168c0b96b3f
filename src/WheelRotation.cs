/*
 * Spins groups of wheel transforms as if they were rolling at forwardMoveSpeed. Each Update turns
 * the distance covered this frame into degrees for each wheel group, using its radius, and rotates
 * every wheel in the group about a world axis.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;


/// <summary>
/// 滚轮运动
/// </summary>
public class WheelRotation : MonoBehaviour
{
	[System.Serializable]
	public class Wheel
	{
		public VectorAxis.Axis rotationAxis;
		/// <summary>
		/// Rebuilt on every call so that only the chosen axis carries the angle.
		/// </summary>
		Vector3 rotationAxisDirection;
		public float wheelRadius = 1f;
		public List<Transform> wheels = new List<Transform>();
		//按旋转角度偏移旋转所有转轮
		public void ApplyRotationOffset(float rotationOffset)
		{
			//初始化轴向
			rotationAxisDirection = Vector3.zero;
			//设置当前向量的轴向的偏移值
			VectorAxis.SetValue(ref rotationAxisDirection, rotationAxis, rotationOffset);
			//应用到所有的转轮对象上
			for (var i = 0; i < wheels.Count; i++)
			{
				// The rotation is about the world axis, so a wheel's own orientation does not
				// change the axis used.
				wheels[i].Rotate(rotationAxisDirection, Space.World);
			}

		}
		//按位置偏移计算旋转角度并旋转转轮
		public void ApplyLineOffset(float lineOffset)
		{
			//根据圆形半径和旋转的角度计算L弧形所需要要旋转的角度值
			//当前偏移长度除以一周的距离=一圈 * 360  为需要旋转的角度值
			ApplyRotationOffset(lineOffset / (2 * Mathf.PI * wheelRadius) * 360);
		}
	}
	//向前移动的速度
	public float forwardMoveSpeed;

	public List<Wheel> wheels = new List<Wheel>();
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		for (var i = 0; i < wheels.Count; i++)
		{
			// The distance covered this frame; for example, a speed of 2 with a deltaTime of 0.02
			// gives 0.04.
			wheels[i].ApplyLineOffset(forwardMoveSpeed * Time.deltaTime);
		}
	}
}
