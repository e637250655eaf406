// Stands in for the engine's asset types (Texture, Texture2D, Sprite, AudioClip, Font, Material, TextAsset),
// Resources and AssetBundle.
// Resources.Load reads files under EngineLoop.ResourcesPath (002_GaltaRio/Resources): a path without extension;
// .png/.jpg/.jpeg load as Texture2D (or Sprite when asked for one), anything else as TextAsset.
// AssetBundle, plainest form: the bundle's bytes are a zip archive; each entry is an asset named after the entry
// (without folder and extension): .png/.jpg as Texture2D, .prefab as a GameObject prefab whose entry text lists one
// component type name a line (first line may be "name: <GameObject name>"), anything else as TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum SpriteMeshType { FullRect = 0 }

	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
	}

	public class Texture2D : Texture
	{
		private Color[] m_pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		internal Texture2D() { }
		private Color[] Pixels => m_pixels ??= Enumerable.Repeat(Color.white, Math.Max(0, width * height)).ToArray();

		/// <summary>Reads the size from a PNG or JPEG header; the pixels stay blank.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length)
				{
					if (data[i] != 0xFF) return false;
					byte marker = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) { height = (data[i + 5] << 8) | data[i + 6]; width = (data[i + 7] << 8) | data[i + 8]; break; }
					i += 2 + len;
				}
			}
			else return false;
			m_pixels = null;
			return true;
		}
		/// <summary>
		/// Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps or
		/// repeats them by the texture's wrap mode, which is Repeat by default.
		/// </summary>
		public Color GetPixel(int x, int y) { return Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color; }
		/// <summary>
		/// Nothing is uploaded, since there is no GPU copy; SetPixel changes are already visible to
		/// GetPixel.
		/// </summary>
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		/// <summary>
		/// The rect, pivot and pixelsPerUnit are ignored: the sprite keeps only the texture and its
		/// name, unlike Unity, which builds the sprite's area from them.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, name = texture != null ? texture.name : string.Empty };
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			return Create(texture, rect, pivot, pixelsPerUnit);
		}
	}

	public class AudioClip : Object
	{
		/// <summary>A blank clip (no sound data is kept).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public struct CharacterInfo
	{
		public int index;
		public int size;
		public int advance;
	}

	/// <summary>No glyphs here: every character advances 0.55 of the font size (rounded).</summary>
	public class Font : Object
	{
		public int fontSize { get; set; } = 14;
		public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
		{
			int s = size > 0 ? size : fontSize;
			info = new CharacterInfo { index = ch, size = s, advance = Mathf.RoundToInt(s * 0.55f) };
			return true;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		public Material() { }
		public Color GetColor(string name) { return m_colors.TryGetValue(name, out var c) ? c : Color.white; }
		public void SetColor(string name, Color color) { m_colors[name] = color; }
	}

	public class TextAsset : Object
	{
		private readonly byte[] m_bytes;
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? string.Empty); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public override string ToString() { return text; }
	}

	internal static class AssetReader
	{
		public static Object FromBytes(string fileName, byte[] bytes, Type wanted)
		{
			var ext = Path.GetExtension(fileName).ToLowerInvariant();
			var name = Path.GetFileNameWithoutExtension(fileName);
			Object asset;
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
			{
				var tex = new Texture2D(2, 2) { name = name };
				tex.LoadImage(bytes);
				asset = wanted == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : (Object)tex;
			}
			else if (ext == ".prefab") asset = MakePrefab(name, Encoding.UTF8.GetString(bytes));
			else asset = new TextAsset(bytes);
			asset.name = name;
			return asset;
		}

		private static GameObject MakePrefab(string name, string spec)
		{
			var go = new GameObject(name);
			go.m_isAsset = true;
			foreach (var raw in spec.Split('\n'))
			{
				var line = raw.Trim();
				if (line.Length == 0) continue;
				if (line.StartsWith("name:")) { go.name = line.Substring(5).Trim(); continue; }
				var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line, false)).FirstOrDefault(t => t != null)
					?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } }).FirstOrDefault(t => t.Name == line && typeof(Component).IsAssignableFrom(t));
				if (type == null) Debug.LogError("AssetBundle prefab " + name + ": no component type " + line);
				else go.AddComponent(type);
			}
			return go;
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			var full = Path.Combine(EngineLoop.ResourcesPath, path.Replace('/', Path.DirectorySeparatorChar));
			var dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)).OrderBy(f => f).FirstOrDefault();
			if (file == null) return null;
			var asset = AssetReader.FromBytes(file, File.ReadAllBytes(file), systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return EngineLoop.FindObjects(typeof(T), true).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return EngineLoop.FindObjects(type, true).ToArray(); }
	}

	public class AssetBundle : Object
	{
		private readonly List<Object> m_assets = new List<Object>();

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try
			{
				var bundle = new AssetBundle();
				using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
					foreach (var entry in zip.Entries.Where(e => e.Name.Length > 0))
					{
						using var s = entry.Open();
						var ms = new MemoryStream();
						s.CopyTo(ms);
						bundle.m_assets.Add(AssetReader.FromBytes(entry.Name, ms.ToArray(), typeof(Object)));
					}
				return bundle;
			}
			catch (InvalidDataException)
			{
				Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
				return null;
			}
		}
		public Object[] LoadAllAssets() { return m_assets.ToArray(); }
	}
}
