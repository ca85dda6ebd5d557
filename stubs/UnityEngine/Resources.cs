// Stand-in for the Unity 4 engine's Resources (files under Resources/ beside the running program:
// `.prefab` views written as plain JSON, `.json`/`.txt` text assets, blank `.png` textures and blank
// `.wav` clips), its view instantiation, and PlayerPrefs kept in a file outside the checkout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Reads assets from a Resources folder beside the running program, taking the first file whose
	/// name matches the path with any extension. Each result is cached by path, misses included,
	/// until UnloadUnusedAssets clears the cache. Prefab files are JSON views that ViewLoader turns
	/// into object trees. PlayerPrefs lives in a JSON file that is rewritten on every change.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>The asset at `path` (no extension) if it is of `type`; null when there is none.</summary>
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (!cache.TryGetValue(path, out asset))
			{
				string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				asset = file == null ? null : Read(file);
				if (asset != null) asset.name = Path.GetFileName(path);
				cache[path] = asset;
			}
			return asset != null && type.IsInstanceOfType(asset) ? asset : null;
		}

		static Object Read(string file)
		{
			switch (Path.GetExtension(file))
			{
				case ".prefab":
					return new GameObject("", false) { view = JsonDocument.Parse(File.ReadAllText(file)).RootElement };
				case ".json":
				case ".txt":
					return new TextAsset { text = File.ReadAllText(file) };
				case ".png":
					return new Texture();
				case ".wav":
					return new AudioClip();
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns nothing, where Unity returns an AsyncOperation, and drops every cached entry at
		/// once, so each later Load reads its file again and gives a new object.
		/// </summary>
		public static void UnloadUnusedAssets() { cache.Clear(); }
	}

	/// <summary>
	/// Builds a live object tree from a view: `name`, `active`, `tag`, `position`, `rotation` (z
	/// degrees), `scale`, `components` [{`type`, fields…}] and `children`. A field reads by its
	/// declared type; objects, transforms and components are paths inside the view ("" the root).
	/// </summary>
	internal static class ViewLoader
	{
		static Dictionary<string, Type> types;

		internal static GameObject Build(JsonElement view)
		{
			var pending = new List<(Component, JsonElement)>();
			GameObject root = Create(view, null, pending);
			// Animations first, so that clip names resolve in the other fields.
			foreach (var p in pending.OrderBy(p => p.Item1 is Animation ? 0 : 1)) SetFields(p.Item1, p.Item2, root);
			EngineHost.Wake(root);
			return root;
		}

		static GameObject Create(JsonElement node, GameObject parent, List<(Component, JsonElement)> pending)
		{
			JsonElement v;
			GameObject go = new GameObject(node.TryGetProperty("name", out v) ? v.GetString() : "GameObject", parent == null);
			if (parent != null)
			{
				go.transform.mParent = parent.transform;
				parent.transform.children.Add(go.transform);
			}
			if (node.TryGetProperty("active", out v)) go.activeFlag = v.GetBoolean();
			if (node.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (node.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
			if (node.TryGetProperty("rotation", out v)) go.transform.localRotation = Quaternion.Euler(0, 0, v.GetSingle());
			if (node.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), null);
			if (node.TryGetProperty("components", out v))
				foreach (JsonElement c in v.EnumerateArray())
					pending.Add((go.AddRaw(TypeNamed(c.GetProperty("type").GetString())), c));
			if (node.TryGetProperty("children", out v))
				foreach (JsonElement c in v.EnumerateArray()) Create(c, go, pending);
			return go;
		}

		static Type TypeNamed(string name)
		{
			if (types == null)
			{
				types = new Dictionary<string, Type>();
				foreach (Type t in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()))
					if (typeof(Component).IsAssignableFrom(t) && (t.Namespace == null || t.Namespace == "UnityEngine")) types[t.Name] = t;
			}
			Type type;
			if (!types.TryGetValue(name, out type)) throw new InvalidDataException("No component type " + name);
			return type;
		}

		static void SetFields(object target, JsonElement node, GameObject root)
		{
			foreach (JsonProperty p in node.EnumerateObject())
			{
				if (p.Name == "type") continue;
				// "type" names the component, so a member called type is written "type_".
				string name = p.Name == "type_" ? "type" : p.Name;
				Type t = target.GetType();
				var field = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				if (field != null) { field.SetValue(target, Convert(p.Value, field.FieldType, root)); continue; }
				var prop = t.GetProperty(name);
				if (prop == null) throw new InvalidDataException(t.Name + " has no member " + name);
				prop.SetValue(target, Convert(p.Value, prop.PropertyType, root));
			}
		}

		static object Convert(JsonElement v, Type type, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(string)) return v.GetString();
			if (type == typeof(int)) return v.GetInt32();
			if (type == typeof(float)) return v.GetSingle();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
			if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
			{
				float[] f = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
				if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
				if (type == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
				return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
				foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, item, root));
				if (!type.IsArray) return list;
				Array array = Array.CreateInstance(item, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if (type == typeof(AnimationClip) && v.ValueKind == JsonValueKind.String)
				return EngineHost.Tree(root, false).SelectMany(g => g.components.OfType<Animation>()).SelectMany(a => a.clips).First(c => c.name == v.GetString());
			if (v.ValueKind == JsonValueKind.String && (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)))
			{
				GameObject go = At(root, v.GetString());
				return type == typeof(GameObject) ? go : (object)go.GetComponent(type) ?? throw new InvalidDataException(v.GetString() + " has no " + type.Name);
			}
			if (v.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(type)) return Resources.Load(v.GetString(), type);
			object obj = Activator.CreateInstance(type);
			SetFields(obj, v, root);
			return obj;
		}

		static GameObject At(GameObject root, string path)
		{
			GameObject go = root;
			foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
				go = go.transform.children.Select(c => c.gameObject).FirstOrDefault(c => c.name == part) ?? throw new InvalidDataException("No object " + path + " in " + root.name);
			return go;
		}
	}

	/// <summary>Saved at once in a file outside the checkout (PLAYERPREFS_FILE, else the user's config folder).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(path)
					? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "playerprefs.json") : path;
			}
		}

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}

		/// <summary>Forgets what was read, so the next read comes from the file again (a restart).</summary>
		public static void Reload() { values = null; }

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			// Every set rewrites the whole file at once, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save or quit.
			Save();
		}

		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value); }

		public static string GetString(string key, string defaultValue)
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteAll()
		{
			Values.Clear();
			// Clearing is written to the file straight away too, not kept in memory until a save.
			Save();
		}
	}
}
