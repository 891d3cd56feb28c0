// Stand-in for Unity's rendering types. Nothing is drawn: renderers, materials and textures keep
// the values the game sets so that the game's logic and the host's look can read them.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's rendering classes as plain data holders: nothing is drawn, and property ids
	/// are numbered 1, 2, 3 in order of first request. A renderer copies its materials the first
	/// time material or materials is read.
	/// </summary>
	public static class Shader
	{
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

		public static int PropertyToID(string name)
		{
			lock (s_Ids)
			{
				if (!s_Ids.TryGetValue(name, out int id))
					s_Ids[name] = id = s_Ids.Count + 1;
				return id;
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();

		public Texture mainTexture;

		public Material()
		{
			m_Colors[Shader.PropertyToID("_Color")] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			foreach (var pair in source.m_Colors)
				m_Colors[pair.Key] = pair.Value;
		}

		public Color color
		{
			get { return GetColor(Shader.PropertyToID("_Color")); }
			set { SetColor(Shader.PropertyToID("_Color"), value); }
		}

		public Color GetColor(int nameID)
		{
			return m_Colors.TryGetValue(nameID, out Color c) ? c : Color.clear;
		}

		public void SetColor(int nameID, Color color)
		{
			m_Colors[nameID] = color;
		}

		public bool HasProperty(string propertyName)
		{
			// Every material answers true for _MainTex here, whatever its shader. In Unity the
			// answer depends on the shader.
			return propertyName == "_MainTex" || m_Colors.ContainsKey(Shader.PropertyToID(propertyName));
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// The format and mipmap arguments are dropped here, while Unity's constructor uses them.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		Material[] m_Materials = { new Material() };
		bool m_Instanced;

		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new[] { value }; m_Instanced = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); m_Instanced = false; }
		}

		// The first access gives this renderer its own copies, as Unity does.
		public Material material
		{
			get { return materials.Length > 0 ? m_Materials[0] : null; }
			set { sharedMaterial = value; m_Instanced = true; }
		}

		public Material[] materials
		{
			get
			{
				if (!m_Instanced)
				{
					for (int i = 0; i < m_Materials.Length; i++)
						if (m_Materials[i] != null)
							m_Materials[i] = new Material(m_Materials[i]);
					m_Instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set
			{
				m_Materials = (Material[])value.Clone();
				m_Instanced = true;
			}
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			m_Materials = (Material[])((Renderer)source).m_Materials.Clone();
			m_Instanced = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public class LineRenderer : Renderer
	{
	}

	public class LensFlare : Behaviour
	{
		public float brightness;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class TextAsset : Object
	{
		public TextAsset(string text, byte[] bytes)
		{
			this.text = text;
			this.bytes = bytes;
		}

		public string text { get; private set; }
		public byte[] bytes { get; private set; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T();
		}
	}

	// Nothing is downloaded and no image is decoded: the request is done at once.
	public class WWW
	{
		public WWW(string url)
		{
		}

		public bool isDone
		{
			get { return true; }
		}

		public void LoadImageIntoTexture(Texture2D texture)
		{
		}
	}
}
