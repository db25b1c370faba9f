// Stand-in for the Unity engine: plain physics. Bodies integrate gravity, forces, impulses and torque
// each fixed step (Euler) unless kinematic; box colliders stop bodies with friction and send
// OnCollisionEnter/Exit; triggers send OnTriggerEnter; joints hold bodies together; raycasts hit boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse }

	public struct LayerMask
	{
		internal static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		internal static readonly Dictionary<string, int> userLayers = new Dictionary<string, int>();
		int mask;
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { LayerMask m; m.mask = i; return m; }
		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(names, layerName);
			if (i >= 0) return i;
			return userLayers.TryGetValue(layerName, out i) ? i : -1;
		}
	}

	public class PhysicMaterial : Object
	{
		internal float dynamicFriction = 0.6f;
		internal float bounciness;
	}

	public class Collider : Component
	{
		internal bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		internal Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.gameObject.GetComponent<Rigidbody>(); if (rb != null) return rb; } return null; }
		}

		internal virtual Vector3 Center { get { return transform.position; } }
		internal virtual Vector3 HalfSize { get { return Vector3.zero; } }

		internal Bounds bounds { get { return Bounds.Around(Center, transform.rotation, HalfSize); } }

		/// <summary>Distance along the ray to the box, or -1 when it misses.</summary>
		internal float Intersect(Ray ray)
		{
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 o = inv * (ray.origin - Center), d = inv * ray.direction, h = HalfSize;
			float tMin = 0f, tMax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
				if (Math.Abs(di) < 1E-8f) { if (oi < -hi || oi > hi) return -1f; continue; }
				float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax) return -1f;
			}
			return tMin;
		}
	}

	public class BoxCollider : Collider
	{
		internal Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Center { get { return transform.TransformPoint(center); } }
		internal override Vector3 HalfSize
		{
			get { Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		internal Collider collider;
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool isKinematic;
		internal bool useGravity = true;
		Vector3 v, w;
		[NonSerialized] Vector3 force, torque;
		[NonSerialized] internal Vector3 kinematicVelocity, stepStart;
		[NonSerialized] int stillSteps;
		[NonSerialized] internal bool held;
		/// <summary>The scene's constraints: no motion along z, turns about z only.</summary>
		internal bool freezeZ;

		public Vector3 velocity { get { return isKinematic ? kinematicVelocity : v; } set { v = value; stillSteps = 0; } }
		public Vector3 angularVelocity { get { return w; } set { w = value; stillSteps = 0; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// Always the transform's position in this stub; Unity works out the centre of mass from
		/// the attached colliders.
		/// </summary>
		public Vector3 worldCenterOfMass { get { return transform.position; } }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			stillSteps = 0;
			if (mode == ForceMode.Force) force += f;
			else if (mode == ForceMode.Acceleration) force += f * mass;
			else v += f / mass;
		}

		public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
		/// <summary>The scripts turn bodies with forces only.</summary>
		public void AddTorque(Vector3 t, ForceMode mode)
		{
			// The mode is ignored, so every torque acts over the step; Unity applies an Impulse
			// torque to the angular velocity at once and an Acceleration torque without regard to
			// inertia.
			stillSteps = 0;
			torque += t;
		}

		/// <summary>
		/// A body counts as asleep here after 25 steps with both speeds squared under 0.01; Unity
		/// compares its mass-normalized kinetic energy with sleepThreshold.
		/// </summary>
		public bool IsSleeping() { return stillSteps >= 25; }

		internal float Inertia
		{
			get
			{
				BoxCollider box = GetComponent<BoxCollider>();
				Vector3 s = box != null ? box.HalfSize * 2f : Vector3.one;
				return Math.Max(mass * (s.x * s.x + s.y * s.y) / 12f, 1E-4f);
			}
		}

		internal void Integrate(float dt)
		{
			if (isKinematic)
			{
				kinematicVelocity = (transform.position - stepStart) / dt;
				stepStart = transform.position;
				force = torque = Vector3.zero;
				return;
			}
			stepStart = transform.position;
			if (held) return;
			v += ((useGravity ? Physics.gravity : Vector3.zero) + force / mass) * dt;
			transform.position += v * dt;
			w += torque / Inertia * dt;
			w = w * (1f - 0.05f * dt);
			float angle = w.magnitude * dt * 57.29578f;
			if (angle > 1E-6f) transform.rotation = (Quaternion.AngleAxis(angle, w) * transform.rotation).Normalized();
			force = torque = Vector3.zero;
		}

		/// <summary>The torque gathered this step, for the joint that turns a held body.</summary>
		internal Vector3 TakeTorque()
		{
			Vector3 t = torque;
			force = torque = Vector3.zero;
			return t;
		}

		/// <summary>Holds a body to its plane, and counts how long it has stayed still.</summary>
		internal void EndStep()
		{
			if (freezeZ && !isKinematic)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, stepStart.z);
				v.z = w.x = w.y = 0f;
			}
			if (v.sqrMagnitude < 0.01f && w.sqrMagnitude < 0.01f) stillSteps++;
			else stillSteps = 0;
		}
	}

	public class Joint : Component
	{
		public Vector3 anchor;
		Rigidbody connected;
		[NonSerialized] Vector3 attach, worldPivot, lastPivot, lastPivotVelocity;
		[NonSerialized] Quaternion relRot;
		[NonSerialized] bool swinging;

		/// <summary>Setting it records where the two bodies meet, as the engine's auto-configured connected anchor does.</summary>
		public Rigidbody connectedBody
		{
			get { return connected; }
			set
			{
				connected = value;
				swinging = false;
				if (value == null) return;
				attach = value.transform.InverseTransformPoint(transform.TransformPoint(anchor));
				relRot = Quaternion.Inverse(value.transform.rotation) * transform.rotation;
			}
		}

		/// <summary>The body that swings on this joint: held to the world, or to a kinematic body that drags it.</summary>
		internal Rigidbody Swung()
		{
			Rigidbody own = GetComponent<Rigidbody>();
			if (own == null) return null;
			if (connected == null) return own.isKinematic ? null : own;
			return own.isKinematic && !connected.isKinematic ? connected : null;
		}

		internal void Hold(float dt)
		{
			Rigidbody own = GetComponent<Rigidbody>(), swung = Swung();
			if (swung != null)
			{
				bool world = swung == own;
				Vector3 pivot = world ? worldPivot : transform.TransformPoint(anchor);
				if (!swinging)
				{
					if (world) pivot = worldPivot = transform.TransformPoint(anchor);
					lastPivot = pivot; lastPivotVelocity = Vector3.zero; swinging = true;
				}
				Vector3 pivotVelocity = (pivot - lastPivot) / dt, pull = (pivotVelocity - lastPivotVelocity) / dt;
				if (pull.magnitude > 60f) pull = pull.normalized * 60f;
				lastPivot = pivot; lastPivotVelocity = pivotVelocity;
				Swing(swung, pivot, world ? anchor : attach, pull, dt);
			}
			else if (own != null && connected != null && !own.isKinematic && !connected.isKinematic)
			{
				// Two free bodies move as one: they share their momentum and this one keeps its place on the other.
				float m = own.mass + connected.mass, i1 = own.Inertia, i2 = connected.Inertia;
				own.velocity = connected.velocity = (own.velocity * own.mass + connected.velocity * connected.mass) / m;
				own.angularVelocity = connected.angularVelocity = (own.angularVelocity * i1 + connected.angularVelocity * i2) / (i1 + i2);
				transform.rotation = connected.transform.rotation * relRot;
				transform.position += connected.transform.TransformPoint(attach) - transform.TransformPoint(anchor);
			}
		}

		/// <summary>
		/// A hinge about z through the pivot: gravity, the pivot's own acceleration and the torques on the
		/// body turn it about the pivot, which keeps the body's local point on it.
		/// </summary>
		static void Swing(Rigidbody body, Vector3 pivot, Vector3 local, Vector3 pull, float dt)
		{
			Transform t = body.transform;
			Vector3 r = t.position - t.TransformPoint(local);
			Vector3 g = body.useGravity ? Physics.gravity : Vector3.zero;
			float iPivot = body.Inertia + body.mass * (r.x * r.x + r.y * r.y);
			float torque = Vector3.Cross(r, (g - pull) * body.mass).z + body.TakeTorque().z;
			Vector3 w = body.angularVelocity;
			w.z = (w.z + torque / iPivot * dt) * (1f - 0.05f * dt);
			body.angularVelocity = new Vector3(0f, 0f, w.z);
			float angle = w.z * dt * 57.29578f;
			if (Math.Abs(angle) > 1E-6f) t.rotation = (Quaternion.AngleAxis(angle, Vector3.forward) * t.rotation).Normalized();
			t.position += pivot - t.TransformPoint(local);
			body.velocity = (t.position - body.stepStart) / dt;
		}
	}

	/// <summary>
	/// Adds nothing to Joint, so it always turns about z through the anchor; Unity's hinge turns
	/// about its set axis and has limits, a motor and a spring.
	/// </summary>
	public class HingeJoint : Joint { }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			bool found = false;
			foreach (Collider c in Engine.All<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				// A ray that starts inside a box hits it at distance 0 here; Unity does not report
				// a collider that the ray starts inside.
				float d = c.Intersect(ray);
				if (d >= 0f && d <= best)
				{
					best = d; found = true;
					hitInfo.collider = c; hitInfo.distance = d; hitInfo.point = ray.origin + ray.direction * d;
				}
			}
			return found;
		}

		static long Key(Collider a, Collider b) { return ((long)a.GetHashCode() << 32) ^ (uint)b.GetHashCode(); }

		static bool Joined(Rigidbody a, Rigidbody b, List<Joint> joints)
		{
			if (a == null || b == null) return false;
			foreach (Joint j in joints)
				if (j.connectedBody != null && (j.rigidbody == a && j.connectedBody == b || j.rigidbody == b && j.connectedBody == a)) return true;
			return false;
		}

		static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();
		static HashSet<long> triggers = new HashSet<long>();

		internal static void Step(float dt)
		{
			List<Joint> joints = Engine.All<Joint>();
			List<Rigidbody> bodies = Engine.All<Rigidbody>();
			foreach (Rigidbody rb in bodies) rb.held = false;
			foreach (Joint j in joints) { Rigidbody swung = j.Swung(); if (swung != null) swung.held = true; }
			foreach (Rigidbody rb in bodies) rb.Integrate(dt);
			foreach (Joint j in joints) j.Hold(dt);
			List<Collider> colliders = Engine.All<Collider>();
			colliders.RemoveAll(c => !c.enabled);
			Dictionary<long, Collider[]> nowContacts = new Dictionary<long, Collider[]>();
			HashSet<long> nowTriggers = new HashSet<long>();
			foreach (Collider a in colliders)
			{
				Rigidbody body = a.attachedRigidbody;
				if (body == null) continue;
				foreach (Collider b in colliders)
				{
					Rigidbody other = b.attachedRigidbody;
					if (a == b || other == body || Joined(body, other, joints)) continue;
					// Contacts come from the world-aligned boxes around each collider, so a turned
					// box touches more than its own shape; Unity tests the shapes themselves.
					Bounds ba = a.bounds, bb = b.bounds;
					Vector3 lo = new Vector3(Math.Max(ba.min.x, bb.min.x), Math.Max(ba.min.y, bb.min.y), Math.Max(ba.min.z, bb.min.z));
					Vector3 hi = new Vector3(Math.Min(ba.max.x, bb.max.x), Math.Min(ba.max.y, bb.max.y), Math.Min(ba.max.z, bb.max.z));
					if (hi.x < lo.x || hi.y < lo.y || hi.z < lo.z) continue;
					if (a.isTrigger || b.isTrigger)
					{
						long pair = Math.Min(Key(a, b), Key(b, a));
						// Only OnTriggerEnter is sent here; Unity also sends OnTriggerStay and
						// OnTriggerExit.
						if (nowTriggers.Add(pair) && !triggers.Contains(pair)) { Notify(a, "OnTriggerEnter", b); Notify(b, "OnTriggerEnter", a); }
						continue;
					}
					// Two dynamic bodies never touch or send collision messages in this stub, and
					// a kinematic body is never pushed; in Unity dynamic bodies collide with each
					// other.
					if (body.isKinematic || other != null && !other.isKinematic) continue;
					Vector3 rel = (other != null ? other.velocity : Vector3.zero) - body.velocity;
					Push(body, a, b, ba, bb, hi - lo);
					long key = Key(a, b);
					nowContacts[key] = new Collider[] { a, b };
					if (!contacts.ContainsKey(key))
					{
						Notify(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, relativeVelocity = rel });
						Notify(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, relativeVelocity = -rel });
					}
				}
			}
			// OnCollisionExit goes only to the pushed body's collider here, with zero relative
			// velocity; Unity sends it to both sides.
			foreach (KeyValuePair<long, Collider[]> c in contacts)
				if (!nowContacts.ContainsKey(c.Key) && !Object.Dead(c.Value[0]))
					Notify(c.Value[0], "OnCollisionExit", new Collision { gameObject = c.Value[1].gameObject });
			contacts = nowContacts;
			triggers = nowTriggers;
			foreach (Rigidbody rb in bodies) rb.EndStep();
		}

		/// <summary>Moves the body out of a static box along the shallowest axis, stops its motion into it and applies friction.</summary>
		static void Push(Rigidbody body, Collider a, Collider b, Bounds ba, Bounds bb, Vector3 overlap)
		{
			Vector3 n = overlap.y <= overlap.x ? new Vector3(0f, ba.center.y >= bb.center.y ? 1f : -1f, 0f)
				: new Vector3(ba.center.x >= bb.center.x ? 1f : -1f, 0f, 0f);
			float depth = n.y != 0f ? overlap.y : overlap.x;
			body.transform.position += n * depth;
			Vector3 v = body.velocity;
			float vn = Vector3.Dot(v, n);
			if (vn >= 0f) return;
			PhysicMaterial ma = a.material, mb = b.material;
			float mu = ((ma != null ? ma.dynamicFriction : 0.6f) + (mb != null ? mb.dynamicFriction : 0.6f)) * 0.5f;
			// The larger bounciness wins, as in Unity's Maximum combine mode; Unity's default
			// bounce combine is Average.
			float bounce = Math.Max(ma != null ? ma.bounciness : 0f, mb != null ? mb.bounciness : 0f);
			Vector3 vt = v - n * vn;
			float slow = Math.Min(vt.magnitude, -vn * mu);
			vt = vt - vt.normalized * slow;
			body.velocity = vt - n * vn * bounce;
			body.angularVelocity = body.angularVelocity * (1f - Math.Min(1f, mu * 0.5f));
		}

		static void Notify(Collider c, string message, object arg)
		{
			Engine.SendMessage(c.gameObject, message, arg);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) Engine.SendMessage(rb.gameObject, message, arg);
		}
	}
}
