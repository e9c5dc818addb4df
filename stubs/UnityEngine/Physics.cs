// Stand-in for UnityEngine's Physics, RaycastHit and LayerMask: brute-force queries over the scene's colliders, plain rigidbody falling and trigger messages. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only the int conversions exist in this stub. Unity's LayerMask also has the value property
	/// and the NameToLayer, LayerToName and GetMask helpers.
	/// </summary>
	public struct LayerMask
	{
		int m_Mask;
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }
	}

	/// <summary>
	/// This stub's hit carries only point, distance and collider. Unity's RaycastHit also gives
	/// normal, transform, rigidbody and more, and the surface normal that Geometry.Raycast finds in
	/// Cast is not kept here.
	/// </summary>
	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return m_Collider; } }
	}

	/// <summary>
	/// Raycast and Linecast have one overload each here, plus OverlapSphere. Unity's Physics also
	/// has origin-and-direction Raycast overloads, overloads without a hit, and RaycastAll,
	/// SphereCast and CheckSphere.
	/// </summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, distance, layerMask, out hitInfo);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			var d = end - start;
			return Cast(start, d.normalized, d.magnitude, layerMask, out hitInfo);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			var s = Shape.Sphere(position, radius);
			return Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Geometry.Overlap(s, c.GetShape())).ToArray();
		}

		// Every enabled collider on an active scene object. Raycasts start inside a collider miss it, as in Unity.
		internal static List<Collider> Live()
		{
			var list = new List<Collider>();
			foreach (var g in Engine.Objects)
				if (g.activeInHierarchy)
					foreach (var c in g.components)
						if (c is Collider col && col.live) list.Add(col);
			return list;
		}

		static bool Cast(Vector3 origin, Vector3 dir, float maxDistance, int layerMask, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			if (dir.sqrMagnitude < 1e-12f) return false;
			float best = maxDistance;
			bool found = false;
			foreach (var c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t; Vector3 n;
				if (Geometry.Raycast(c.GetShape(), origin, dir, best, out t, out n) && (!found || t < best))
				{
					found = true; best = t;
					hit = new RaycastHit { m_Collider = c, point = origin + dir * t, distance = t };
				}
			}
			return found;
		}

		// ---- simulation, once per fixed step ----
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Step(float dt)
		{
			var colliders = Live();
			var bodies = new List<Rigidbody>();
			foreach (var g in Engine.Objects)
				if (g.activeInHierarchy)
					foreach (var c in g.components)
						if (c is Rigidbody rb && !rb.destroyed && !rb.isKinematic) bodies.Add(rb);
			// Each body moves in world space; parents first, and a child is then put back where its own motion takes it.
			if (bodies.Count > 0)
			{
				var shapes = colliders.Where(c => !c.isTrigger && !(c is CharacterController cc && !cc.detectCollisions)).Select(c => (c, c.GetShape())).ToList();
				var starts = bodies.ToDictionary(b => b, b => b.transform.position);
				foreach (var rb in bodies.OrderBy(b => Depth(b.transform))) rb.Step(dt, starts[rb], shapes);
			}
			Triggers(colliders);
		}

		static int Depth(Transform t) { int d = 0; for (; t.parent != null; t = t.parent) d++; return d; }

		static bool HasBody(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }

		/// <summary>
		/// Only OnTriggerEnter and OnTriggerExit are sent from here, each with the other Collider
		/// as argument. Unity also sends OnTriggerStay on every physics step while a pair keeps
		/// overlapping.
		/// </summary>
		static void Triggers(List<Collider> colliders)
		{
			var now = new HashSet<(Collider, Collider)>();
			var shapes = colliders.ToDictionary(c => c, c => c.GetShape());
			foreach (var t in colliders)
			{
				if (!t.isTrigger || t is CharacterController) continue;
				foreach (var o in colliders)
				{
					if (o == t || o.gameObject == t.gameObject || (o.isTrigger && !(o is CharacterController) && o.GetInstanceID() < t.GetInstanceID())) continue;
					if (!HasBody(t) && !HasBody(o)) continue;
					var rt = t.attachedRigidbody;
					if (rt != null && rt == o.attachedRigidbody) continue;
					if (Geometry.Overlap(shapes[t], shapes[o])) now.Add(t.GetInstanceID() < o.GetInstanceID() ? (t, o) : (o, t));
				}
			}
			var before = touching;
			touching = now;
			// A pair that ends because an object was disabled or destroyed gets no exit message, as in Unity.
			foreach (var p in before) if (!now.Contains(p) && p.Item1.live && p.Item2.live) Notify(p, "OnTriggerExit");
			foreach (var p in now) if (!before.Contains(p)) Notify(p, "OnTriggerEnter");
		}

		static void Notify((Collider, Collider) p, string message)
		{
			Deliver(p.Item1, p.Item2, message);
			Deliver(p.Item2, p.Item1, message);
		}

		static void Deliver(Collider self, Collider other, string message)
		{
			if (self.destroyed) return;
			Engine.Send(self.gameObject, message, other);
			var rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) Engine.Send(rb.gameObject, message, other);
		}
	}

	// A collider in world space: an oriented box, or a segment swept by a radius (sphere when a == b, capsule otherwise).
	internal struct Shape
	{
		public bool box;
		public Vector3 c, h;
		public Quaternion q;
		public Vector3 a, b;
		public float r;

		public static Shape Box(Vector3 c, Quaternion q, Vector3 half) { return new Shape { box = true, c = c, q = q, h = half }; }
		public static Shape Capsule(Vector3 a, Vector3 b, float r) { return new Shape { a = a, b = b, r = r, c = (a + b) * 0.5f, q = Quaternion.identity }; }
		public static Shape Sphere(Vector3 c, float r) { return Capsule(c, c, r); }
		public Shape Moved(Vector3 d) { var s = this; s.c += d; s.a += d; s.b += d; return s; }
		// Radius of a sphere around c that holds the whole shape (a cheap first test).
		public float Reach { get { return box ? h.magnitude : (b - a).magnitude * 0.5f + r; } }
		// Half of the thinnest extent.
		public float Thickness { get { return box ? Mathf.Min(h.x, Mathf.Min(h.y, h.z)) : r; } }
		public Vector3 Local(Vector3 p) { return Quaternion.Inverse(q) * (p - c); }
	}

	internal static class Geometry
	{
		public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			var ab = b - a;
			float l = ab.sqrMagnitude;
			return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}

		public static Vector3 ClosestOnBox(Shape box, Vector3 p)
		{
			var l = box.Local(p);
			l = new Vector3(Mathf.Clamp(l.x, -box.h.x, box.h.x), Mathf.Clamp(l.y, -box.h.y, box.h.y), Mathf.Clamp(l.z, -box.h.z, box.h.z));
			return box.c + box.q * l;
		}

		// Closest points of two segments (p on the first, q on the second).
		public static void ClosestSegments(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r), s, t;
			if (a < 1e-12f && e < 1e-12f) { c1 = p1; c2 = p2; return; }
			if (a < 1e-12f) { s = 0f; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1e-12f) { t = 0f; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
					s = denom > 1e-12f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
					else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			c1 = p1 + d1 * s; c2 = p2 + d2 * t;
		}

		// The point of segment ab nearest to the box: the distance along the segment is convex, so a ternary search finds it.
		public static Vector3 SegmentNearBox(Vector3 a, Vector3 b, Shape box)
		{
			if ((b - a).sqrMagnitude < 1e-12f) return a;
			Vector3 la = box.Local(a), lb = box.Local(b), h = box.h;
			Func<float, float> dist = t =>
			{
				var p = la + (lb - la) * t;
				float x = Mathf.Max(0f, Mathf.Abs(p.x) - h.x), y = Mathf.Max(0f, Mathf.Abs(p.y) - h.y), z = Mathf.Max(0f, Mathf.Abs(p.z) - h.z);
				return x * x + y * y + z * z;
			};
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 40; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (dist(m1) <= dist(m2)) hi = m2; else lo = m1;
			}
			return a + (b - a) * ((lo + hi) * 0.5f);
		}

		static bool Near(Shape s1, Shape s2)
		{
			float r = s1.Reach + s2.Reach;
			return (s1.c - s2.c).sqrMagnitude < r * r;
		}

		public static bool Overlap(Shape s1, Shape s2)
		{
			if (!Near(s1, s2)) return false;
			if (s1.box && s2.box) return BoxesOverlap(s1, s2);
			if (s1.box) { var t = s1; s1 = s2; s2 = t; }
			if (s2.box)
			{
				var p = SegmentNearBox(s1.a, s1.b, s2);
				return (ClosestOnBox(s2, p) - p).sqrMagnitude < s1.r * s1.r;
			}
			Vector3 c1, c2;
			ClosestSegments(s1.a, s1.b, s2.a, s2.b, out c1, out c2);
			return (c1 - c2).sqrMagnitude < (s1.r + s2.r) * (s1.r + s2.r);
		}

		static bool BoxesOverlap(Shape A, Shape B)
		{
			var ax = new[] { A.q * Vector3.right, A.q * Vector3.up, A.q * Vector3.forward };
			var bx = new[] { B.q * Vector3.right, B.q * Vector3.up, B.q * Vector3.forward };
			var axes = new List<Vector3>(ax.Concat(bx));
			foreach (var u in ax) foreach (var v in bx) { var x = Vector3.Cross(u, v); if (x.sqrMagnitude > 1e-8f) axes.Add(x.normalized); }
			var d = B.c - A.c;
			foreach (var l in axes)
			{
				float ra = A.h.x * Mathf.Abs(Vector3.Dot(ax[0], l)) + A.h.y * Mathf.Abs(Vector3.Dot(ax[1], l)) + A.h.z * Mathf.Abs(Vector3.Dot(ax[2], l));
				float rb = B.h.x * Mathf.Abs(Vector3.Dot(bx[0], l)) + B.h.y * Mathf.Abs(Vector3.Dot(bx[1], l)) + B.h.z * Mathf.Abs(Vector3.Dot(bx[2], l));
				if (Mathf.Abs(Vector3.Dot(d, l)) >= ra + rb) return false;
			}
			return true;
		}

		// How far, and along which normal, a capsule or sphere must move to leave another shape; false when apart.
		public static bool Penetration(Shape mover, Shape other, out Vector3 normal, out float depth)
		{
			normal = Vector3.zero; depth = 0f;
			if (!Near(mover, other)) return false;
			if (other.box)
			{
				var p = SegmentNearBox(mover.a, mover.b, other);
				var q = ClosestOnBox(other, p);
				float d = (p - q).magnitude;
				if (d > 1e-5f)
				{
					if (d >= mover.r) return false;
					normal = (p - q) / d; depth = mover.r - d;
					return true;
				}
				// The segment itself is inside: leave through the nearest face.
				var l = other.Local(p);
				float best = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float pen = other.h[i] - Mathf.Abs(l[i]);
					if (pen < best) { best = pen; var axis = Vector3.zero; axis[i] = l[i] < 0f ? -1f : 1f; normal = other.q * axis; }
				}
				depth = mover.r + best;
				return true;
			}
			Vector3 c1, c2;
			ClosestSegments(mover.a, mover.b, other.a, other.b, out c1, out c2);
			float dist = (c1 - c2).magnitude, sum = mover.r + other.r;
			if (dist >= sum) return false;
			normal = dist > 1e-5f ? (c1 - c2) / dist : Vector3.up;
			depth = sum - dist;
			return true;
		}

		// Nearest hit in front of the origin within maxDistance. A ray that starts inside the shape does not hit it.
		public static bool Raycast(Shape s, Vector3 o, Vector3 d, float maxDistance, out float t, out Vector3 n)
		{
			t = 0f; n = Vector3.zero;
			var toC = s.c - o;
			float along0 = Vector3.Dot(toC, d), reach = s.Reach;
			if ((toC - d * along0).sqrMagnitude > reach * reach || along0 + reach < 0f || along0 - reach > maxDistance) return false;
			if (s.box)
			{
				Vector3 lo = s.Local(o), ld = Quaternion.Inverse(s.q) * d;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = -1; float sign = 0f;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(ld[i]) < 1e-9f) { if (Mathf.Abs(lo[i]) > s.h[i]) return false; continue; }
					float t1 = (-s.h[i] - lo[i]) / ld[i], t2 = (s.h[i] - lo[i]) / ld[i];
					float sg = -1f;
					if (t1 > t2) { var x = t1; t1 = t2; t2 = x; sg = 1f; }
					if (t1 > tmin) { tmin = t1; axis = i; sign = sg; }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) return false;
				}
				if (axis < 0 || tmin < 0f || tmin > maxDistance) return false;
				var ln = Vector3.zero; ln[axis] = sign;
				t = tmin; n = s.q * ln;
				return true;
			}
			if ((ClosestOnSegment(s.a, s.b, o) - o).sqrMagnitude < s.r * s.r) return false;
			bool found = false;
			t = float.MaxValue;
			float ts;
			if (RaySphere(s.a, s.r, o, d, out ts) && ts < t) { t = ts; found = true; n = (o + d * ts - s.a).normalized; }
			if (RaySphere(s.b, s.r, o, d, out ts) && ts < t) { t = ts; found = true; n = (o + d * ts - s.b).normalized; }
			var axisV = s.b - s.a;
			float len = axisV.magnitude;
			if (len > 1e-6f)
			{
				var u = axisV / len;
				Vector3 m = o - s.a, dp = d - u * Vector3.Dot(d, u), mp = m - u * Vector3.Dot(m, u);
				float A = dp.sqrMagnitude, B = 2f * Vector3.Dot(dp, mp), C = mp.sqrMagnitude - s.r * s.r, disc = B * B - 4f * A * C;
				if (A > 1e-12f && disc >= 0f)
				{
					float tc = (-B - Mathf.Sqrt(disc)) / (2f * A);
					var p = o + d * tc;
					float along = Vector3.Dot(p - s.a, u);
					if (tc >= 0f && along >= 0f && along <= len && tc < t) { t = tc; found = true; n = (p - (s.a + u * along)).normalized; }
				}
			}
			return found && t <= maxDistance;
		}

		static bool RaySphere(Vector3 c, float r, Vector3 o, Vector3 d, out float t)
		{
			t = 0f;
			var m = o - c;
			float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r;
			if (cc > 0f && b > 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			t = -b - Mathf.Sqrt(disc);
			return t >= 0f;
		}
	}
}
