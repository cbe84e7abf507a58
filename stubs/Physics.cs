// Stand-in for Unity's transforms, physics, camera and touch input (UnityEngine.dll can't be had here).
// Colliders are boxes; raycasts skip triggers (the project's "queries hit triggers" setting off);
// a trigger gets OnTriggerEnter when the centre of another collider comes inside its box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 pos;
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return pos; }
			set
			{
				var d = value - pos;
				pos = value;
				foreach (var c in children) c.position += d;
			}
		}

		public Transform parent
		{
			get { return up; }
			set
			{
				up?.children.Remove(this);
				up = value;
				value?.children.Add(this);
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }
	}

	public class Collider : Component
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		// A world point in the box's own frame, where the box is centre +- size / 2.
		internal Vector3 Local(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			var s = transform.localScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z) - center;
		}
		internal bool Holds(Vector3 p)
		{
			var l = Local(p);
			return Math.Abs(l.x) <= size.x / 2 + 1e-4f && Math.Abs(l.y) <= size.y / 2 + 1e-4f && Math.Abs(l.z) <= size.z / 2 + 1e-4f;
		}
		internal Vector3 middle { get { return transform.position + transform.rotation * Vector3.Scale(center, transform.localScale); } }
	}
	public class BoxCollider : Collider { }

	public static class Physics
	{
		static IEnumerable<Collider> Live()
		{
			return Engine.objects.Where(o => o.active).SelectMany(o => o.components.OfType<Collider>());
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = default(RaycastHit);
			hit.distance = float.MaxValue;
			foreach (var c in Live().Where(c => !c.isTrigger))
			{
				// Slabs in the box's frame, where the ray is o + d * t.
				var o = c.Local(ray.origin);
				var d = c.Local(ray.origin + ray.direction) - o;
				// Because near starts at 0, a box that holds the ray's origin counts as hit at
				// distance 0, whereas Unity's Physics.Raycast misses colliders that the ray starts
				// inside.
				float near = 0, far = distance;
				for (var i = 0; i < 3; i++)
				{
					float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
					var h = (i == 0 ? c.size.x : i == 1 ? c.size.y : c.size.z) / 2;
					if (Math.Abs(di) < 1e-9f) { if (Math.Abs(oi) > h) far = -1; continue; }
					float a = (-h - oi) / di, b = (h - oi) / di;
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far && near < hit.distance)
				{
					hit.distance = near;
					hit.collider = c;
				}
			}
			return (object)hit.collider != null;
		}

		internal static void Triggers()
		{
			var live = Live().ToList();
			foreach (var t in live.Where(c => c.isTrigger))
			{
				if (!Engine.touching.TryGetValue(t, out var inside)) Engine.touching[t] = inside = new HashSet<Collider>();
				foreach (var c in live.Where(c => !c.isTrigger && c.gameObject != t.gameObject))
				{
					// A collider that leaves only drops out of the set: this stub sends no
					// OnTriggerExit or OnTriggerStay, both of which Unity sends.
					if (!t.Holds(c.middle)) inside.Remove(c);
					else if (inside.Add(c) && t.gameObject.active)
						foreach (var s in t.gameObject.Scripts(false).ToList()) Engine.Call(s, "OnTriggerEnter", c);
				}
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}
		float unit { get { return 2 * orthographicSize / Screen.height; } }

		// An orthographic camera that looks along its forward axis.
		public Ray ScreenPointToRay(Vector3 p)
		{
			var right = transform.rotation * new Vector3(1, 0, 0);
			var up = transform.rotation * Vector3.up;
			return new Ray(transform.position + right * ((p.x - Screen.width / 2f) * unit) + up * ((p.y - Screen.height / 2f) * unit), transform.forward);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / unit + Screen.width / 2f, l.y / unit + Screen.height / 2f, l.z);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// The host sets the touches of each frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed, settable screen of 800 by 480; in Unity, Screen.width and Screen.height are
		/// read-only and give the real display size.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}
}
