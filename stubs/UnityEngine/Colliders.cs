// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CharacterController and Rigidbody: plain shapes and motion, no real physics engine. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent) { var rb = t.gameObject.GetComponent<Rigidbody>(); if (rb != null) return rb; }
				return null;
			}
		}
		internal bool live { get { return enabledFlag && !destroyed && !go.destroyed && !go.isPrefab && go.activeInHierarchy; } }
		internal virtual Shape GetShape() { return Shape.Sphere(transform.position, 0f); }

		internal static float MaxAbs(float a, float b) { return Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)); }
		// A capsule along local axis 0, 1 or 2 (X, Y, Z), scaled by the transform.
		internal Shape Capsule(Vector3 center, float radius, float height, int direction)
		{
			var s = transform.lossyScale;
			float r = radius * (direction == 0 ? MaxAbs(s.y, s.z) : direction == 1 ? MaxAbs(s.x, s.z) : MaxAbs(s.x, s.y));
			float half = Mathf.Max(0f, height * Mathf.Abs(s[direction]) * 0.5f - r);
			var axis = Vector3.zero; axis[direction] = 1f;
			var c = transform.TransformPoint(center);
			var up = transform.rotation * axis * half;
			return Shape.Capsule(c - up, c + up, r);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Shape GetShape()
		{
			var s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			return Shape.Box(transform.TransformPoint(center), transform.rotation, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Shape GetShape()
		{
			var s = transform.lossyScale;
			return Shape.Sphere(transform.TransformPoint(center), radius * Mathf.Max(MaxAbs(s.x, s.y), Mathf.Abs(s.z)));
		}
	}

	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// <summary>
	/// An upright capsule moved by Move: the motion is cut into steps no longer than half the radius and
	/// after each step the capsule is pushed out of the enabled, non-trigger colliders it overlaps (its
	/// own object and children excepted), which makes it slide along them.
	/// </summary>
	public class CharacterController : Collider
	{
		public float height = 2f, radius = 0.5f;
		public Vector3 center;
		public bool detectCollisions = true;
		[NonSerialized] CollisionFlags flags;

		public bool isGrounded { get { return (flags & CollisionFlags.Below) != 0; } }

		internal override Shape GetShape() { return Capsule(center, radius, height, 1); }

		public CollisionFlags Move(Vector3 motion)
		{
			if (!live) { Engine.Log("CharacterController.Move called on inactive controller"); return CollisionFlags.None; }
			var t = transform;
			Vector3 start = t.position, pos = start;
			var me = GetShape();
			var obstacles = Physics.Live().Where(c => !c.isTrigger && !c.transform.IsChildOf(t)
				&& !(c is CharacterController cc && !cc.detectCollisions)).Select(c => c.GetShape()).ToList();
			flags = CollisionFlags.None;
			int steps = Mathf.Clamp(Mathf.CeilToInt(motion.magnitude / Mathf.Max(0.01f, me.r * 0.5f)), 1, 1000);
			var step = motion / steps;
			for (int i = 0; i < steps; i++)
			{
				pos += step;
				for (int iter = 0; iter < 4; iter++)
				{
					bool pushed = false;
					foreach (var o in obstacles)
					{
						Vector3 n; float depth;
						if (!Geometry.Penetration(me.Moved(pos - start), o, out n, out depth) || depth < 1e-6f) continue;
						pos += n * depth;
						pushed = true;
						flags |= n.y > 0.3f ? CollisionFlags.Below : n.y < -0.3f ? CollisionFlags.Above : CollisionFlags.Sides;
					}
					if (!pushed) break;
				}
			}
			t.position = pos;
			return flags;
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

	/// <summary>
	/// A non-kinematic body gains gravity and its forces each physics step and moves by its velocity
	/// (no rotation). Its own enabled, non-trigger colliders stop it at the first enabled, non-trigger
	/// collider of another object tree in its way, and its velocity is then cleared.
	/// </summary>
	public class Rigidbody : Component
	{
		public float mass = 1f, drag;
		public bool useGravity = true;
		[NonSerialized] public Vector3 velocity;
		bool kinematic;
		[NonSerialized] Vector3 pendingVelocity;

		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; if (value) { velocity = Vector3.zero; pendingVelocity = Vector3.zero; } }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (kinematic) return;
			float m = Mathf.Max(mass, 1e-7f), dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: pendingVelocity += force * (dt / m); break;
				case ForceMode.Acceleration: pendingVelocity += force * dt; break;
				case ForceMode.Impulse: pendingVelocity += force / m; break;
				default: pendingVelocity += force; break;
			}
		}

		internal void Step(float dt, Vector3 start, List<(Collider, Shape)> solids)
		{
			velocity += pendingVelocity;
			pendingVelocity = Vector3.zero;
			if (useGravity) velocity += Physics.gravity * dt;
			if (drag > 0f) velocity *= Mathf.Clamp01(1f - drag * dt);
			var delta = velocity * dt;
			var t = transform;
			var offset = start - t.position;
			var mine = gameObject.GetComponents<Collider>().Cast<Collider>().Where(c => c.live && !c.isTrigger).Select(c => c.GetShape().Moved(offset)).ToList();
			var root = t.root;
			// Colliders already overlapped where the body starts do not hold it.
			var others = solids.Where(x => x.Item1.transform.root != root).Select(x => x.Item2).Where(s => !mine.Any(m => Geometry.Overlap(m, s))).ToList();
			Func<float, bool> blocked = f => mine.Any(m => others.Any(o => Geometry.Overlap(m.Moved(delta * f), o)));
			float frac = 1f;
			if (mine.Count > 0 && others.Count > 0)
			{
				// Samples no further apart than the body's half thickness, so it cannot pass through a wall.
				int n = Mathf.Clamp(Mathf.CeilToInt(delta.magnitude / Mathf.Max(1e-3f, mine.Min(m => m.Thickness))), 1, 1000);
				for (int k = 1; k <= n; k++)
				{
					if (!blocked((float)k / n)) continue;
					float lo = (k - 1f) / n, hi = (float)k / n;
					for (int i = 0; i < 14; i++) { float mid = (lo + hi) * 0.5f; if (blocked(mid)) hi = mid; else lo = mid; }
					frac = lo;
					velocity = Vector3.zero;
					break;
				}
			}
			t.position = start + delta * frac;
		}
	}
}
