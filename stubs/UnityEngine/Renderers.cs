// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer, TrailRenderer and TextMesh: they keep their settings and materials; nothing is drawn. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Copies of a renderer share its sharedMaterials; reading material or materials first swaps each
	/// shared material for a copy that belongs to this renderer alone, as Unity does.
	/// </summary>
	public class Renderer : Component
	{
		bool enabledFlag = true;
		Material[] shared = new Material[0];
		[NonSerialized] List<Material> owned = new List<Material>();

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; else shared = (Material[])shared.Clone(); shared[0] = value; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		public Material material
		{
			get { return shared.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < shared.Length; i++) Own(i); return (Material[])shared.Clone(); }
			set { sharedMaterials = value; }
		}

		Material Own(int i)
		{
			var m = shared[i];
			if (m == null || owned.Contains(m)) return m;
			var copy = new Material(m) { name = m.name + " (Instance)" };
			owned.Add(copy);
			shared[i] = copy;
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}
}
