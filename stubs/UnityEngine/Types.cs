// Stand-in for Unity's value types, camera, renderers, time, screen and platform: Unity itself can't run here.
// Only the members that the game's scripts call. There is no renderer: sprites and textures are blank.
using System;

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
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>An int from min to max, max excluded.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
	}

	public static class Application
	{
		/// <summary>The game's Android build; a test may set IPhonePlayer.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;

		/// <summary>No browser here: prints the address.</summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
	}

	public class Camera : Component
	{
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float orthographicSize = 5f;

		/// <summary>The camera of the object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject o = GameObject.FindWithTag("MainCamera");
				return o == null ? null : o.GetComponent<Camera>();
			}
		}
	}

	public class Sprite : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer
	{
	}
}
