// Stand-in for the Unity engine (UnityEngine.dll), which can't be had here: objects, components,
// scripts, messages and Instantiate / Destroy, with only the members that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;

		static bool Gone(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Gone(o); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var go = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = Clone(go, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			copy.transform.rotation = rotation;
			copy.transform.position = position;
			copy.name = go.name + "(Clone)";
			return original is GameObject ? copy : map[original];
		}

		static GameObject Clone(GameObject go, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(go.name) { tag = go.tag, self = go.self };
			map[go] = copy;
			copy.transform.position = go.transform.position;
			copy.transform.rotation = go.transform.rotation;
			copy.transform.localScale = go.transform.localScale;
			map[go.transform] = copy.transform;
			foreach (var c in go.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
			foreach (var child in go.transform.children) Clone(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		// Unity serializes public fields of plain, Object, struct and array types.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (var f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// List<T> fields, [Serializable] class fields and private [SerializeField] fields
				// are skipped here and keep the clone's own values, while Unity copies these as
				// well.
				if (f.FieldType.IsClass && f.FieldType != typeof(string) && !typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsArray) continue;
				var v = f.GetValue(from);
				if (v is System.Array a)
				{
					var b = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (var i = 0; i < a.Length; i++) b.SetValue(Map(a.GetValue(i), map), i);
					v = b;
				}
				f.SetValue(to, Map(v, map));
			}
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			return v is Object o && (object)o != null && map.TryGetValue(o, out var m) ? m : v;
		}

		public static void Destroy(Object obj)
		{
			// Passing a component destroys its whole game object here, unlike Unity, which removes
			// only that component.
			if (!Gone(obj)) Engine.doomed.Add(obj as GameObject ?? ((Component)obj).gameObject);
		}
		public override bool Equals(object o) { return o is Object b && this == b; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool self = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }

		public bool active
		{
			get { return self && (transform.parent == null || transform.parent.gameObject.active); }
			set
			{
				// Turning an object back on calls no OnEnable here, though Unity calls it.
				if (self == value) return;
				var on = active;
				if (on && !value) foreach (var s in Scripts(true)) Engine.Call(s, "OnDisable");
				self = value;
				if (on && !active) Engine.Deactivated();
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			// No Awake runs here, neither on AddComponent nor on Instantiate, unlike Unity, which
			// calls Awake and OnEnable at once on an active object.
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			// As from a scene file: serialized arrays and strings are empty, not null.
			if (c is MonoBehaviour)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType == typeof(string)))
						f.SetValue(c, f.FieldType.IsArray ? System.Array.CreateInstance(f.FieldType.GetElementType(), 0) : "");
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		internal IEnumerable<MonoBehaviour> Scripts(bool children)
		{
			var own = components.OfType<MonoBehaviour>();
			return !children ? own : own.Concat(transform.children.Where(c => c.gameObject.self).SelectMany(c => c.gameObject.Scripts(true)));
		}

		public void SendMessage(string method, object value = null) { Engine.Send(this, method, value, false); }
		public void BroadcastMessage(string method, object value = null) { Engine.Send(this, method, value, true); }

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that was never defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.tag == tag && o.active).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string method, object value = null) { gameObject.SendMessage(method, value); }
		public void BroadcastMessage(string method, object value = null) { gameObject.BroadcastMessage(method, value); }
	}

	public class Behaviour : Component { }

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal double until;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = this };
			if (Engine.Step(c)) Engine.coroutines.Add(c);
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class ExecuteInEditMode : Attribute { }

	// What the Unity player does: the scene, the frame loop, the log and the loaded levels, for the host.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static Dictionary<Collider, HashSet<Collider>> touching = new Dictionary<Collider, HashSet<Collider>>();
		public static List<string> Log = new List<string>();
		public static List<string> Levels = new List<string>();
		public static double now;
		public const float step = 0.02f;
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		public static IEnumerable<string> Errors { get { return Log.Where(l => l.StartsWith("Error")); } }

		public static void Reset()
		{
			objects.Clear(); doomed.Clear(); coroutines.Clear(); touching.Clear(); Log.Clear(); Levels.Clear();
			now = 0;
			Input.touches = new Touch[0];
		}

		// Takes a hierarchy out of the scene: a prefab that only Instantiate copies.
		public static GameObject Prefab(GameObject go)
		{
			objects.Remove(go);
			foreach (var c in go.transform.children) Prefab(c.gameObject);
			return go;
		}

		/// <summary>
		/// Each frame runs exactly one FixedUpdate per script here, whereas Unity may run none or
		/// several between two Updates.
		/// </summary>
		public static void Frame()
		{
			now += step;
			var live = objects.Where(o => o.active).SelectMany(o => o.Scripts(false)).ToList();
			foreach (var s in live.Where(s => !s.started))
			{
				s.started = true;
				Call(s, "Start");
			}
			foreach (var s in live.Where(s => s.gameObject.active)) Call(s, "FixedUpdate");
			Physics.Triggers();
			foreach (var s in live.Where(s => s.gameObject.active)) Call(s, "Update");
			foreach (var c in coroutines.ToList())
				if (c.until <= now + 1e-6 && coroutines.Contains(c) && !Step(c)) coroutines.Remove(c);
			foreach (var go in doomed.ToList()) Kill(go);
			doomed.Clear();
		}

		public static void Run(float seconds)
		{
			for (var end = now + seconds - 1e-6; now < end;) Frame();
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			go.self = false;
			foreach (var c in go.components) c.destroyed = true;
			objects.Remove(go);
			Deactivated();
			go.transform.parent = null;
			foreach (var c in go.transform.children.ToList()) Kill(c.gameObject);
		}

		internal static void Deactivated()
		{
			coroutines.RemoveAll(c => !c.owner.gameObject.active);
			foreach (var c in touching.Keys.Where(c => !c.gameObject.active).ToList()) touching.Remove(c);
		}

		internal static bool Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			c.until = now + (c.routine.Current is WaitForSeconds w ? w.seconds : step / 2);
			return true;
		}

		static MethodInfo[] Find(Type type, string method)
		{
			if (!methods.TryGetValue((type, method), out var found))
				methods[(type, method)] = found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == method && m.GetParameters().Length <= 1).ToArray();
			return found;
		}

		internal static bool Call(MonoBehaviour s, string method, object value = null)
		{
			var m = Find(s.GetType(), method).OrderBy(f => f.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
			if (m == null) return false;
			try
			{
				var r = m.Invoke(s, m.GetParameters().Length == 0 ? null : new[] { value });
				if (r is IEnumerator e) s.StartCoroutine(e);
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
			}
			return true;
		}

		internal static void Send(GameObject go, string method, object value, bool children)
		{
			var got = false;
			if (go.active) foreach (var s in go.Scripts(children).ToList()) got |= Call(s, method, value);
			if (!got) Debug.LogError(method + " has no receiver! (" + go.name + ")");
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.Add("Log: " + message); }
		public static void LogWarning(object message) { Engine.Log.Add("Warning: " + message); }
		public static void LogError(object message) { Engine.Log.Add("Error: " + message); }
		public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}

	public static class Time
	{
		/// <summary>
		/// This is fixed at the physics step in every callback here, whereas in Unity deltaTime
		/// inside Update is the real frame time.
		/// </summary>
		public static float deltaTime { get { return Engine.step; } }
	}

	public static class Application
	{
		/// <summary>
		/// This only records the name, while Unity loads the scene.
		/// </summary>
		public static void LoadLevel(string name) { Engine.Levels.Add(name); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept in memory for this process only, unlike Unity, which saves them to disk,
		/// and Engine.Reset does not clear them.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { return ints.TryGetValue(key, out var v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int seed { set { random = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}
}
