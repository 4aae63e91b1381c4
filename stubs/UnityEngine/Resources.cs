/*
 * Unity engine stand-in: Resources, TextAsset and AsyncOperation.
 * Resources.Load("a/b") reads <dataPath>/Resources/a/b.<any extension>, case-insensitively:
 * images give a Texture2D (size from the header), .wav an AudioClip (length from the header),
 * .prefab an inactive template GameObject, anything else a TextAsset. Loaded assets are cached.
 * A .prefab is a plain text file with one line per object: "<path>: <ComponentType>, <ComponentType>";
 * the first line names the root, "#" starts a comment line; "<path> [<tag>]" tags the object. A component may carry the values of its
 * serialized fields, as a Unity prefab does: "<ComponentType>(field=value; field=a|b|c)"; a value of
 * a GameObject, Transform or component field is the path of an object of the prefab ("" the root),
 * a Vector3 "x y z" (Transform(m_LocalPosition=0 0 10) places the object), one of an asset field
 * is loaded from Resources, a blank placeholder where the art is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
	}

	public static class Resources
	{
		static Dictionary<string, List<Object>> cache = new Dictionary<string, List<Object>>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (Object asset in Assets(path))
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true }; }

		internal static void Clear() { cache.Clear(); }

		static List<Object> Assets(string path)
		{
			string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
			List<Object> assets;
			if (cache.TryGetValue(key, out assets)) return assets;
			assets = new List<Object>();
			string dir = Path.Combine(Application.dataPath, "Resources");
			string[] parts = key.Split('/');
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Array.Find(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0],
					d => Path.GetFileName(d).ToLowerInvariant() == parts[i]);
			if (dir != null && Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files)
					if (Path.GetFileNameWithoutExtension(f).ToLowerInvariant() == parts[parts.Length - 1] && Path.GetExtension(f).ToLowerInvariant() != ".meta")
						assets.Add(LoadFile(f));
			}
			cache[key] = assets;
			return assets;
		}

		static Object LoadFile(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			byte[] data = File.ReadAllBytes(file);
			Object asset;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png": case ".jpg": case ".jpeg":
					int w, h;
					ImageSize(data, out w, out h);
					asset = new Texture2D(w, h);
					break;
				case ".wav":
					asset = new AudioClip { m_Length = WavLength(data) };
					break;
				case ".ogg": case ".mp3":
					asset = new AudioClip();
					break;
				case ".prefab":
					asset = Prefab(Encoding.UTF8.GetString(data));
					break;
				default:
					asset = new TextAsset { m_Bytes = data };
					break;
			}
			if (!(asset is GameObject)) asset.m_NameRaw = name;
			return asset;
		}

		static int BE(byte[] d, int i, int n) { int v = 0; for (int k = 0; k < n; k++) v = (v << 8) | d[i + k]; return v; }
		static int LE(byte[] d, int i, int n) { int v = 0; for (int k = n - 1; k >= 0; k--) v = (v << 8) | d[i + k]; return v; }

		static void ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P') { w = BE(d, 16, 4); h = BE(d, 20, 4); return; }
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return;
			for (int i = 2; i + 9 < d.Length;)
			{
				if (d[i] != 0xFF) { i++; continue; }
				int marker = d[i + 1];
				if (marker == 0xFF || marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += marker == 0xFF ? 1 : 2; continue; }
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) { h = BE(d, i + 5, 2); w = BE(d, i + 7, 2); return; }
				i += 2 + BE(d, i + 2, 2);
			}
		}

		static float WavLength(byte[] d)
		{
			int byteRate = 0;
			for (int i = 12; i + 8 <= d.Length;)
			{
				string id = Encoding.ASCII.GetString(d, i, 4);
				int size = LE(d, i + 4, 4);
				if (id == "fmt " && i + 20 <= d.Length) byteRate = LE(d, i + 16, 4);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
				i += 8 + size + (size & 1);
			}
			return 0f;
		}

		// The template lives outside the scene: inactive, not found by Find, no messages.
		static GameObject Prefab(string text)
		{
			GameObject root = null;
			Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
			List<KeyValuePair<Component, string>> values = new List<KeyValuePair<Component, string>>();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				int colon = line.IndexOf(':');
				string path = (colon < 0 ? line : line.Substring(0, colon)).Trim().Trim('/'), tag = null;
				int bracket = path.IndexOf('[');
				if (bracket > 0) { tag = path.Substring(bracket + 1).TrimEnd(']'); path = path.Substring(0, bracket).Trim(); }
				GameObject go;
				if (root == null)
				{
					go = root = new GameObject(path, false);
					root.m_ActiveSelf = false;
				}
				else
				{
					if (path.StartsWith(root.m_NameRaw + "/")) path = path.Substring(root.m_NameRaw.Length + 1);
					go = root;
					string sofar = "";
					foreach (string part in path.Split('/'))
					{
						sofar += "/" + part;
						GameObject next;
						if (!byPath.TryGetValue(sofar, out next))
						{
							byPath[sofar] = next = new GameObject(part, false);
							next.transform.m_Parent = go.transform;
							go.transform.m_Children.Add(next.transform);
						}
						go = next;
					}
				}
				if (tag != null) go.m_Tag = tag;
				if (colon < 0) continue;
				foreach (string token in SplitTop(line.Substring(colon + 1)))
				{
					int open = token.IndexOf('(');
					string typeName = (open < 0 ? token : token.Substring(0, open)).Trim();
					if (typeName.Length == 0) continue;
					Type t = Engine.FindType(typeName);
					if (t == null) { Debug.LogWarning("Prefab " + root.m_NameRaw + ": no component type " + typeName); continue; }
					Component c = go.AddComponentInternal(t, false);
					if (open >= 0) values.Add(new KeyValuePair<Component, string>(c, token.Substring(open + 1).TrimEnd().TrimEnd(')')));
				}
			}
			// field values are set once every object of the prefab exists, so they may point to any
			foreach (KeyValuePair<Component, string> v in values)
				foreach (string assignment in v.Value.Split(';'))
				{
					int eq = assignment.IndexOf('=');
					if (eq < 0) continue;
					string fieldName = assignment.Substring(0, eq).Trim();
					FieldInfo f = v.Key.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f == null) { Debug.LogWarning("Prefab " + root.m_NameRaw + ": no field " + fieldName + " in " + v.Key.GetType().Name); continue; }
					string value = assignment.Substring(eq + 1).Trim();
					if (f.FieldType.IsArray)
					{
						string[] parts = value.Split('|');
						Array a = Array.CreateInstance(f.FieldType.GetElementType(), parts.Length);
						for (int i = 0; i < parts.Length; i++) a.SetValue(FieldValue(f.FieldType.GetElementType(), parts[i].Trim(), root, byPath), i);
						f.SetValue(v.Key, a);
					}
					else f.SetValue(v.Key, FieldValue(f.FieldType, value, root, byPath));
				}
			return root;
		}

		// the component list of a prefab line, split at the commas outside parentheses
		static List<string> SplitTop(string list)
		{
			List<string> tokens = new List<string>();
			int depth = 0, start = 0;
			for (int i = 0; i <= list.Length; i++)
			{
				if (i == list.Length || (list[i] == ',' && depth == 0)) { tokens.Add(list.Substring(start, i - start)); start = i + 1; }
				else if (list[i] == '(') depth++;
				else if (list[i] == ')') depth--;
			}
			return tokens;
		}

		static object FieldValue(Type type, string value, GameObject root, Dictionary<string, GameObject> byPath)
		{
			if (type == typeof(string)) return value;
			if (type.IsEnum) return Enum.Parse(type, value);
			if (type.IsPrimitive) return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
			if (type == typeof(Vector3))
			{
				float[] xyz = Array.ConvertAll(value.Split(' '), n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture));
				return new Vector3(xyz[0], xyz[1], xyz[2]);
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go;
				if (value.StartsWith(root.m_NameRaw + "/")) value = value.Substring(root.m_NameRaw.Length + 1);
				if (value.Length == 0 || value == root.m_NameRaw) go = root;
				else if (!byPath.TryGetValue("/" + value.Trim('/'), out go)) return null;
				return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
			}
			Object asset = Load(value, type);
			if (asset == null && type.GetConstructor(Type.EmptyTypes) != null)
			{
				asset = (Object)Activator.CreateInstance(type);
				asset.m_NameRaw = value;
			}
			return asset;
		}
	}
}
