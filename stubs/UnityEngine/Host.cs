// The stand-in engine's own entry point, which Unity does not have: the host (the example or a
// test) registers level builders, makes prefabs, holds keys, steps frames and reads the record
// of what the stand-ins printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<string> log = new List<string>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> handlers = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
			public int frame;
		}

		public static void AddLevel(string name, Action build) => levels[name] = build;

		// A prefab stays out of the scene: no messages, not found by the Find calls.
		public static GameObject MakePrefab(GameObject g)
		{
			g.isPrefab = true;
			return g;
		}

		public static void Hold(KeyCode key)
		{
			if (Input.held.Add(key))
				Input.down.Add(key);
		}

		public static void Release(KeyCode key) => Input.held.Remove(key);

		public static void Record(string line)
		{
			Console.WriteLine(line);
			log.Add(line);
		}

		// Forgets every object, level, key, saved preference and record, for a new start.
		public static void Reset()
		{
			foreach (var g in objects.ToArray())
				if (g.transform.parentTransform == null)
					Object.Destroy(g);
			routines.Clear();
			levels.Clear();
			log.Clear();
			Input.held.Clear();
			Input.down.Clear();
			PlayerPrefs.values.Clear();
			Time.timeScale = 1;
			Application.loadedLevelName = "";
		}

		// One frame is one fixed step of 0.02 s: Start, FixedUpdate, rigidbody motion, Update,
		// then coroutines.
		public static void Step(int frames = 1)
		{
			for (int f = 0; f < frames; f++)
			{
				frame++;
				foreach (var b in Behaviours())
					if (!b.started && Alive(b))
					{
						b.started = true;
						Send(b, "Start");
					}
				if (Time.timeScale > 0)
				{
					foreach (var b in Behaviours())
						if (b.started && Alive(b))
							Send(b, "FixedUpdate");
					foreach (var g in objects.Where(g => g.InScene && g.activeInHierarchy).ToList())
					{
						var body = g.rigidbody;
						if (body != null && !body.isKinematic)
						{
							g.transform.position += body.velocity * Time.deltaTime;
							body.velocity *= Math.Max(0, 1 - body.drag * Time.deltaTime);
						}
					}
				}
				foreach (var b in Behaviours())
					if (b.started && Alive(b))
						Send(b, "Update");
				foreach (var r in routines.ToArray())
				{
					if (!r.owner || !r.owner.gameObject.activeInHierarchy)
					{
						routines.Remove(r);
						continue;
					}
					if (r.frame == frame)
						continue;
					r.wait -= Time.deltaTime;
					if (r.wait > 0.0001f)
						continue;
					r.frame = frame;
					if (!Advance(r))
						routines.Remove(r);
				}
				Input.down.Clear();
			}
		}

		static List<MonoBehaviour> Behaviours() => objects.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static bool Alive(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

		internal static void Awake(MonoBehaviour b)
		{
			if (b.awoken)
				return;
			b.awoken = true;
			Send(b, "Awake");
		}

		// Finds the message by name, private ones too; a handler without parameters receives it
		// as well. A script that throws is logged and the frame goes on.
		internal static void Send(MonoBehaviour b, string message, object value = null)
		{
			var key = (b.GetType(), message);
			if (!handlers.TryGetValue(key, out var method))
			{
				for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
				handlers[key] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (Exception e)
			{
				Record("Exception in " + b.GetType().Name + "." + message + ": " + (e.InnerException ?? e));
			}
		}

		// A coroutine runs to its first yield at once; one that throws ends.
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body, frame = frame };
			if (Advance(r))
				routines.Add(r);
		}

		static bool Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
					return false;
				r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
				return true;
			}
			catch (Exception e)
			{
				Record("Exception in a coroutine of " + r.owner.GetType().Name + ": " + e);
				return false;
			}
		}
	}
}
