// Stand-in for Unity's player loop: Unity itself can't run here. Step runs one frame, Clear empties the scene.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

		/// <summary>
		/// One frame of deltaTime seconds: Awake for the behaviours added since the last frame, in the order added,
		/// Start for those not started, Update for all, the Invokes that are due, then the coroutines whose WWW is done.
		/// </summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.deltaTime = deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			while (toAwake.Count > 0)
			{
				MonoBehaviour behaviour = toAwake[0];
				toAwake.RemoveAt(0);
				if (!behaviour)
					continue;
				behaviours.Add(behaviour);
				behaviour.Call("Awake");
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour && !behaviour.started)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
				if (behaviour)
					behaviour.Call("Update");
			foreach (var invoke in invokes.ToArray())
			{
				if (invoke.time > Time.timeSinceLevelLoad)
					continue;
				invokes.Remove(invoke);
				if (invoke.owner)
					invoke.owner.Call(invoke.method);
			}
			foreach (var coroutine in coroutines.ToArray())
			{
				if (coroutine.routine.Current is WWW www && !www.isDone && coroutine.owner)
					continue;
				if (!coroutine.owner || !coroutine.routine.MoveNext())
					coroutines.Remove(coroutine);
			}
			behaviours.RemoveAll(behaviour => !behaviour);
		}

		/// <summary>Destroys every object, with its pending Awakes, Invokes and coroutines, and restarts the level's time.</summary>
		public static void Clear()
		{
			foreach (GameObject o in objects.ToArray())
				Object.Destroy(o);
			toAwake.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			Time.timeSinceLevelLoad = 0f;
		}
	}
}
