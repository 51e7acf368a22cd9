// Stand-in for the Unity engine: its plain value types, sound, maths, screen and editor attributes; not Unity's code.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator *(Vector3 v, float f)
		{
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float width;
		public float height;
	}

	// a blank placeholder picture, known by its name
	public class Sprite : Object
	{
		public Rect rect;

		public Sprite(string name)
		{
			this.name = name;
		}
	}

	// plays no sound: it only keeps whether it plays
	public class AudioSource : Component
	{
		public float time;
		public float volume = 1f;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		/// <summary>
		/// Ignores the delay and plays at once, unlike Unity, which starts the sound after that
		/// many seconds.
		/// </summary>
		public void PlayDelayed(float delay)
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class Mathf
	{
		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes, where Unity reports the real window's pixels.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class SpaceAttribute : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}
}
