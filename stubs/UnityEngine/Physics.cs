// Stand-in for the Unity engine: Physics, Physics2D, Rigidbody, colliders and collisions (not Unity's code; written from the game's calls). Plain: axis-aligned world bounds, gravity and forces, first-contact messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static HashSet<(int, int)> _contacts = new HashSet<(int, int)>();
		const float Skin = 0.01f;

		static bool Usable(Collider c, int layerMask)
		{
			return !c.destroyed && c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.gameObject.activeInHierarchy;
		}

		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = -1)
		{
			int n = 0;
			foreach (var c in colliders)
			{
				if (n >= results.Length)
					break;
				if (!Usable(c, layerMask))
					continue;
				// The sphere is tested against the axis-aligned bounds, not the collider's shape,
				// so a rotated box also counts hits in the empty corners of those bounds.
				var b = c.bounds;
				var min = b.min;
				var max = b.max;
				float dx = Math.Max(Math.Max(min.x - position.x, 0f), position.x - max.x);
				float dy = Math.Max(Math.Max(min.y - position.y, 0f), position.y - max.y);
				float dz = Math.Max(Math.Max(min.z - position.z, 0f), position.z - max.z);
				if (dx * dx + dy * dy + dz * dz <= radius * radius)
					results[n++] = c;
			}
			return n;
		}

		// Sweeps the sphere along the ray: a hit is a collider whose bounds, grown by the radius, the
		// ray enters within maxDistance.
		public static int SphereCastNonAlloc(Ray ray, float radius, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			var o = ray.origin;
			var d = ray.direction;
			float len = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			if (len > 0f)
				d = new Vector3(d.x / len, d.y / len, d.z / len);
			int n = 0;
			foreach (var c in colliders)
			{
				if (n >= results.Length)
					break;
				if (!Usable(c, layerMask))
					continue;
				var b = c.bounds;
				var min = b.min;
				var max = b.max;
				float t0 = 0f, t1 = maxDistance;
				if (!Slab(o.x, d.x, min.x - radius, max.x + radius, ref t0, ref t1)
					|| !Slab(o.y, d.y, min.y - radius, max.y + radius, ref t0, ref t1)
					|| !Slab(o.z, d.z, min.z - radius, max.z + radius, ref t0, ref t1))
					continue;
				// Only a count comes back: results is never written, unlike Unity, which fills in
				// each hit. Because t0 starts at 0, a collider already overlapping the sphere
				// counts as a hit, which Unity's sphere cast skips.
				n++;
			}
			return n;
		}

		static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-8f)
				return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			if (a > b)
			{
				var s = a;
				a = b;
				b = s;
			}
			t0 = Math.Max(t0, a);
			t1 = Math.Min(t1, b);
			return t0 <= t1;
		}

		// One physics step: moves the non-kinematic bodies, keeps them out of static and kinematic
		// colliders, and sends OnCollisionEnter on a pair's first contact.
		internal static void Step(float dt)
		{
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(b => b.destroyed);
			if (dt <= 0f)
				return;
			foreach (var rb in bodies.ToArray())
				if (!rb.destroyed && !rb.isKinematic && rb.gameObject.activeInHierarchy)
					rb.Integrate(dt);

			var live = new List<Collider>();
			foreach (var c in colliders)
				if (c.enabled && !c.isTrigger && c.gameObject.activeInHierarchy)
					live.Add(c);
			var attached = new Dictionary<Collider, Rigidbody>();
			foreach (var c in live)
				attached[c] = c.attachedRigidbody;

			var now = new HashSet<(int, int)>();
			var events = new List<(Collider, Collider)>();
			foreach (var a in live)
			{
				var ra = attached[a];
				if (ra == null || ra.isKinematic)
					continue;
				foreach (var b in live)
				{
					var rbB = attached[b];
					if (a == b || (rbB != null && rbB == ra))
						continue;
					var ba = a.bounds;
					var bb = b.bounds;
					var grown = new Bounds(bb.center, bb.size + new Vector3(2 * Skin, 2 * Skin, 2 * Skin));
					if (!ba.Intersects(grown))
						continue;
					Separate(ra, ba, bb, rbB == null || rbB.isKinematic);
					var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
					if (now.Add(key) && !_contacts.Contains(key))
						events.Add((a, b));
				}
			}
			_contacts = now;
			foreach (var e in events)
			{
				Notify(e.Item1, attached[e.Item1]);
				Notify(e.Item2, attached[e.Item2]);
			}
		}

		// Pushes the body out along the axis of least overlap (when the other side is solid), stops
		// its motion into the other collider and damps the rest as friction.
		static void Separate(Rigidbody rb, Bounds a, Bounds b, bool solid)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max, ac = a.center, bc = b.center;
			float ox = Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x);
			float oy = Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y);
			float oz = Math.Min(amax.z, bmax.z) - Math.Max(amin.z, bmin.z);
			Vector3 normal;
			float overlap;
			if (oy <= ox && oy <= oz)
			{
				normal = new Vector3(0f, ac.y >= bc.y ? 1f : -1f, 0f);
				overlap = oy;
			}
			else if (ox <= oz)
			{
				normal = new Vector3(ac.x >= bc.x ? 1f : -1f, 0f, 0f);
				overlap = ox;
			}
			else
			{
				normal = new Vector3(0f, 0f, ac.z >= bc.z ? 1f : -1f);
				overlap = oz;
			}
			// Two moving, non-kinematic bodies are not pushed apart, unlike Unity, which resolves
			// contacts between dynamic bodies.
			if (!solid)
				return;
			if (overlap > 0f)
				rb.transform.position = rb.transform.position + normal * overlap;
			var v = rb.velocity;
			float into = v.x * normal.x + v.y * normal.y + v.z * normal.z;
			if (into < 0f)
				v = v - normal * into;
			float keep = Math.Max(0f, 1f - 4f * Time.deltaTime);
			float along = v.x * normal.x + v.y * normal.y + v.z * normal.z;
			rb.velocity = (v - normal * along) * keep + normal * along;
			rb.angularVelocity = rb.angularVelocity * keep;
		}

		static void Notify(Collider self, Rigidbody selfBody)
		{
			var collision = new Collision();
			EngineHost.SendCollision(self.gameObject, collision);
			if (selfBody != null && selfBody.gameObject != self.gameObject)
				EngineHost.SendCollision(selfBody.gameObject, collision);
		}

		internal static void Reset()
		{
			colliders.Clear();
			bodies.Clear();
			_contacts.Clear();
		}
	}

	public class Physics2D
	{
		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask = -5)
		{
			int n = 0;
			foreach (var c in EngineHost.colliders2D)
			{
				if (n >= results.Length)
					break;
				if (c.destroyed || !c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.gameObject.activeInHierarchy)
					continue;
				var b = c.bounds;
				if (point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y)
					results[n++] = c;
			}
			return n;
		}
	}

	public class Rigidbody : Component
	{
		bool _isKinematic;

		public float mass = 1f;
		public bool useGravity = true;
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;

		public bool isKinematic
		{
			get { return _isKinematic; }
			set
			{
				_isKinematic = value;
				if (value)
				{
					velocity = angularVelocity = Vector3.zero;
				}
			}
		}

		// A force over one physics step: the velocity gains force * step / mass.
		public void AddForce(Vector3 force)
		{
			if (!_isKinematic)
				velocity += force * (Time.fixedDeltaTime / Mass);
		}

		public void AddRelativeForce(Vector3 force)
		{
			AddForce(transform.rotation * force);
		}

		// Inertia is taken as the mass; the spin is capped at 7 rad/s as Unity's default.
		public void AddTorque(Vector3 torque)
		{
			if (_isKinematic)
				return;
			angularVelocity += torque * (Time.fixedDeltaTime / Mass);
			float w = angularVelocity.magnitude;
			if (w > 7f)
				angularVelocity = angularVelocity * (7f / w);
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			AddTorque(transform.rotation * torque);
		}

		float Mass
		{
			get { return mass > 0f ? mass : 1f; }
		}

		internal void Integrate(float dt)
		{
			if (useGravity)
				velocity += Physics.gravity * dt;
			var t = transform;
			t.position = t.position + velocity * dt;
			// No drag is applied, while Unity's bodies slow their spin by a default angular drag
			// of 0.05.
			float w = angularVelocity.magnitude;
			if (w > 0f)
				t.rotation = Quaternion.AngleAxis(w * dt * 57.29578f, angularVelocity * (1f / w)) * t.rotation;
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent_)
				{
					var rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		// World bounds of a local box: the axis-aligned box around it after rotation and scale.
		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
		{
			var s = t.lossyScale;
			var r = t.rotation;
			var ax = r * new Vector3(size.x * s.x * 0.5f, 0f, 0f);
			var ay = r * new Vector3(0f, size.y * s.y * 0.5f, 0f);
			var az = r * new Vector3(0f, 0f, size.z * s.z * 0.5f);
			var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(t.TransformPoint(center), e * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return BoxBounds(transform, center, size); }
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset = Vector2.zero;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)), Vector3.zero); }
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		public override Bounds bounds
		{
			get { return Collider.BoxBounds(transform, new Vector3(offset.x, offset.y, 0f), new Vector3(size.x, size.y, 0f)); }
		}
	}

	/// <summary>
	/// Carries no data, unlike Unity's Collision, which gives the other collider and the contact
	/// points.
	/// </summary>
	public class Collision
	{
	}
}
