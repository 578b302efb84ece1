// Stand-in for the Unity engine: Vector3, Mathf and Random.
using System;

namespace UnityEngine {
public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3(0f, 0f, 0f);
	public static Vector3 one => new Vector3(1f, 1f, 1f);
}

public static class Mathf {
	public static float Abs(float f) => Math.Abs(f);
	public static int FloorToInt(float f) => (int)Math.Floor(f);
	public static float Clamp(float f, float min, float max) => Math.Clamp(f, min, max);
	public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
}

public static class Random {
	static readonly System.Random r = new System.Random();
	public static int Range(int min, int max) => max <= min ? min : r.Next(min, max);
}
}
