// Stand-in for the Unity engine: the value types, enums and maths that the scripts use.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		/// <summary>
		/// A writable static field here, unlike Unity, where Vector2.zero is a read-only property.
		/// </summary>
		public static Vector2 zero = new Vector2(0, 0);
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public override string ToString() => $"({x:F1}, {y:F1})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
		public bool Contains(Vector2 p) => p.x >= x && p.x <= x + width && p.y >= y && p.y <= y + height;
		public override string ToString() => $"({x}, {y}, {width}, {height})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color white = new Color(1, 1, 1, 1);
		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public enum KeyCode { None, Escape }
	public enum ScaleMode { StretchToFill }

	public static class Mathf
	{
		public const float Deg2Rad = (float)System.Math.PI / 180;
		public static float Sin(float f) => (float)System.Math.Sin(f);
		public static float Cos(float f) => (float)System.Math.Cos(f);
		/// <summary>
		/// Math.Clamp throws when min is above max, unlike Unity's Mathf.Clamp, which just returns
		/// a bound.
		/// </summary>
		public static float Clamp(float f, float min, float max) => System.Math.Clamp(f, min, max);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int seed
		{
			set { random = new System.Random(value); }
		}
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
