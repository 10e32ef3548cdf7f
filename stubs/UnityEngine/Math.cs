// Stand-in for the Unity engine's math types: Vector2, Vector3, Quaternion, Rect, Bounds, Mathf and
// Random, with the members the game's scripts call. Euler angles follow Unity's order (z, then x, then y).
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 up => new Vector2(0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

		/// <summary>
		/// The unsigned angle between the two, 0 to 180 degrees.
		/// </summary>
		public static float Angle(Vector2 from, Vector2 to) {
			double d = Math.Sqrt((double)(from.x * from.x + from.y * from.y) * (to.x * to.x + to.y * to.y));
			if (d < 1e-15) return 0;
			return (float)(Math.Acos(Math.Clamp((from.x * to.x + from.y * to.y) / d, -1, 1)) * 180 / Math.PI);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion Euler(float x, float y, float z) {
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}

		static Quaternion Axis(float ax, float ay, float az, float degrees) {
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		/// <summary>
		/// Angles in degrees, each from 0 to 360.
		/// </summary>
		public Vector3 eulerAngles {
			get {
				double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				double ex = Math.Atan2(2 * (w * x - y * z), Math.Sqrt(m10 * m10 + m11 * m11));
				double ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				double ez = Math.Atan2(m10, m11);
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians) {
			double d = radians * 180 / Math.PI % 360;
			float f = (float)(d < 0 ? d + 360 : d + 0.0);
			return f >= 360 ? 0 : f;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			// v + 2w(q × v) + 2q × (q × v)
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + q.y * tz - q.z * ty,
				v.y + q.w * ty + q.z * tx - q.x * tz,
				v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin => x;
		public float yMin => y;
		public float xMax => x + width;
		public float yMax => y + height;

		public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
	}

	public struct Bounds {
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
	}

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);

		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

		/// <summary>
		/// Lerp along the shorter way round the circle.
		/// </summary>
		public static float LerpAngle(float a, float b, float t) {
			float delta = ((b - a) % 360 + 360) % 360;
			if (delta > 180) delta -= 360;
			return a + delta * Math.Clamp(t, 0, 1);
		}

		public static bool Approximately(float a, float b) {
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
		}

		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// From min up to but not including max.
		/// </summary>
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
