/*
 * Static helpers for segment and corner geometry. The public static fields hold the intermediate
 * values of the last GetNearstPointInSegment call, so each call overwrites them.
 */
using UnityEngine;
public class LineMathf : MonoBehaviour {
	public static float distance1=0;
	public static float distance2;
	public static bool closeFirstPoint;
	public static Vector3 closePoint1;
	public static Vector3 closePoint2;
	static float angle;
	public static float nearstForwardDistance;
	public static Vector3 GetNearstPointInSegment(Vector3 targetPosition, Vector3 segmentPoint1, Vector3 segmentPoint2)
	{
		distance1=Vector3.Distance (targetPosition, segmentPoint1);
		distance2=Vector3.Distance (targetPosition, segmentPoint2);
		closeFirstPoint = distance1 <= distance2; 
		closePoint1 =closeFirstPoint ? segmentPoint1 : segmentPoint2;
		closePoint2 =closeFirstPoint ?  segmentPoint2 : segmentPoint1;
		Vector3 helpDirection = closePoint2 - closePoint1;
		// At 90 degrees or more the target lies beyond the closer endpoint, which is then the
		// nearest point.
		angle = Vector3.Angle (targetPosition - closePoint1, helpDirection);
		if (angle >= 90) {
			return closePoint1;
		}
		// The swap makes distance1 the distance to the closer endpoint, so the projection never
		// passes the segment's midpoint. For target (1,1,0) on the segment (0,0,0)-(4,0,0): the
		// angle is 45, cos 45 * 1.414 = 1, and the result is (1,0,0).
		if (!closeFirstPoint) {
			float tempValue = distance2;
			distance2 = distance1;
			distance1 = tempValue;
		}
		nearstForwardDistance = Mathf.Cos (Mathf.Deg2Rad * angle) * distance1;
		return closePoint1 + helpDirection.normalized * nearstForwardDistance; 
	}
	//计算当前转角下 The right direction for corner vector against world up ,return corner angle 
	public static float GetVectorRightCenterVector (Vector3 worldUp, Vector3 prePosition, Vector3 currentPosition, Vector3 nextPosition, ref Vector3 rightCornerDirection) 
	{		
		Vector3 preDirection = prePosition - currentPosition;
		Vector3 nextDirection = nextPosition - currentPosition;
		return GetVectorRightCenterVector (worldUp, preDirection, nextDirection, ref rightCornerDirection);
	}
	public static float GetVectorRightCenterVector (Vector3 worldUp, Vector3 preDirection, Vector3 nextDirection, ref Vector3 rightCornerDirection)
	{		
		preDirection.Normalize();
		nextDirection.Normalize();
		float angle = GetAngle (worldUp, preDirection, nextDirection);
		if (angle != 0 && angle != 180) {
			// Scaling the bisector by 1/sin(half angle) gives a miter vector. At 90 degrees its
			// length is about 1.414, and the sign follows the turn direction.
			float margin = System.Math.Sign (angle) / Mathf.Sin (Mathf.Abs ((angle) / 2) * Mathf.Deg2Rad);
			rightCornerDirection = ((preDirection + nextDirection) / 2).normalized;
			rightCornerDirection = rightCornerDirection * margin;

		} else {
			// Straight or folded-back corners have no bisector, so the perpendicular to worldUp
			// and the next direction is used, flipped at 180 degrees.
			rightCornerDirection = Vector3.Cross (worldUp, nextDirection);
			if (angle > 90) {
				rightCornerDirection = rightCornerDirection * -1f;
			}
		}	
		return angle;
	}
	public static float GetAngle(Vector3 worldUp,Vector3 preDirection,Vector3 nextDirection)
	{
		float angle = Vector3.Angle (preDirection, nextDirection);
		// The angle is made negative when the cross product points more than 90 degrees away from
		// worldUp; 0 and 180 stay unsigned.
		if (angle > float.Epsilon && angle < 180) {

			Vector3 cross = Vector3.Cross (preDirection, nextDirection);
			float angleToWorldUp = Vector3.Angle (cross, worldUp);
			if (angleToWorldUp > 90) {
				angle *= -1f;
			}
		}
		return angle;
	}
}
