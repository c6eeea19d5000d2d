// Stand-in for the Unity engine's physics (UnityEngine): colliders as axis-aligned boxes, Rigidbody,
// CharacterController, Physics.Raycast and the overlap pass that sends trigger and collision messages.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum CollisionFlags { None = 0, Sides = 1, Below = 4 }

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		/// <summary>
		/// Boxes that only touch, sharing a face, do not intersect here; Unity's Bounds.Intersects
		/// counts touching boxes, comparing with less-or-equal.
		/// </summary>
		public bool Intersects(Bounds b)
		{
			Vector3 a0 = min, a1 = max, b0 = b.min, b1 = b.max;
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		/// World box: transform.position + center scaled, size scaled by lossyScale (rotation ignored).
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, c = LocalCenter, z = LocalSize;
				return new Bounds(transform.position + new Vector3(c.x * s.x, c.y * s.y, c.z * s.z),
					new Vector3(Mathf.Abs(z.x * s.x), Mathf.Abs(z.y * s.y), Mathf.Abs(z.z * s.z)));
			}
		}

		/// The Rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;   // angularVelocity in radians per second, world axes
		public float mass = 1f;
		public bool useGravity = true, isKinematic;

		/// Changes velocity by the force (as ForceMode says), and spins the body by the force's moment about its position.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			Vector3 dv = Change(force, mode);
			velocity += dv;
			Vector3 r = position - transform.position;
			angularVelocity += new Vector3(r.y * dv.z - r.z * dv.y, r.z * dv.x - r.x * dv.z, r.x * dv.y - r.y * dv.x);
		}

		Vector3 Change(Vector3 f, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Impulse: return f / m;
				case ForceMode.VelocityChange: return f;
				// Acceleration and Force scale by Time.deltaTime here, the frame's time; Unity
				// applies them over the fixed physics timestep.
				case ForceMode.Acceleration: return f * Time.deltaTime;
				default: return f * (Time.deltaTime / m);
			}
		}

		internal void Integrate(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			// Velocity moves the body straight on, with no drag, angular drag or contact response,
			// so bodies pass through colliders; Unity resolves contacts and damps spin by
			// angularDrag.
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f, radius = 0.5f;
		public Vector3 velocity { get; private set; }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }

		/// Moves by motion (nothing blocks it), then sends OnControllerColliderHit for every solid
		/// collider of another hierarchy that the controller's box overlaps.
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			CollisionFlags flags = CollisionFlags.None;
			Bounds me = bounds;
			Transform root = transform.root;
			foreach (Collider c in Physics.LiveColliders())
			{
				if (c.isTrigger || c.transform.root == root || !me.Intersects(c.bounds)) continue;
				Bounds b = c.bounds;
				bool below = b.max.y <= me.min.y + 0.1f;
				flags |= below ? CollisionFlags.Below : CollisionFlags.Sides;
				ControllerColliderHit hit = new ControllerColliderHit();
				hit.collider = c;
				hit.moveDirection = motion.normalized;
				gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
				if (this == null || !Live) break;
			}
			return flags;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 moveDirection;
	}

	public class Collision
	{
		public Collider collider;         // the other collider
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = ~(1 << 2);   // everything but "Ignore Raycast" (layer 2)

		class PairComparer : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) a, (Collider, Collider) b)
			{ return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2); }
			public int GetHashCode((Collider, Collider) p)
			{ return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
		}
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());

		internal static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.Live) list.Add(c);
			}
			return list;
		}

		/// The nearest live collider box the ray enters within maxDistance; a box holding the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = Axis(origin, i), v = Axis(d, i), l = Axis(lo, i), h = Axis(hi, i);
					if (Mathf.Abs(v) < 1e-8f) { miss = o < l || o > h; continue; }
					float t1 = (l - o) / v, t2 = (h - o) / v;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tNear) tNear = t1;
					if (t2 < tFar) tFar = t2;
				}
				if (miss || tNear > tFar || tNear < 0f || tNear > best) continue;
				best = tNear; found = true;
				hitInfo.collider = c;
			}
			return found;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		/// After Update: bodies move, then every pair of live colliders from different hierarchies that
		/// starts to overlap gets OnTriggerEnter (either is a trigger) or OnCollisionEnter (either has a body).
		internal static void InternalStep()
		{
			// One step a frame with the frame's deltaTime; Unity steps physics on a fixed
			// timestep, zero or more times a frame.
			float dt = Time.deltaTime;
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody r = o as Rigidbody;
				if (r != null && r.gameObject.activeInHierarchy) r.Integrate(dt);
			}
			List<Collider> cols = LiveColliders();
			int n = cols.Count;
			Bounds[] boxes = new Bounds[n];
			Transform[] roots = new Transform[n];
			for (int i = 0; i < n; i++) { boxes[i] = cols[i].bounds; roots[i] = cols[i].transform.root; }
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(new PairComparer());
			List<(Collider, Collider)> started = new List<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					if (roots[i] == roots[j] || !boxes[i].Intersects(boxes[j])) continue;
					var p = (cols[i], cols[j]);
					var q = (cols[j], cols[i]);
					if (touching.Contains(q)) p = q;
					now.Add(p);
					if (!touching.Contains(p)) started.Add(p);
				}
			touching = now;
			// Only Enter messages are sent; Unity also sends Stay and Exit messages.
			foreach (var p in started)
			{
				Collider a = p.Item1, b = p.Item2;
				if (!a.Live || !b.Live) continue;
				// Sent even when neither collider has a Rigidbody; Unity sends trigger messages
				// only when one of the pair has a body or is a CharacterController.
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, "OnTriggerEnter", b);
					if (b.Live) Send(b, "OnTriggerEnter", a);
					continue;
				}
				Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
				// A character controller's contacts come from Move (OnControllerColliderHit), as in the engine.
				if ((ra == null && rb == null) || a is CharacterController || b is CharacterController) continue;
				// A kinematic body counts here; Unity sends collision messages only when one of
				// the pair has a non-kinematic Rigidbody.
				Send(a, "OnCollisionEnter", new Collision { collider = b });
				if (b.Live) Send(b, "OnCollisionEnter", new Collision { collider = a });
			}
		}

		// To the collider's object, and to its body's object when that is a parent.
		static void Send(Collider c, string message, object arg)
		{
			GameObject go = c.gameObject;
			Rigidbody r = c.attachedRigidbody;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (r != null && r.gameObject != go && r.gameObject.activeInHierarchy)
				r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
