// Stand-in for the engine's player loop and services, not the engine: frames, messages, coroutines,
// invokes, animations, triggers, destroys, level loads, time, touches, rays and saved values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	// The example's screen.
	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// The host sets the touches before each frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
	}

	public static class Physics
	{
		// The nearest enabled collider of an active object that the ray meets within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			foreach (var c in Engine.Colliders())
			{
				float near = 0, far = distance;
				for (int i = 0; i < 3; i++)
				{
					float t1 = (c.min[i] - ray.origin[i]) / ray.direction[i], t2 = (c.max[i] - ray.origin[i]) / ray.direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
				{
					hitInfo.collider = c;
					distance = near;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static void SetInt(string key, int value) => ints[key] = value;
		public static int GetInt(string key, int defaultValue) => ints.GetValueOrDefault(key, defaultValue);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Application
	{
		// The host's builders of each level, by name.
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static string pending;

		// The level replaces the scene at the end of the frame.
		public static void LoadLevel(string name)
		{
			if (!levels.ContainsKey(name))
				throw new ArgumentException("no level " + name);
			pending = name;
		}
	}

	public static class Engine
	{
		internal class Invoke
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double due;
			public int frame;
		}

		// The scene: every object in it, children too.
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroys = new List<GameObject>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static double clock;
		static int frame;
		const float frameLength = 1 / 30f;

		public static void Frame()
		{
			foreach (var b in Behaviours())
				if (b.gameObject.active && started.Add(b))
				{
					Send(b, "Main");
					Send(b, "Start");
				}
			Broadcast("Update");
			foreach (var r in routines.ToArray())
				if (clock + 1e-4 >= r.due && frame >= r.frame && !Step(r))
					routines.Remove(r);
			foreach (var i in invokes.ToArray())
				if (clock + 1e-4 >= i.due)
				{
					i.due += i.rate;
					Send(i.owner, i.method);
				}
			foreach (var o in objects.ToArray())
				if (o.active)
					o.animation?.Advance();
			Broadcast("LateUpdate");
			Triggers();
			foreach (var o in destroys)
				Remove(o);
			destroys.Clear();
			routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
			invokes.RemoveAll(i => !objects.Contains(i.owner.gameObject));
			if (Application.pending != null)
				Load(Application.pending);
			Time.deltaTime = frameLength * Time.timeScale;
			clock += Time.deltaTime;
			Time.time = (float)clock;
			frame++;
		}

		// Takes an object and its children out of the scene, as a destroy does, or to keep a prefab.
		public static void Remove(GameObject o)
		{
			objects.Remove(o);
			foreach (var child in o.transform.children)
				Remove(child.gameObject);
		}

		// Replaces the scene with the level that the host builds under that name.
		public static void Load(string name)
		{
			Application.pending = null;
			objects.Clear();
			invokes.Clear();
			routines.Clear();
			started.Clear();
			touching.Clear();
			Application.levels[name]();
		}

		static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void Broadcast(string message)
		{
			foreach (var b in Behaviours())
				if (b.gameObject.active && started.Contains(b))
					Send(b, message);
		}

		internal static List<Collider> Colliders() =>
			objects.Where(o => o.active).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();

		// Calls a message by name, with the argument where the method takes one; one that returns
		// IEnumerator runs as a coroutine.
		static void Send(MonoBehaviour b, string message, object argument = null)
		{
			var method = b.GetType().GetMethod(message);
			if (method == null)
				return;
			var arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
			if (method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null) is IEnumerator steps)
				StartCoroutine(b, steps);
		}

		internal static void SendAll(GameObject o, string message, object argument)
		{
			foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
				Send(b, message, argument);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			var r = new Routine { owner = owner, steps = steps };
			if (Step(r))
				routines.Add(r);
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits on scaled time.
		static bool Step(Routine r)
		{
			if (!r.steps.MoveNext())
				return false;
			r.due = clock + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
			r.frame = frame + 1;
			return true;
		}

		static void Triggers()
		{
			var colliders = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && Enumerable.Range(0, 3).All(k => a.min[k] < b.max[k] && b.min[k] < a.max[k]))
					{
						now.Add((a, b));
						now.Add((b, a));
						if (!touching.Contains((a, b)))
							entered.Add((a, b));
					}
				}
			touching = now;
			foreach (var (a, b) in entered)
			{
				SendAll(a.gameObject, "OnTriggerEnter", b);
				SendAll(b.gameObject, "OnTriggerEnter", a);
			}
		}

		// Copies the hierarchy into the scene; fields that point into it point at the copies.
		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copies = new Dictionary<Object, Object>();
			var copy = Copy(original, null, copies);
			foreach (var c in copies.Values.OfType<Component>())
				for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.GetValue(c) is Object o && copies.TryGetValue(o, out var to))
							field.SetValue(c, to);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			var o = new GameObject(original.name) { tag = original.tag, active = original.active };
			var from = original.transform;
			var t = o.transform;
			t.parent = parent;
			t.localPosition = from.localPosition;
			t.localRotation = from.localRotation;
			t.localScale = from.localScale;
			copies[original] = o;
			copies[from] = t;
			foreach (var c in original.components.Skip(1))
				o.components.Add((Component)(copies[c] = c.Clone()));
			foreach (var child in from.children)
				Copy(child.gameObject, t, copies);
			return o;
		}
	}
}
