// Stand-in for the engine's math types, not the engine: only what the game's scripts and the host call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
		public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public override bool Equals(object o) => o is Vector2 v && v == this;
		public override int GetHashCode() => HashCode.Combine(x, y);
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		/// <summary>
		/// Compares exactly, unlike Unity, where == counts vectors within about 1e-5 of each other
		/// as equal. Vector2's == here is exact too.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && v == this;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude == 0 ? zero : this * (1 / magnitude);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	}

	// A rotation, held as the directions that the right, up and forward axes turn to.
	public struct Quaternion
	{
		Vector3 right, up, forward;
		Quaternion(Vector3 right, Vector3 up, Vector3 forward) { this.right = right; this.up = up; this.forward = forward; }
		public static Quaternion identity => new Quaternion(new Vector3(1, 0, 0), Vector3.up, Vector3.forward);
		public static Vector3 operator *(Quaternion q, Vector3 v) => q.right * v.x + q.up * v.y + q.forward * v.z;
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a * b.right, a * b.up, a * b.forward);
		public static Quaternion Inverse(Quaternion q) => new Quaternion(new Vector3(q.right.x, q.up.x, q.forward.x),
			new Vector3(q.right.y, q.up.y, q.forward.y), new Vector3(q.right.z, q.up.z, q.forward.z));
		public static Quaternion LookRotation(Vector3 forward)
		{
			var f = forward.normalized;
			var r = Vector3.Cross(Vector3.up, f).normalized;
			return new Quaternion(r, Vector3.Cross(f, r), f);
		}
		// Positive angles turn clockwise seen from the axis' tip, as the engine's left-handed space does.
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			var k = axis.normalized;
			float a = angle * MathF.PI / 180, c = MathF.Cos(a), s = MathF.Sin(a);
			Vector3 Turn(Vector3 v) => v * c + Vector3.Cross(k, v) * s + k * (Vector3.Dot(k, v) * (1 - c));
			return new Quaternion(Turn(new Vector3(1, 0, 0)), Turn(Vector3.up), Turn(Vector3.forward));
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp01(float t) => Math.Clamp(t, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		/// <summary>
		/// Seeding starts System.Random's sequence, so a seed draws other numbers than it would in
		/// Unity. This stub also has no getter, unlike Unity's seed.
		/// </summary>
		public static int seed { set => random = new System.Random(value); }
		public static float value => (float)random.NextDouble();
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
