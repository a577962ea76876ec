// Stand-in for Unity 4's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Camera): the engine can't be had here. Only the members the game calls; shared/ENGINE.md
// says how it behaves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object equals null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aMissing = Missing(a), bMissing = Missing(b);
			return aMissing || bMissing ? aMissing && bMissing : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Missing(o);
		/// <summary>
		/// Unity's Equals compares as == does, so a destroyed object equals null there; here Equals
		/// is plain reference identity, so a destroyed object does not equal null.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		static bool Missing(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static void DontDestroyOnLoad(Object o) => Owner(o).Root.kept = true;

		/// <summary>
		/// Unity puts off destruction until after the current Update loop. This stub destroys at
		/// once: the object reads as null straight after the call, and a GameObject has already
		/// left the scene and its parent's children.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o)
				return;
			if (o is GameObject g)
			{
				foreach (var child in g.transform.children.ToArray())
					Destroy(child.gameObject);
				foreach (var c in g.components)
					c.destroyed = true;
				if (g.transform.parentTransform != null)
					g.transform.parentTransform.children.Remove(g.transform);
				g.destroyed = true;
				Host.objects.Remove(g);
			}
			else
			{
				o.destroyed = true;
				((Component)o).gameObject.components.Remove((Component)o);
			}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Host.objects.Where(g => g.InScene && g.activeInHierarchy)
				.SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(type.IsInstanceOfType).Cast<Object>()).ToList();
			var result = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result[i] = found[i];
			return result;
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate(original);
			var root = Owner(copy).transform;
			root.position = position;
			root.rotation = rotation;
			return copy;
		}

		// Copies the hierarchy with its components, and points every field that referred to an
		// object inside it at the copy.
		public static Object Instantiate(Object original)
		{
			var root = Owner(original);
			var map = new Dictionary<Object, Object>();
			var copy = Copy(root, map);
			copy.name = root.name + "(Clone)";
			copy.transform.parentTransform = null;
			copy.transform.localPosition = root.transform.position;
			copy.transform.localRotation = root.transform.rotation;
			foreach (var c in map.Values.OfType<Component>().ToList())
				Remap(c, map);
			foreach (var b in map.Values.OfType<MonoBehaviour>().ToList())
				if (b.gameObject.activeInHierarchy)
					Host.Awake(b);
			return map[original];
		}

		static GameObject Owner(Object o) => o as GameObject ?? ((Component)o).gameObject;

		static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
		{
			var n = (GameObject)g.MemberwiseClone();
			n.isPrefab = n.kept = false;
			n.components = new List<Component>();
			map[g] = n;
			Host.objects.Add(n);
			foreach (var c in g.components)
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = n;
				if (k is MonoBehaviour b)
					b.started = b.awoken = false;
				map[c] = k;
				n.components.Add(k);
			}
			n.transform = (Transform)map[g.transform];
			n.transform.children = new List<Transform>();
			foreach (var child in g.transform.children)
			{
				var m = Copy(child.gameObject, map);
				m.transform.parentTransform = n.transform;
				n.transform.children.Add(m.transform);
			}
			return n;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out var copy))
						f.SetValue(c, copy);
					else if (value is Object[] array)
					{
						var copies = (Object[])array.Clone();
						for (int i = 0; i < copies.Length; i++)
							if (copies[i] is Object e && map.TryGetValue(e, out var m))
								copies[i] = m;
						f.SetValue(c, copies);
					}
				}
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelf = true, isPrefab, kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public Transform transform { get; internal set; }
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public bool activeInHierarchy => activeSelf && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy);
		internal GameObject Root => transform.parentTransform == null ? this : transform.parentTransform.gameObject.Root;
		internal bool InScene => !destroyed && !Root.isPrefab;

		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.InScene && g.activeInHierarchy && g.tag == tag);

		// Components that were never awoken wake when their object first becomes active.
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive && activeInHierarchy && InScene)
				foreach (var b in GetComponentsInChildren<MonoBehaviour>())
					Host.Awake(b);
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> found)
		{
			if (!g.activeInHierarchy)
				return;
			found.AddRange(g.components.OfType<T>());
			foreach (var child in g.transform.children)
				Collect(child.gameObject, found);
		}

		public T AddComponent<T>() where T : Component
		{
			var c = Activator.CreateInstance<T>();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && InScene && activeInHierarchy)
				Host.Awake(b);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!destroyed && activeInHierarchy)
				foreach (var b in components.OfType<MonoBehaviour>().ToArray())
					Host.Send(b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, awoken;

		public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
	}

	public class Camera : Behaviour
	{
		public static Camera main => ((Camera[])FindObjectsOfType(typeof(Camera))).FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
	}
}
