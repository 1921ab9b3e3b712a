// A plain stand-in for the Unity engine: vectors, rotations and numbers.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	// Keeps the Euler angles it was made from.
	public struct Quaternion
	{
		/// <summary>
		/// Kept as given, unlike Unity, whose eulerAngles are recomputed from the rotation into the
		/// range 0 to 360.
		/// </summary>
		public Vector3 eulerAngles;

		public static Quaternion Euler(Vector3 euler)
		{
			return new Quaternion { eulerAngles = euler };
		}
	}

	public static class Mathf
	{
		public static float Floor(float f) => (float)System.Math.Floor (f);
	}

	public static class Random
	{
		private static System.Random random = new System.Random ();

		public static float Range(float min, float max) => min + (float)random.NextDouble () * (max - min);
	}
}
