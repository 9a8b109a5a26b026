// Stand-in for Unity's colliders, rigidbodies, box overlap messages, Physics.Raycast, Ray and Camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		public virtual Bounds bounds => new Bounds(Flat(transform.position + Scaled(offset)), Vector3.zero);

		internal Vector3 Scaled(Vector2 v)
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(v.x * s.x, v.y * s.y, 0f);
		}

		internal static Vector3 Flat(Vector3 v) => new Vector3(v.x, v.y, 0f);

		public bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return enabled && point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Scaled(size);
				// Rotation is ignored, so the box stays axis-aligned at its scaled size, whereas
				// Unity's bounds enclose the rotated box.
				return new Bounds(Flat(transform.position + Scaled(offset)), new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
			}
		}
	}

	public class Rigidbody2D : Component
	{
		/// <summary>
		/// Only a flag: nothing here moves bodies, while Unity simulates non-kinematic ones.
		/// </summary>
		public bool isKinematic { get; set; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
	}

	public class Collider : Behaviour
	{
		public bool isTrigger { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public override Bounds bounds
		{
			get
			{
				Vector3 l = transform.lossyScale;
				// The size is the lossy scale alone, with no center or size setting and no
				// rotation, unlike Unity's BoxCollider.
				return new Bounds(transform.position, new Vector3(Math.Abs(l.x), Math.Abs(l.y), Math.Abs(l.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
	}

	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = default;
			float best = maxDistance;
			bool hit = false;
			foreach (var c in Contacts.Enabled<Collider>())
			{
				Bounds b = c.bounds;
				float near = 0f, far = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = At(ray.origin, i), d = At(ray.direction, i), lo = At(b.min, i), hi = At(b.max, i);
					if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				// A ray that starts inside a box hits it at distance 0, whereas Unity ignores
				// colliders that contain the ray's origin.
				if (miss || near > best || (hit && near == best)) continue;
				best = near;
				hit = true;
				hitInfo = new RaycastHit { collider = c };
			}
			return hit;
		}
	}

	// Each frame: overlapping enabled colliders on active objects get trigger (or 2D collision) messages.
	internal static class Contacts
	{
		static HashSet<(Component, Component)> last2 = new HashSet<(Component, Component)>(), last3 = new HashSet<(Component, Component)>();

		internal static List<T> Enabled<T>() where T : Behaviour
		{
			var r = new List<T>();
			foreach (var go in GameObject.all)
				if (go.activeInHierarchy)
					foreach (var c in go.components) if (c is T t && t.on) r.Add(t);
			return r;
		}

		internal static void Reset()
		{
			last2.Clear();
			last3.Clear();
		}

		internal static void Step()
		{
			var c2 = Enabled<Collider2D>();
			last2 = Pairs(c2.ConvertAll(c => ((Component)c, c.bounds, c.isTrigger)), last2, "2D");
			var c3 = Enabled<Collider>();
			last3 = Pairs(c3.ConvertAll(c => ((Component)c, c.bounds, c.isTrigger)), last3, "");
		}

		static HashSet<(Component, Component)> Pairs(List<(Component c, Bounds b, bool trigger)> cols, HashSet<(Component, Component)> last, string kind)
		{
			var now = new HashSet<(Component, Component)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					var (a, b) = cols[i].c.id < cols[j].c.id ? (cols[i], cols[j]) : (cols[j], cols[i]);
					if (a.c.gameObject == b.c.gameObject || !a.b.Intersects(b.b)) continue;
					bool trigger = a.trigger || b.trigger, fresh = !last.Contains((a.c, b.c));
					now.Add((a.c, b.c));
					// No Exit or Stay collision messages are sent, and 3D colliders never get
					// OnCollisionEnter. Pairs need no Rigidbody here, while Unity requires one for
					// any contact message.
					if (trigger) Both(a.c, b.c, (fresh ? "OnTriggerEnter" : "OnTriggerStay") + kind, null);
					else if (fresh && kind == "2D") Both(a.c, b.c, "OnCollisionEnter2D", c => new Collision2D { collider = (Collider2D)c });
				}
			return now;
		}

		static void Both(Component a, Component b, string message, Func<Component, object> wrap)
		{
			a.gameObject.Deliver(message, wrap == null ? b : wrap(b));
			b.gameObject.Deliver(message, wrap == null ? a : wrap(a));
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (var go in GameObject.all)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (var c in go.components) if (c is Camera cam && cam.on) return cam;
				return null;
			}
		}

		/// <summary>
		/// Both conversions treat the screen point as a world point, where Unity maps it through
		/// the camera's projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;

		public Ray ScreenPointToRay(Vector3 position) => new Ray(position, Vector3.forward);
	}
}
