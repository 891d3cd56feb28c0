// Stand-in for Unity's math types: vectors, quaternions, colours, rects, Mathf and Random.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's vector, quaternion, colour, rect, ray and matrix structs and the Mathf and
	/// Random helpers with plain float arithmetic. Rotations are built from angle-axis quaternions
	/// in Unity's z-x-y Euler order. They are read back by rotating the forward and up vectors.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public override string ToString()
		{
			return string.Format("({0:F1}, {1:F1})", x, y);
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

		public Vector3(float x, float y) : this(x, y, 0f)
		{
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return (a - b).sqrMagnitude < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Vector3 v && x == v.x && y == v.y && z == v.z;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString()
		{
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		// Unity's order: z, then x, then y, in degrees.
		public static Quaternion Euler(Vector3 euler)
		{
			return AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, Vector3.right) * AngleAxis(euler.z, Vector3.forward);
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return Euler(new Vector3(x, y, z));
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float half = angle * Mathf.Deg2Rad * 0.5f;
			Vector3 n = axis.normalized * (float)Math.Sin(half);
			return new Quaternion(n.x, n.y, n.z, (float)Math.Cos(half));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			forward = forward.normalized;
			float yaw = (float)Math.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
			float pitch = -(float)Math.Asin(Mathf.Clamp(forward.y, -1f, 1f)) * Mathf.Rad2Deg;
			return Euler(pitch, yaw, 0f);
		}

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward;
				Vector3 u = this * Vector3.up;
				float pitch = -(float)Math.Asin(Mathf.Clamp(f.y, -1f, 1f)) * Mathf.Rad2Deg;
				float yaw = (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg;
				Vector3 upNoRoll = Euler(pitch, yaw, 0f) * Vector3.up;
				Vector3 rightNoRoll = Euler(pitch, yaw, 0f) * Vector3.right;
				float roll = (float)Math.Atan2(-Vector3.Dot(u, rightNoRoll), Vector3.Dot(u, upNoRoll)) * Mathf.Rad2Deg;
				return new Vector3(Wrap(pitch), Wrap(yaw), Wrap(roll));
			}
		}

		static float Wrap(float angle)
		{
			angle %= 360f;
			return angle < 0f ? angle + 360f : angle;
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

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color green { get { return new Color(0f, 1f, 0f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct Matrix4x4
	{
		/// <summary>
		/// Only the four diagonal entries exist here, which is enough for Scale. Unity's Matrix4x4
		/// has all sixteen entries and the full set of matrix operations.
		/// </summary>
		public float m00, m11, m22, m33;

		public static Matrix4x4 Scale(Vector3 v)
		{
			return new Matrix4x4 { m00 = v.x, m11 = v.y, m22 = v.z, m33 = 1f };
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static int Clamp(int value, int min, int max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float InverseLerp(float a, float b, float value)
		{
			return a != b ? Clamp01((value - a) / (b - a)) : 0f;
		}

		public static float Repeat(float t, float length)
		{
			return t - Floor(t / length) * length;
		}

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Abs(t - length);
		}

		public static bool Approximately(float a, float b)
		{
			return Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), 1.1754944E-38f * 8f);
		}
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run draws the same sequence until InitState is called. Unity
		/// seeds its generator from an arbitrary value at startup instead.
		/// </summary>
		static System.Random s_Random = new System.Random(0);

		public static void InitState(int seed)
		{
			s_Random = new System.Random(seed);
		}

		public static float value
		{
			get { return (float)s_Random.NextDouble(); }
		}

		// The int form never returns max; the float form may.
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_Random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
