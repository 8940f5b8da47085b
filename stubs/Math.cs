// Stands in for the Unity engine's vector, rotation and random number types.
using System;
using System.Globalization;

namespace UnityEngine {
  public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y) : this(x, y, 0) {
    }

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }
  }

  public struct Quaternion {
    public Vector3 eulerAngles { get; private set; }

    public static Quaternion Euler(Vector3 euler) {
      return new Quaternion { eulerAngles = new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)) };
    }

    static float Wrap(float angle) {
      return (angle % 360 + 360) % 360;
    }
  }

  public static class Mathf {
    public static float Abs(float f) => Math.Abs(f);
  }

  public static class Random {
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
  }
}
