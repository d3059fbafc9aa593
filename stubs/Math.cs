// A plain stand-in for the Unity engine, not the engine: its math types, with real math.
using System;

namespace UnityEngine {
  public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);

    /// <summary>
    /// Any index other than 0 or 1 gives z here, where Unity's indexer throws for an index outside
    /// 0 to 2.
    /// </summary>
    internal float this[int index] => index == 0 ? this.x : index == 1 ? this.y : this.z;

    public float magnitude => MathF.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z);

    internal Vector3 normalized => this.magnitude > 1e-5f ? this * (1 / this.magnitude) : Vector3.zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;

    internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

    public override string ToString() => $"({this.x:F1}, {this.y:F1}, {this.z:F1})";
  }

  public struct Quaternion {
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w) {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    /// <summary>
    /// Degrees about z, then x, then y.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => Quaternion.about(0, 1, 0, y) * Quaternion.about(1, 0, 0, x) * Quaternion.about(0, 0, 1, z);

    static Quaternion about(float x, float y, float z, float degrees) {
      var half = degrees * Mathf.Deg2Rad / 2;
      var sin = MathF.Sin(half);
      return new Quaternion(x * sin, y * sin, z * sin, MathF.Cos(half));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
      a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion rotation, Vector3 point) {
      var axis = new Vector3(rotation.x, rotation.y, rotation.z);
      var twice = Vector3.Cross(axis, point) * 2;
      return point + twice * rotation.w + Vector3.Cross(axis, twice);
    }
  }

  public struct Color {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a = 1) {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static Color red => new Color(1, 0, 0);
    public static Color green => new Color(0, 1, 0);
    public static Color white => new Color(1, 1, 1);

    public static Color Lerp(Color a, Color b, float t) {
      t = Mathf.Clamp(t, 0, 1);
      return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
  }

  public static class Mathf {
    public const float Deg2Rad = MathF.PI / 180;
    public const float Rad2Deg = 180 / MathF.PI;

    public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
    public static float Max(float a, float b) => Math.Max(a, b);
    public static float Abs(float f) => Math.Abs(f);

    /// <summary>
    /// Goes from 0 up to length and back down as t grows.
    /// </summary>
    public static float PingPong(float t, float length) {
      // C# % keeps the sign of t, so negative t differs from Unity, which wraps t with Repeat
      // first: for t = -1 and length 2, rest is -1 and this returns -1, where Unity returns 1.
      var rest = t % (2 * length);
      return length - Math.Abs(rest - length);
    }
  }

  public static class Random {
    static readonly System.Random random = new System.Random();

    public static float value => (float)Random.random.NextDouble();

    /// <summary>
    /// max is left out.
    /// </summary>
    public static int Range(int min, int max) => min < max ? Random.random.Next(min, max) : min;

    /// <summary>
    /// NextDouble stays below 1, so max itself never comes back, while Unity's float Range can
    /// return max.
    /// </summary>
    public static float Range(float min, float max) => min + (max - min) * Random.value;

    public static Vector3 insideUnitSphere {
      get {
        Vector3 point;
        do {
          point = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        } while (point.magnitude > 1);
        return point;
      }
    }
  }
}
