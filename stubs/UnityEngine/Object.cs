// Stand-in for Unity's scene objects (Object, GameObject, Component, Transform, MonoBehaviour): Unity itself
// can't run here. Only the members that the game's scripts call; Scene steps the frames.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		/// <summary>False once destroyed, as in Unity.</summary>
		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static void Destroy(Object o)
		{
			o.destroyed = true;
			if (o is GameObject gameObject)
			{
				Scene.objects.Remove(gameObject);
				foreach (Component component in gameObject.components)
					component.destroyed = true;
			}
			else if (o is Component component)
			{
				component.gameObject.components.Remove(component);
			}
		}

		/// <summary>There is one scene and no scene load: nothing to keep.</summary>
		public static void DontDestroyOnLoad(Object o)
		{
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject()
		{
			transform = AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		/// <summary>Adds the component; a MonoBehaviour is awoken at the next frame, as when a scene loads.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
				Scene.toAwake.Add(behaviour);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
				if (component is T found)
					return found;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return Scene.objects.Find(o => o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Runs the routine to its first yield; Scene resumes it after each frame's Update.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Scene.coroutines.Add((this, routine));
		}

		/// <summary>Calls the named method, protected ones too, once time seconds have passed.</summary>
		public void Invoke(string methodName, float time)
		{
			Scene.invokes.Add((this, methodName, Time.timeSinceLevelLoad + time));
		}

		internal void Call(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
