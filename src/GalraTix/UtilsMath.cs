/*
 * Clamping and angle helpers. AngleDir reports which side of fwd the target lies on relative to
 * up, using the sign of the cross product dotted with up. AngleDiff turns Unity's unsigned angle
 * into a signed one with that sign.
 */
using UnityEngine;

namespace GalraTix
{
	public class UtilsMath
	{
		public static float ClampValue(float val, float min, float max)
		{
			if (val < min)
			{
				return min;
			}
			else if (val > max)
			{
				return max;
			}
			return val;
		}

		public static float AngleDir(Vector2 fwd, Vector2 targetDir)
		{
			// The 2D vectors are placed in the XY plane with Vector3.forward as up. For example,
			// fwd (1,0) and target (0,1) give +1, so counterclockwise targets are positive.
			Vector3 dir3D = new Vector3(fwd.x, fwd.y, 0.0f); 
			Vector3 targetDir3D = new Vector3(targetDir.x, targetDir.y, 0.0f); 
			Vector3 up = Vector3.forward;
			return AngleDir(dir3D, targetDir3D, up);
		}

		public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) 
		{
			Vector3 perp = Vector3.Cross(fwd, targetDir);

			float dir = Vector3.Dot(perp, up);

			if (dir >= 0.0f) 
			{
				return 1.0f;
			} 
			else if (dir < 0.0f) 
			{
				return -1.0f;
			} 
			else 
			{
				return 0.0f;
			}
		}

		public static float AngleDiff(Vector3 fwd, Vector3 targetDir, Vector3 upDir) 
		{
			float angle = Vector3.Angle(fwd, targetDir);
			return angle * AngleDir(fwd, targetDir, upDir);
		}

		public static float AngleDiff(Vector2 fwd, Vector2 targetDir)
		{
			float angle = Vector2.Angle(fwd, targetDir);
			return angle * AngleDir(fwd, targetDir);
		}

		/// <summary>
		/// Wraps by a single turn only: 270 becomes -90, while 600 becomes 240.
		/// </summary>
		public static float NormalizeAngle(float angle)
		{
			if (angle > 180.0f)
			{
				angle = angle - 360.0f;
			}
			else if (angle < -180.0f)
			{
				angle = angle + 360.0f;
			}
			return angle;
		}

		public static float SmallestDiffBetweenAngles(float from, float to)
		{
			// For example, from 10 to 350 gives 340, which wraps to -20.
			float diff = to - from;

			if (diff > 180.0f)
				diff = diff - 360.0f;
			else if (diff < -180.0f)
				diff = diff + 360.0f;

			return diff;
		}
	}
}
