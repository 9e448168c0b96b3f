/*
 * Reads, sets or adds to one component of a Vector2 or Vector3 chosen by an Axis value, so callers
 * can store the axis as data. The Vector2 overloads accept only X and Y. Z or any other value logs
 * an error and leaves the vector unchanged, and GetValue returns 0 in that case.
 */
using UnityEngine;

/// <summary>
/// 使用向量的操作方法
/// 我在进行一个向量的移动，旋转，缩放方法的枚举时，最开始使用的是字符串方法，但是因为要对向量中的各个方向进行查找，设置，修改的操作很冗余，所以直接通过一个枚举再加上Get，Set函数，处理向量中不同轴向上的逻辑
/// </summary>
public class VectorAxis
{
	public enum Axis
	{
		X,
		Y,
		Z,
	}
	public static float GetValue(Vector2 vector, Axis axis)
	{
		if (axis == Axis.X)
		{
			return vector.x;
		}
		else if (axis == Axis.Y)
		{
			return vector.y;
		}
		else
		{
			Debug.LogError("Error Axis :" + axis);
			return 0;
		}
	}

	/// <summary>
	/// The vector is passed by ref because Vector2 is a struct; without ref the change would be
	/// lost.
	/// </summary>
	public static void SetValue(ref Vector2 vector, Axis axis, float value)
	{
		if (axis == Axis.X)
		{
			vector.x = value;
		}
		else if (axis == Axis.Y)
		{
			vector.y = value;
		}
		else
		{
			Debug.LogError("Error Axis :" + axis);
		}
	}
	public static void AdjustValue(ref Vector2 vector, Axis axis, float value)
	{
		if (axis == Axis.X)
		{
			vector.x += value;
		}
		else if (axis == Axis.Y)
		{
			vector.y += value;
		}
		else
		{
			Debug.LogError("Error Axis :" + axis);
		}
	}

	public static float GetValue(Vector3 vector, Axis axis)
	{
		if (axis == Axis.X)
		{
			return vector.x;
		}
		else if (axis == Axis.Y)
		{
			return vector.y;
		}
		else if (axis == Axis.Z)
		{
			return vector.z;
		}
		else
		{
			Debug.LogError("Error Axis :" + axis);
			return 0;
		}
	}
	public static void SetValue(ref Vector3 vector, Axis axis, float value)
	{
		if (axis == Axis.X)
		{
			vector.x = value;
		}
		else if (axis == Axis.Y)
		{
			vector.y = value;
		}
		else if (axis == Axis.Z)
		{
			vector.z = value;
		}
		else
		{
			Debug.LogError("Error Axis :" + axis);
		}
	}
	/// <summary>
	/// Adds to the chosen component; for example, (1,2,3) with Y and 0.5 gives (1,2.5,3).
	/// </summary>
	public static void AdjustValue(ref Vector3 vector, Axis axis, float value)
	{
		if (axis == Axis.X)
		{
			vector.x += value;
		}
		else if (axis == Axis.Y)
		{
			vector.y += value;
		}
		else if (axis == Axis.Z)
		{
			vector.z += value;
		}
		else
		{
			Debug.LogError("Error Axis :" + axis);
		}
	}
}
