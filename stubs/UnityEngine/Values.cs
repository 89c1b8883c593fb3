// A plain stand-in for the Unity engine's value types, Mathf, KeyCode, Screen and Time: only what the game calls.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3( 0f, 0f, 0f );

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	// Nothing turns in the game, so a rotation holds nothing.
	public struct Quaternion
	{
	}

	// Buttons are told apart by their labels, so the place of a button is not kept.
	public struct Rect
	{
		public Rect( float x, float y, float width, float height )
		{
		}
	}

	public static class Mathf
	{
		public static float Abs( float f )
		{
			return System.Math.Abs( f );
		}
	}

	public enum KeyCode
	{
		Space, Escape, R, T, W, S, UpArrow, DownArrow
	}

	public static class Screen
	{
		public const int width = 800, height = 600;
	}

	public static class Time
	{
		// Goes up by Scene.step at the end of every frame.
		public static float time;
	}
}
