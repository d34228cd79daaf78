// Stand-in for the Unity engine's physics: box and sphere colliders as axis-aligned shapes around their transforms, rays, trigger messages, rigidbodies moved by velocity and gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		internal const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		// The nearest enabled collider on the ray (triggers too); a collider that holds the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			bool hit = false;
			foreach (Collider c in Live())
			{
				float t;
				Vector3 n;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !Intersect(c, origin, d, out t, out n)) continue;
				if (t > distance || (hit && t >= hitInfo.distance)) continue;
				hit = true;
				hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t, normal = n };
			}
			return hit;
		}

		static List<Collider> Live()
		{
			List<Collider> live = new List<Collider>();
			foreach (Component c in Engine.components)
			{
				Collider k = c as Collider;
				if ((object)k != null && !k.destroyed && k.enabled && k.gameObject.activeInHierarchy) live.Add(k);
			}
			return live;
		}

		static bool Intersect(Collider col, Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			Vector3 c, e;
			float r;
			col.Shape(out c, out e, out r);
			t = 0f;
			normal = Vector3.zero;
			if (r >= 0f)
			{
				Vector3 oc = o - c;
				float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
				if (cc <= 0f || disc < 0f) return false;
				t = -b - (float)Math.Sqrt(disc);
				if (t < 0f) return false;
				normal = (o + d * t - c).normalized;
				return true;
			}
			float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z }, C = { c.x, c.y, c.z }, E = { e.x, e.y, e.z }, N = new float[3];
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (D[i] == 0f)
				{
					if (Math.Abs(O[i] - C[i]) > E[i]) return false;
					continue;
				}
				float t1 = (C[i] - E[i] - O[i]) / D[i], t2 = (C[i] + E[i] - O[i]) / D[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > near) { near = t1; axis = i; }
				if (t2 < far) far = t2;
			}
			if (near > far || near < 0f) return false;
			t = near;
			N[axis] = D[axis] > 0f ? -1f : 1f;
			normal = new Vector3(N[0], N[1], N[2]);
			return true;
		}

		// OnTriggerEnter(other) to the scripts on both objects when a trigger first overlaps another collider;
		// sent again only after they have separated.
		internal static void CheckTriggers()
		{
			List<Collider> live = Live();
			int n = live.Count;
			Vector3[] cs = new Vector3[n], es = new Vector3[n];
			float[] rs = new float[n];
			for (int i = 0; i < n; i++) live[i].Shape(out cs[i], out es[i], out rs[i]);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = live[i], b = live[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody body = a.attachedRigidbody;
					if ((object)body != null && body == b.attachedRigidbody) continue;
					if (!Overlap(cs[i], es[i], rs[i], cs[j], es[j], rs[j])) continue;
					now.Add((a, b));
					if (!contacts.Contains((a, b))) entered.Add((a, b));
				}
			contacts = now;
			foreach ((Collider a, Collider b) in entered)
			{
				Tell(a, b);
				Tell(b, a);
			}
		}

		static bool Overlap(Vector3 ca, Vector3 ea, float ra, Vector3 cb, Vector3 eb, float rb)
		{
			if (ra >= 0f && rb >= 0f) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
			if (ra >= 0f) return Overlap(cb, eb, rb, ca, ea, ra);
			if (rb < 0f)
				return Math.Abs(ca.x - cb.x) <= ea.x + eb.x && Math.Abs(ca.y - cb.y) <= ea.y + eb.y && Math.Abs(ca.z - cb.z) <= ea.z + eb.z;
			Vector3 q = new Vector3(Mathf.Clamp(cb.x, ca.x - ea.x, ca.x + ea.x), Mathf.Clamp(cb.y, ca.y - ea.y, ca.y + ea.y), Mathf.Clamp(cb.z, ca.z - ea.z, ca.z + ea.z));
			return (q - cb).sqrMagnitude <= rb * rb;
		}

		static void Tell(Collider self, Collider other)
		{
			if (!self.destroyed) self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
		}
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		// A layer name not seen before gets the next user layer (8 and up).
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (!layers.TryGetValue(layerName, out layer)) layers[layerName] = layer = 7 + layers.Count;
			return layer;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point, normal;
		public float distance;
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		// The Rigidbody's transform when the collider belongs to one, else the collider's.
		public Transform transform
		{
			get { Rigidbody r = rigidbody; return r != null ? r.transform : collider != null ? collider.transform : null; }
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The Rigidbody on this object or the nearest parent that has one.
		internal Rigidbody attachedRigidbody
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

		// World centre and either box half-extents (radius < 0) or a sphere radius.
		internal virtual void Shape(out Vector3 centre, out Vector3 extents, out float radius)
		{
			centre = transform.position;
			extents = Vector3.zero;
			radius = -1f;
		}
	}

	// The axis-aligned box around the collider's box as its transform turns and scales it.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Shape(out Vector3 centre, out Vector3 extents, out float radius)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale, h = Vector3.Scale(size * 0.5f, s);
			Quaternion q = t.rotation;
			Vector3 ax = q * new Vector3(h.x, 0f, 0f), ay = q * new Vector3(0f, h.y, 0f), az = q * new Vector3(0f, 0f, h.z);
			centre = t.position + q * Vector3.Scale(center, s);
			extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			radius = -1f;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void Shape(out Vector3 centre, out Vector3 extents, out float r)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			centre = t.position + t.rotation * Vector3.Scale(center, s);
			r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			extents = new Vector3(r, r, r);
		}
	}

	public class Rigidbody : Component
	{
		bool kinematic;
		internal Vector3 velocity;

		public bool freezeRotation;
		public bool isKinematic { get { return kinematic; } set { kinematic = value; if (value) velocity = Vector3.zero; } }

		// ForceMode.Force: the force over one physics step (0.02 s) on a body of mass 1.
		public void AddForce(Vector3 force) { if (!kinematic) velocity += force * 0.02f; }

		internal void Move()
		{
			if (kinematic || !gameObject.activeInHierarchy) return;
			velocity += Physics.gravity * Time.deltaTime;
			transform.position += velocity * Time.deltaTime;
		}
	}

	// For OnCollisionEnter's parameter; the stand-in sends no collision messages.
	public class Collision
	{
		public ContactPoint[] contacts = new ContactPoint[0];
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}
}
