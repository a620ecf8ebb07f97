// A stand-in for the Unity engine: the vector, color and random types that src/ calls.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0f, 0f);
		public static Vector2 up => new Vector2(0f, 1f);
		public static Vector2 down => new Vector2(0f, -1f);
		public static Vector2 left => new Vector2(-1f, 0f);

		public float sqrMagnitude => x * x + y * y;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		/// <summary>
		/// A zero vector gives NaN components here, where Unity's normalized returns the zero
		/// vector when the magnitude is too small.
		/// </summary>
		public Vector2 normalized => this * (1f / magnitude);

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => a * d;

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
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

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public void Normalize()
		{
			// Likewise turns a zero vector into NaN, where Unity's Normalize sets it to zero.
			this = this * (1f / magnitude);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Vector4 operator *(Vector4 a, float d) => new Vector4(a.x * d, a.y * d, a.z * d, a.w * d);

		// Direct conversions, since C# chains no two user conversions (Vector2 to Vector3 to Vector4).
		public static implicit operator Vector4(Vector2 v) => new Vector4(v.x, v.y, 0f, 0f);
		public static implicit operator Vector4(Vector3 v) => new Vector4(v.x, v.y, v.z, 0f);
		public static implicit operator Vector3(Vector4 v) => new Vector3(v.x, v.y, v.z);
	}

	/// <summary>
	/// Only rotation about z, the one axis the scripts turn.
	/// </summary>
	public struct Quaternion
	{
		private float angle;

		public static Quaternion Euler(Vector3 euler) => new Quaternion { angle = euler.z };

		public Vector3 eulerAngles => new Vector3(0f, 0f, (angle % 360f + 360f) % 360f);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		/// <summary>
		/// t is not clamped, so values outside 0 to 1 extrapolate; Unity's Color.Lerp clamps t to
		/// that range.
		/// </summary>
		public static Color Lerp(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

		public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Max(float a, float b) => MathF.Max(a, b);
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		/// <summary>
		/// NextDouble never yields 1, so value and the float Range never reach their top, while
		/// Unity's Random.value can return 1.
		/// </summary>
		public static float value => (float)random.NextDouble();

		public static float Range(float min, float max) => min + value * (max - min);

		// The int form excludes max.
		public static int Range(int min, int max) => random.Next(min, max);

		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
		{
			float h = Range(hueMin, hueMax) * 6f, s = Range(saturationMin, saturationMax), v = Range(valueMin, valueMax);
			// HSV to RGB: each channel n falls off from v by the hue's distance to its sector.
			float Channel(float n)
			{
				float k = (n + h) % 6f;
				return v - v * s * Math.Clamp(Math.Min(k, 4f - k), 0f, 1f);
			}
			return new Color(Channel(5f), Channel(3f), Channel(1f));
		}
	}
}
