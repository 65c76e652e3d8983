// Stand-in for the Unity engine (written for this project): colliders, triggers, rigidbodies, raycasts.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal bool Live => enabled && !destroyed && go != null && !go.template && !go.destroyed && go.activeInHierarchy;
		// World-space box that holds the collider (rotated boxes are bounded by their axis-aligned box).
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		internal virtual bool Sphere(out Vector3 c, out float r) { c = Vector3.zero; r = 0; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 e = size * 0.5f, min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					min = Vector3.Min(min, p); max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override bool Sphere(out Vector3 c, out float r)
		{
			Vector3 s = transform.lossyScale;
			c = transform.TransformPoint(center);
			r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return true;
		}
		public override Bounds bounds { get { Sphere(out Vector3 c, out float r); return new Bounds(c, Vector3.one * (2 * r)); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool useGravity = true, isKinematic;
		Vector3 force, torque;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) => Apply(f, mode, ref velocity, ref force);
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(f), mode);
		public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeForce(new Vector3(x, y, z), mode);
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) => Apply(t, mode, ref angularVelocity, ref torque);
		public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) => AddTorque(transform.TransformDirection(t), mode);
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeTorque(new Vector3(x, y, z), mode);
		// The force at a point also turns the body (inertia taken as the mass).
		public void AddForceAtPosition(Vector3 f, Vector3 point, ForceMode mode = ForceMode.Force)
		{
			AddForce(f, mode);
			AddTorque(Vector3.Cross(point - transform.position, f), mode);
		}

		void Apply(Vector3 f, ForceMode mode, ref Vector3 vel, ref Vector3 acc)
		{
			float m = mass > 0 ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: acc += f / m; break;
				case ForceMode.Acceleration: acc += f; break;
				case ForceMode.Impulse: vel += f / m; break;
				default: vel += f; break;
			}
		}

		/// <summary>
		/// Bodies only move by their velocity and never collide or get pushed apart, unlike Unity,
		/// where non-kinematic rigidbodies respond to colliders.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (isKinematic) { force = torque = Vector3.zero; return; }
			velocity += (force + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			angularVelocity += torque * dt;
			force = torque = Vector3.zero;
			Transform t = transform;
			t.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * t.rotation;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() => touching.Clear();

		static List<Collider> Colliders()
		{
			var l = new List<Collider>();
			foreach (GameObject g in Engine.Live())
				foreach (Component c in g.comps)
					if (c is Collider col && col.Live) l.Add(col);
			return l;
		}

		// Once a frame: rigidbodies move, then every pair of colliders that starts to overlap (one of them a trigger)
		// raises OnTriggerEnter(other) on both objects.
		internal static void Step(float dt)
		{
			foreach (GameObject g in Engine.Live())
				if (g.activeInHierarchy)
					foreach (Component c in g.comps.ToArray())
						if (c is Rigidbody rb && !rb.destroyed) rb.Integrate(dt);
			List<Collider> cols = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// Unity raises trigger events only when one collider of the pair has a
					// Rigidbody; this stub needs no Rigidbody on either one.
					if (a.go == b.go || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
					var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					now.Add(key);
					if (!touching.Contains(key)) entered.Add(key);
				}
			touching = now;
			foreach (var (a, b) in entered)
			{
				if (a.Live && b.Live) Trigger(a.go, b);
				if (a.Live && b.Live) Trigger(b.go, a);
			}
		}

		static void Trigger(GameObject target, Collider other)
		{
			foreach (Component c in target.comps.ToArray())
				if (c is MonoBehaviour m && m.awoken && m.enabledField && !m.destroyed) Engine.Send(m, "OnTriggerEnter", other);
		}

		static bool Overlap(Collider a, Collider b)
		{
			bool sa = a.Sphere(out Vector3 ca, out float ra), sb = b.Sphere(out Vector3 cb, out float rb);
			if (sa && sb) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
			if (sa) return (b.bounds.ClosestPoint(ca) - ca).sqrMagnitude <= ra * ra;
			if (sb) return (a.bounds.ClosestPoint(cb) - cb).sqrMagnitude <= rb * rb;
			return a.bounds.Intersects(b.bounds);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, float.PositiveInfinity);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = default;
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0) return false;
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				// A collider that contains the origin is hit at distance 0, because the sphere
				// case clamps t to 0 and the box slabs start at 0. Unity's Raycast does not detect
				// colliders whose inside holds the origin.
				if (!Cast(c, origin, d, out float t, out Vector3 n) || t > best) continue;
				best = t; found = true;
				hit = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
			}
			return found;
		}

		static bool Cast(Collider c, Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			t = 0; n = -d;
			if (c.Sphere(out Vector3 cc, out float r))
			{
				Vector3 m = o - cc;
				float b = Vector3.Dot(m, d), q = m.sqrMagnitude - r * r;
				if (q > 0 && b > 0) return false;
				float disc = b * b - q;
				if (disc < 0) return false;
				t = Mathf.Max(0, -b - Mathf.Sqrt(disc));
				n = (o + d * t - cc).normalized;
				return true;
			}
			Bounds bb = c.bounds;
			float tmin = 0, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < bb.min[i] || o[i] > bb.max[i]) return false; continue; }
				float t1 = (bb.min[i] - o[i]) / d[i], t2 = (bb.max[i] - o[i]) / d[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			t = tmin;
			if (axis >= 0) { n = Vector3.zero; n[axis] = d[axis] > 0 ? -1 : 1; }
			return true;
		}
	}
}
