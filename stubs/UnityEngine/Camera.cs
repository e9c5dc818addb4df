// Stand-in for UnityEngine's Camera: a perspective projection over the whole screen, for rays and screen points; nothing is drawn. Not Unity.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f;
		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (var g in Engine.Objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy)
						foreach (var c in g.components)
							if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
				return null;
			}
		}
		[Obsolete("use Camera.main instead.")] public static Camera mainCamera { get { return main; } }

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// Camera space: +Z ahead, +X right, +Y up; the transform's scale is not used.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Mathf.Abs(l.z) < 1e-7f ? 1e-7f : l.z, th = TanHalf;
			return new Vector3(0.5f + 0.5f * l.x / (z * th * aspect), 0.5f + 0.5f * l.y / (z * th), l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		/// <summary>The ray starts on the near clip plane, as Unity's does.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			float th = TanHalf;
			var local = new Vector3((position.x * 2f - 1f) * th * aspect, (position.y * 2f - 1f) * th, 1f);
			var dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}
	}
}
