// The stand-in for the Unity engine: vectors, rotations, colours and numbers.
using System;
using System.Globalization;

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

		public float sqrMagnitude => x * x + y * y;

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public override string ToString() => $"({F(x)}, {F(y)})";

		internal static string F(float f) => f.ToString("F2", CultureInfo.InvariantCulture);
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

		public override string ToString() => $"({Vector2.F(x)}, {Vector2.F(y)}, {Vector2.F(z)})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity => new Quaternion { w = 1 };

		public override string ToString() => $"({Vector2.F(x)}, {Vector2.F(y)}, {Vector2.F(z)}, {Vector2.F(w)})";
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

		public override string ToString() => $"RGBA({Vector2.F(r)}, {Vector2.F(g)}, {Vector2.F(b)}, {Vector2.F(a)})";
	}

	public static class Mathf
	{
		public static float Floor(float f) => (float)Math.Floor(f);

		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// max is excluded.
		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

		/// <summary>
		/// NextDouble stays below 1, so this never returns max itself, while Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) =>
			minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}
}
