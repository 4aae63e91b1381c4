/*
 * Unity engine stand-in: rendering holders. Nothing is drawn here; renderers, materials,
 * textures, meshes, lights and particles keep the values the code sets and reads.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = new Material[0];

		public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; } }
		// The renderer's own copies: at first use each material that another renderer or the code
		// holds is replaced by a copy that this renderer owns (a default one where none is set).
		public Material material { get { return materials[0]; } set { sharedMaterial = value; } }
		public Material[] materials
		{
			get
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				for (int i = 0; i < m_Materials.Length; i++)
					if (m_Materials[i] == null || m_Materials[i].m_Owner != this)
						m_Materials[i] = new Material(m_Materials[i] ?? new Material(Shader.Find("Diffuse"))) { m_Owner = this };
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); }
		}

		// From the mesh's vertices when there is one, else a unit box scaled by the transform.
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Mesh mesh = mf != null ? mf.m_Mesh : this is SkinnedMeshRenderer ? ((SkinnedMeshRenderer)this).sharedMesh : null;
				if (mesh == null || mesh.vertices.Length == 0) return new Bounds(transform.position, Abs(transform.lossyScale));
				Vector3 lo = Vector3.one * float.MaxValue, hi = Vector3.one * float.MinValue;
				foreach (Vector3 v in mesh.vertices)
				{
					Vector3 p = transform.TransformPoint(v);
					lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
					hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

	public class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			// Any name is answered, with a new Shader made at its first request, where Unity's
			// Shader.Find returns null for a shader it cannot find.
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { m_NameRaw = name };
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Shader shader;
		public int renderQueue = 2000;
		internal Renderer m_Owner;

		public Material(Shader shader) { this.shader = shader; m_NameRaw = shader != null ? shader.name : ""; }
		internal Material(Material source)
		{
			shader = source.shader; renderQueue = source.renderQueue;
			m_Props = new Dictionary<string, object>(source.m_Props);
			m_NameRaw = source.name + " (Instance)";
		}
		internal override Object Clone() { return new Material(this) { m_NameRaw = name + "(Clone)" }; }

		T Get<T>(string name, T fallback) { object v; return m_Props.TryGetValue(name, out v) ? (T)v : fallback; }

		// the usual properties of the built-in shaders, and whatever was set
		public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex" || m_Props.ContainsKey(propertyName); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTexture(string propertyName, Texture texture) { m_Props[propertyName] = texture; }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { m_Props["_MainTex_Scale"] = value; } }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Props[propertyName + "_Offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_Offset", Vector2.zero); }
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		/// <summary>
		/// The format and mipmap arguments are ignored, so pixels keep full float colours, values
		/// outside 0..1 included, where Unity stores them in the given format (8 bits a channel,
		/// clamped, for RGBA32) and GetPixel reads back that stored value.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		Color[] Pixels { get { return m_Pixels ?? (m_Pixels = new Color[m_Width * m_Height]); } }
		internal override Object Clone() { Texture2D t = (Texture2D)base.Clone(); t.m_Pixels = m_Pixels == null ? null : (Color[])m_Pixels.Clone(); return t; }

		public Color GetPixel(int x, int y)
		{
			// Coordinates outside the texture are always clamped here, whatever wrapMode says,
			// where Unity repeats them when the wrap mode is Repeat.
			x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Width == 0 || m_Height == 0 ? new Color(0, 0, 0, 0) : Pixels[y * m_Width + x];
		}
		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (x + i < m_Width && y + j < m_Height && j * blockWidth + i < colors.Length) Pixels[(y + j) * m_Width + x + i] = colors[j * blockWidth + i];
		}
		// Nothing is rendered here: the screen reads as black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width, h = (int)source.height;
			Color[] black = new Color[w * h];
			for (int i = 0; i < black.Length; i++) black[i] = Color.black;
			SetPixels(destX, destY, w, h, black);
		}
		public void Apply() { }

		// Packs the textures into this one, resized to the smallest power-of-two size up to
		// maximumAtlasSize a side that holds them in rows (all scaled down by halves while none
		// does), and gives where each went, in texture coordinates.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
		{
			int[] order = Enumerable.Range(0, textures.Length).OrderByDescending(i => textures[i].height).ToArray();
			for (float scale = 1f; ; scale *= 0.5f)
				for (int n = 0; 1 << ((n + 1) / 2) <= maximumAtlasSize; n++)
				{
					int w = 1 << ((n + 1) / 2), h = 1 << (n / 2);
					int[] xs = new int[textures.Length], ys = new int[textures.Length], ws = new int[textures.Length], hs = new int[textures.Length];
					int x = 0, y = 0, row = 0;
					bool fits = true;
					foreach (int i in order)
					{
						ws[i] = Mathf.CeilToInt(textures[i].width * scale); hs[i] = Mathf.CeilToInt(textures[i].height * scale);
						if (x > 0 && x + ws[i] > w) { x = 0; y += row + padding; row = 0; }
						xs[i] = x; ys[i] = y;
						x += ws[i] + padding; row = Math.Max(row, hs[i]);
						if (ws[i] > w || y + hs[i] > h) { fits = false; break; }
					}
					if (!fits) continue;
					m_Width = w; m_Height = h; m_Pixels = null;
					Rect[] rects = new Rect[textures.Length];
					for (int i = 0; i < textures.Length; i++)
					{
						for (int j = 0; j < hs[i]; j++)
							for (int k = 0; k < ws[i]; k++) Pixels[(ys[i] + j) * w + xs[i] + k] = textures[i].GetPixel((int)(k / scale), (int)(j / scale));
						rects[i] = new Rect((float)xs[i] / w, (float)ys[i] / h, (float)ws[i] / w, (float)hs[i] / h);
					}
					return rects;
				}
		}

		// RGBA, 8 bits a channel, rows from the top
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = m_Height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < m_Width; x++)
					{
						Color c = GetPixel(x, y);
						foreach (float f in new[] { c.r, c.g, c.b, c.a }) z.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255));
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(ihdr, m_Width);
			BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), m_Height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.AsSpan(4).ToArray().Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(head, 0, 8); s.Write(data, 0, data.Length);
			byte[] tail = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(tail, ~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		/// <summary>
		/// Unlike vertices, these are plain fields: an array read from them is the mesh's own, so
		/// changing its elements changes the mesh, where Unity's getters return copies.
		/// </summary>
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public int vertexCount { get { return m_Vertices.Length; } }
		internal Bounds m_Bounds;

		public void Clear() { m_Vertices = normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; triangles = new int[0]; }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Vector3 lo = m_Vertices[0], hi = m_Vertices[0];
			foreach (Vector3 v in m_Vertices)
			{
				lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
				hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
			}
			m_Bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		// area-weighted face normals summed per vertex
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public sealed class MeshFilter : Component
	{
		internal Mesh m_Mesh;
		/// <summary>
		/// The getter hands back the held mesh itself, where Unity's MeshFilter.mesh makes a
		/// duplicate of an assigned mesh at first use and returns that.
		/// </summary>
		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
	}

	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f, range = 10f, spotAngle = 30f;
	}

	public sealed class Font : Object { }

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;

		// a new scene's settings
		internal static void Reset() { ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); fog = false; fogColor = new Color(0.5f, 0.5f, 0.5f, 1f); fogDensity = 0.01f; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		// gizmos show in the editor only
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public sealed class ParticleEmitter : Component { public bool emit = true; }

	public sealed class ParticleSystem : Component
	{
		[NonSerialized] internal bool m_Playing;
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}

	public class Cloth : Component { public Vector3 externalAcceleration; }
	public sealed class SkinnedCloth : Cloth { }

	public struct LayerMask
	{
		static List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// the built-in layers, and the project's own from 8 on, numbered as first asked for
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			if (i >= 0 && layerName.Length > 0) return i;
			if (names.Count >= 32) return -1;
			// Any name not yet known, the empty string included, is given the next index here,
			// where Unity returns -1 for a layer name not set up in the project.
			names.Add(layerName);
			return names.Count - 1;
		}
	}
}
