// Stand-in for the Unity engine's renderers, materials, shaders, textures and render settings: state only, nothing draws.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled = true;
		public Material material
		{
			// Unity copies the shared material for each renderer on first read; this stub returns
			// the stored one, so changes reach all its holders.
			get { if (m_Material == null) m_Material = new Material((Shader)null); return m_Material; }
			set { m_Material = value; }
		}
		// Seen when enabled, active and in front of the main camera inside the screen.
		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				return enabled && gameObject.activeInHierarchy && cam != null && cam.Sees(transform.position);
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public bool useWorldSpace = true;
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1f, endWidth = 1f;

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { System.Array.Resize(ref m_Positions, count); }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3[] positions { get { return (Vector3[])m_Positions.Clone(); } }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity returns null for an unknown shader; this stub never does.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public static class RenderSettings
	{
		public static Material skybox = new Material(Shader.Find("Skybox/6 Sided"));
	}
}
