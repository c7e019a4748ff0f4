// Plain stand-in for the Unity engine's physics API (box colliders, rigidbodies moved by their velocity, trigger and collision messages; no contact solving), written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;	// radians per second, world axes
		public bool isKinematic;
		public float drag;
		public float mass = 1f;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		// Bodies wake whenever a velocity is set (see PhysicsWorld); nothing else is kept asleep.
		public void WakeUp() { }

		// A force applied for one fixed step (ForceMode.Force), pointing away from the centre of the
		// explosion and falling off linearly to nothing at the radius (radius 0: no fall-off).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = position - explosionPosition;
			float distance = away.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 dir = distance > 1E-05f ? away / distance : Vector3.up;
			velocity += dir * (explosionForce * falloff * Time.fixedDeltaTime / mass);
		}

		bool Frozen(RigidbodyConstraints c) { return (constraints & c) != 0; }

		internal void Integrate(float dt)
		{
			if (Frozen(RigidbodyConstraints.FreezePositionZ)) velocity.z = 0f;
			if (Frozen(RigidbodyConstraints.FreezeRotationX)) angularVelocity.x = 0f;
			if (Frozen(RigidbodyConstraints.FreezeRotationY)) angularVelocity.y = 0f;
			if (Frozen(RigidbodyConstraints.FreezeRotationZ)) angularVelocity.z = 0f;
			if (drag > 0f) velocity *= 1f / (1f + drag * dt);
			if (velocity.sqrMagnitude > 0f) transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}

		// Below the engine's sleep speed a free body comes to rest.
		internal void Settle()
		{
			const float sleep = 0.14f;
			if (velocity.sqrMagnitude < sleep * sleep && angularVelocity.sqrMagnitude < sleep * sleep)
				velocity = angularVelocity = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;

		// The rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		// World-aligned box around the collider under its object's position, rotation and scale.
		public Bounds bounds { get { return Box(transform, Vector3.zero, LocalSize()); } }

		internal virtual Vector3 LocalSize() { return Vector3.one; }

		internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = Vector3.Scale(size, t.lossyScale) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(e.x, 0f, 0f), ay = r * new Vector3(0f, e.y, 0f), az = r * new Vector3(0f, 0f, e.z);
			Vector3 ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(t.TransformPoint(center), ext * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalSize() { return size; }
	}

	// No mesh is kept: the collider is a unit box under the object's scale.
	public class MeshCollider : Collider { }

	public class Renderer : Component
	{
		public Bounds bounds { get { return Collider.Box(transform, Vector3.zero, Vector3.one); } }
	}

	public class Collision
	{
		public GameObject gameObject;	// the other rigidbody's object, or the other collider's when it has none
		public Rigidbody rigidbody;
		public Vector3 impactForceSum;
	}

	// Each fixed step: moves free rigidbodies, then sends trigger and collision messages for the box
	// pairs that started (or, for triggers, stopped) overlapping since the last step.
	internal static class PhysicsWorld
	{
		class Pair { public Collider a, b; }

		static Dictionary<long, Pair> triggers = new Dictionary<long, Pair>();
		static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();

		static PhysicsWorld()
		{
			Host.OnReset += () => { triggers.Clear(); touching.Clear(); };
		}

		static bool Valid(Collider c)
		{
			return Host.IsLive(c) && c.gameObject.activeInHierarchy;
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y) { int t = x; x = y; y = t; }
			return ((long)x << 32) | (uint)y;
		}

		internal static void Step(float dt)
		{
			var bodies = new List<Rigidbody>();
			foreach (Rigidbody r in Host.Live<Rigidbody>())
				if (r.gameObject.activeInHierarchy) bodies.Add(r);
			foreach (Rigidbody r in bodies) if (!r.isKinematic) r.Integrate(dt);

			var cols = new List<Collider>();
			foreach (Collider c in Host.Live<Collider>()) if (Valid(c)) cols.Add(c);
			int n = cols.Count;
			var boxes = new Bounds[n];
			var rbs = new Rigidbody[n];
			for (int i = 0; i < n; i++) { boxes[i] = cols[i].bounds; rbs[i] = cols[i].attachedRigidbody; }

			var newTriggers = new Dictionary<long, Pair>();
			var newTouching = new Dictionary<long, Pair>();
			var events = new List<System.Action>();
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					Rigidbody ra = rbs[i], rb = rbs[j];
					if (ra == null && rb == null) continue;
					if ((object)ra == (object)rb) continue;	// parts of one body never meet
					if (!boxes[i].Intersects(boxes[j])) continue;
					Collider a = cols[i], b = cols[j];
					long key = Key(a, b);
					Pair p = new Pair { a = a, b = b };
					if (a.isTrigger || b.isTrigger) {
						newTriggers[key] = p;
						if (!triggers.ContainsKey(key)) events.Add(() => TriggerMessage("OnTriggerEnter", a, b));
					} else if (touching.ContainsKey(key)) {
						newTouching[key] = p;
					} else if (Moving(ra) || Moving(rb)) {
						newTouching[key] = p;
						events.Add(() => CollisionMessage(a, ra, b, rb));
					}
				}
			}
			foreach (var pair in triggers) {
				Pair p = pair.Value;
				if (!newTriggers.ContainsKey(pair.Key) && Valid(p.a) && Valid(p.b))
					events.Add(() => TriggerMessage("OnTriggerExit", p.a, p.b));
			}
			triggers = newTriggers;
			touching = newTouching;
			foreach (System.Action e in events) e();

			foreach (Rigidbody r in bodies) if (!r.isKinematic && Host.IsLive(r)) r.Settle();
		}

		static bool Moving(Rigidbody r)
		{
			return r != null && !r.isKinematic && (r.velocity.sqrMagnitude > 0f || r.angularVelocity.sqrMagnitude > 0f);
		}

		// To the collider's object and, when the collider sits under its rigidbody's object, to that one too.
		static void Deliver(Collider c, string message, object value)
		{
			c.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject)
				r.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		static void TriggerMessage(string message, Collider a, Collider b)
		{
			Deliver(a, message, b);
			Deliver(b, message, a);
		}

		static void CollisionMessage(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
		{
			Vector3 va = Velocity(ra), vb = Velocity(rb);
			// The impulse of a plain inelastic hit: reduced mass times the closing speed
			// (a body without rigidbody, or a kinematic one, does not give way).
			float ma = Mass(ra), mb = Mass(rb);
			float mu = ma <= 0f ? mb : (mb <= 0f ? ma : ma * mb / (ma + mb));
			Deliver(a, "OnCollisionEnter", Hit(b, rb, (vb - va) * mu));
			Deliver(b, "OnCollisionEnter", Hit(a, ra, (va - vb) * mu));
		}

		static Vector3 Velocity(Rigidbody r) { return r == null || r.isKinematic ? Vector3.zero : r.velocity; }
		static float Mass(Rigidbody r) { return r == null || r.isKinematic ? 0f : r.mass; }

		static Collision Hit(Collider other, Rigidbody otherBody, Vector3 impulse)
		{
			return new Collision {
				gameObject = otherBody != null ? otherBody.gameObject : other.gameObject,
				rigidbody = otherBody,
				impactForceSum = impulse
			};
		}
	}
}
