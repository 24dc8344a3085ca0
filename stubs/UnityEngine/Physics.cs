// Stand-in for the Unity engine's physics, written for this project (not Unity's code). Plainly:
// each collider is a box around its object's position, sized from its size or radius, with no
// rotation; overlaps send trigger and collision messages; rays find the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Vector3 extents => new Vector3(0.5f, 0.5f, 0.5f);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 extents => size / 2;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override Vector3 extents => new Vector3(radius, height / 2, radius);
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float drag, angularDrag = 0.05f;
	}

	public class Collision
	{
		internal Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider ? collider.transform : null;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		const int ignoreRaycastLayer = 2;

		static List<Collider> Colliders() =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

		static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

		/// <summary>
		/// Colliders under one root act as one body, as compound colliders on one Rigidbody do. As in
		/// the engine, a collider switched off or removed while touching gets no exit message.
		/// </summary>
		internal static void Step()
		{
			var all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Vector3 d = a.transform.position - b.transform.position, e = a.extents + b.extents;
					if (a.transform.root != b.transform.root && Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z) now.Add((a, b));
				}
			foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
			{
				bool trigger = a.isTrigger || b.isTrigger;
				string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
				if (Live(a) && Live(b)) Engine.Send(a.gameObject, message, trigger ? (object)b : new Collision(b.gameObject));
				if (Live(a) && Live(b)) Engine.Send(b.gameObject, message, trigger ? (object)a : new Collision(a.gameObject));
			}
			foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
			{
				if (Live(a) && Live(b)) Engine.Send(a.gameObject, "OnTriggerExit", b);
				if (Live(a) && Live(b)) Engine.Send(b.gameObject, "OnTriggerExit", a);
			}
			touching = now;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
			SphereCast(origin, 0, direction, out hitInfo, float.PositiveInfinity);

		/// <summary>The nearest collider along the ray, not one the ray starts inside; triggers count, the Ignore Raycast layer does not.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			float best = maxDistance;
			var dir = direction.normalized;
			foreach (var c in Colliders().Where(c => c.gameObject.layer != ignoreRaycastLayer))
			{
				Vector3 p = c.transform.position, e = c.extents + new Vector3(radius, radius, radius);
				float[] o = { origin.x - p.x, origin.y - p.y, origin.z - p.z }, d = { dir.x, dir.y, dir.z }, h = { e.x, e.y, e.z };
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > h[i]) far = -1; continue; }
					float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near > 0 && near <= far && near < best)
				{
					best = near;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider;
		}
	}
}
