// Stand-in for the Unity engine's value types and static helpers, with only the members that this
// project calls.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static float Angle(Vector2 from, Vector2 to)
		{
			return Vector3.Angle(new Vector3(from.x, from.y, 0.0f), new Vector3(to.x, to.y, 0.0f));
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward
		{
			get { return new Vector3(0.0f, 0.0f, 1.0f); }
		}

		public float sqrMagnitude
		{
			get { return Dot(this, this); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(sqrMagnitude); }
		}

		public Vector3 normalized
		{
			get { return (magnitude > 1e-5f) ? this / magnitude : new Vector3(); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		/// <summary>
		/// The unsigned angle in degrees; 0 where either vector is zero.
		/// </summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			float lengths = from.magnitude * to.magnitude;
			if (lengths < 1e-15f)
			{
				return 0.0f;
			}
			return (float)(Math.Acos(Math.Clamp(Dot(from, to) / lengths, -1.0f, 1.0f)) * 180.0 / Math.PI);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public static Quaternion identity
		{
			get { return new Quaternion { w = 1.0f }; }
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static float Abs(float value)
		{
			return Math.Abs(value);
		}
	}

	public static class Random
	{
		private static System.Random s_random = new System.Random();

		/// <summary>
		/// The maximum is exclusive; an empty range gives min.
		/// </summary>
		public static int Range(int min, int max)
		{
			return (max <= min) ? min : s_random.Next(min, max);
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute(string menuName)
		{
		}
	}
}
