// Stand-in for the Unity engine's value types and math helpers that the game's scripts use.
// Written from its callers; not Unity's code.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2( float x, float y ) { this.x = x; this.y = y; }
		public static Vector2 right { get { return new Vector2( 1, 0 ); } }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 left { get { return new Vector3( -1, 0, 0 ); } }
		public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }

		public static Vector3 LerpUnclamped( Vector3 a, Vector3 b, float t ) { return a + ( b - a ) * t; }

		public override string ToString() { return string.Format( "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z ); }
	}

	/// <summary>
	/// Unity's Quaternion has an approximate == operator. This stub has none, so comparisons use
	/// the default field-by-field Equals.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		/// <summary>
		/// Rotation by Euler angles in degrees, applied z, then x, then y.
		/// </summary>
		public static Quaternion Euler( Vector3 euler )
		{
			double r = Math.PI / 360;
			double cx = Math.Cos( euler.x * r ), sx = Math.Sin( euler.x * r );
			double cy = Math.Cos( euler.y * r ), sy = Math.Sin( euler.y * r );
			double cz = Math.Cos( euler.z * r ), sz = Math.Sin( euler.z * r );
			return new Quaternion( (float)( sx * cy * cz + cx * sy * sz ), (float)( cx * sy * cz - sx * cy * sz ),
				(float)( cx * cy * sz - sx * sy * cz ), (float)( cx * cy * cz + sx * sy * sz ) );
		}

		public static Quaternion LerpUnclamped( Quaternion a, Quaternion b, float t )
		{
			Quaternion q = new Quaternion( a.x + ( b.x - a.x ) * t, a.y + ( b.y - a.y ) * t, a.z + ( b.z - a.z ) * t, a.w + ( b.w - a.w ) * t );
			float length = (float)Math.Sqrt( q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w );
			return new Quaternion( q.x / length, q.y / length, q.z / length, q.w / length );
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color( float r, float g, float b, float a = 1 ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color( 1, 1, 1 ); } }
		public static Color yellow { get { return new Color( 1, 0.92f, 0.016f ); } }
	}

	public struct Color32
	{
		public byte r, g, b, a;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		/// <summary>
		/// Unity's Bounds also keeps a center and stores extents, deriving size from them. This
		/// stub keeps only size and halves it for extents.
		/// </summary>
		public Vector3 size;
		public Vector3 extents { get { return size * 0.5f; } }
	}

	public static class Mathf
	{
		public static int Max( int a, int b ) { return Math.Max( a, b ); }
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		/// <summary>
		/// A whole number from min up to, not including, max.
		/// </summary>
		public static int Range( int min, int max ) { return random.Next( min, max ); }
	}
}
