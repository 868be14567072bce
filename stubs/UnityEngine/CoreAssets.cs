// Stand-in for the game's asset database (Unity engine and Addressables content): assets by key read from
// the data folder and data/catalog.txt; any other key gives a blank asset or a blank prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class EngineAssets
	{
		static string s_dataFolder = Path.Combine(AppContext.BaseDirectory, "data");
		static List<KeyValuePair<string, string>> s_types;
		static Dictionary<string, string> s_prefabRoots;
		static Dictionary<string, List<string>> s_labels;
		static List<KeyValuePair<string, string>> s_lacks;
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly Dictionary<Type, ScriptableObject> s_scriptables = new Dictionary<Type, ScriptableObject>();
		static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

		/// <summary>What a scene or prefab holds beyond blank content, applied once when the prefab is made (the host's).</summary>
		public static Action<string, GameObject> PrefabMade;

		public static string DataFolder
		{
			get { return s_dataFolder; }
			set { s_dataFolder = value; s_types = null; s_cache.Clear(); s_scriptables.Clear(); s_prefabs.Clear(); }
		}

		static void ReadCatalog()
		{
			if (s_types != null) return;
			s_types = new List<KeyValuePair<string, string>>();
			s_prefabRoots = new Dictionary<string, string>();
			s_labels = new Dictionary<string, List<string>>();
			s_lacks = new List<KeyValuePair<string, string>>();
			string path = Path.Combine(s_dataFolder, "catalog.txt");
			if (!File.Exists(path)) return;
			foreach (string raw in File.ReadAllLines(path))
			{
				string[] w = raw.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length < 2 || w[0].StartsWith("#")) continue;
				if (w[0] == "prefab" && w.Length >= 3) s_prefabRoots[w[1]] = w[2];
				else if (w[0] == "label") s_labels[w[1]] = w.Skip(2).ToList();
				else if (w[0] == "lacks" && w.Length >= 3) s_lacks.Add(new KeyValuePair<string, string>(w[1], w[2]));
				else s_types.Add(new KeyValuePair<string, string>(w[0], w[1]));
			}
		}

		static bool Matches(string pattern, string key)
		{
			if (!pattern.Contains("*")) return pattern == key;
			string[] parts = pattern.Split('*');
			if (!key.StartsWith(parts[0]) || !key.EndsWith(parts[parts.Length - 1])) return false;
			int at = parts[0].Length;
			for (int i = 1; i < parts.Length - 1; i++)
			{
				at = key.IndexOf(parts[i], at);
				if (at < 0) return false;
				at += parts[i].Length;
			}
			return at <= key.Length - parts[parts.Length - 1].Length;
		}

		public static Type FindType(string name, Type baseType)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetTypes().FirstOrDefault(x => x.Name == name && baseType.IsAssignableFrom(x) && !x.IsAbstract);
				if (t != null) return t;
			}
			return null;
		}

		static string DataFile(string key)
		{
			string dir = Path.GetDirectoryName(Path.Combine(s_dataFolder, key));
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(key);
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name);
		}

		/// <summary>Whether the root of the prefab of a key goes without a component type (data/catalog.txt).</summary>
		public static bool Lacks(string prefabKey, Type type)
		{
			if (prefabKey == null) return false;
			ReadCatalog();
			return s_lacks.Exists(l => l.Value == type.Name && Matches(l.Key, prefabKey));
		}

		/// <summary>The keys a label names (data/catalog.txt).</summary>
		public static List<string> LabelKeys(string label)
		{
			ReadCatalog();
			return s_labels.TryGetValue(label, out List<string> keys) ? keys : null;
		}

		/// <summary>An asset by key: a data file (text or a ScriptableObject), a catalog type, or a blank prefab.</summary>
		public static Object Load(string key, Type type)
		{
			ReadCatalog();
			type = type ?? typeof(Object);
			string cacheKey = key + "|" + type.FullName;
			if (s_cache.TryGetValue(cacheKey, out Object cached) && cached) return cached;
			Object asset = Create(key, type);
			s_cache[cacheKey] = asset;
			return asset;
		}

		static Object Create(string key, Type type)
		{
			string name = key.Contains("/") ? key.Substring(key.LastIndexOf('/') + 1) : key;
			string file = DataFile(key);
			Type catalogType = null;
			foreach (KeyValuePair<string, string> entry in s_types)
				if (Matches(entry.Key, key)) { catalogType = FindType(entry.Value, typeof(Object)); break; }
			if (catalogType != null && !type.IsAssignableFrom(catalogType)) catalogType = null;
			Type wanted = catalogType ?? type;
			if (file != null && typeof(ScriptableObject).IsAssignableFrom(wanted) && !wanted.IsAbstract)
				return ReadScriptable(wanted, File.ReadAllText(file), name);
			if (file != null && wanted.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllText(file)) { name = name };
			// Where Unity's Resources.Load gives null for a path with no asset, any key here with
			// no data file and no catalog type falls through to a blank prefab, a component on
			// one, or a blank object named after the key's last segment.
			if (wanted == typeof(Object) || wanted == typeof(GameObject)) return BuildPrefab(key, name);
			if (typeof(Component).IsAssignableFrom(wanted))
			{
				GameObject prefab = BuildPrefab(key, name);
				return prefab.GetComponent(wanted);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(wanted)) return wanted.IsAbstract ? null : LoadScriptable(wanted);
			if (wanted.IsAbstract) return null;
			Object blank = (Object)Activator.CreateInstance(wanted, true);
			blank.name = name;
			return blank;
		}

		/// <summary>A blank prefab named after the key, holding the script whose class the key's last segment
		/// (or the catalog) names.</summary>
		static GameObject BuildPrefab(string key, string name)
		{
			if (s_prefabs.TryGetValue(key, out GameObject built) && built) return built;
			GameObject prefab = EngineLoop.CreatePrefab(name);
			s_prefabs[key] = prefab;
			prefab.m_prefabKey = key;
			Type root = s_prefabRoots.TryGetValue(key, out string className) ? FindType(className, typeof(MonoBehaviour)) : FindType(name, typeof(MonoBehaviour));
			if (root != null && root.Assembly != typeof(Object).Assembly) prefab.AddComponent(root);
			PrefabMade?.Invoke(key, prefab);
			return prefab;
		}

		/// <summary>A scene: "Empty" is empty; any other gets one root built like a prefab of that name.</summary>
		public static GameObject BuildSceneRoot(string sceneName)
		{
			// Unlike a Unity scene, which loads the objects saved in it, every scene here except
			// "Empty" yields one clone of a blank prefab named after the scene.
			if (sceneName == "Empty") return null;
			ReadCatalog();
			GameObject prefab = BuildPrefab(sceneName, sceneName);
			GameObject root = (GameObject)Object.Instantiate(prefab);
			root.name = sceneName;
			return root;
		}

		/// <summary>The ScriptableObject asset of a type: data/&lt;Type&gt;.json when it exists, else blank.</summary>
		public static ScriptableObject LoadScriptable(Type type)
		{
			if (s_scriptables.TryGetValue(type, out ScriptableObject so)) return so;
			string file = Path.Combine(s_dataFolder, type.Name + ".json");
			so = ReadScriptable(type, File.Exists(file) ? File.ReadAllText(file) : "{}", type.Name);
			s_scriptables[type] = so;
			return so;
		}

		static ScriptableObject ReadScriptable(Type type, string json, string name)
		{
			ScriptableObject so = ScriptableObject.CreateInstance(type);
			so.name = name;
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
				Fill(so, doc.RootElement);
			BlankContent.FillObject(so, null, 0);
			return so;
		}

		static void Fill(object target, JsonElement json)
		{
			if (json.ValueKind != JsonValueKind.Object) return;
			for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (json.TryGetProperty(f.Name, out JsonElement value)) f.SetValue(target, Convert(value, f.FieldType));
				}
			}
		}

		static object Convert(JsonElement json, Type type)
		{
			if (json.ValueKind == JsonValueKind.Null) return null;
			if (type.IsEnum)
				return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
			if (type == typeof(string)) return json.ToString();
			if (type == typeof(bool)) return json.GetBoolean();
			if (type.IsPrimitive) return System.Convert.ChangeType(json.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<JsonElement> items = json.EnumerateArray().ToList();
				System.Collections.IList list = type.IsArray ? (System.Collections.IList)Array.CreateInstance(element, items.Count) : (System.Collections.IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; i++)
				{
					object v = Convert(items[i], element);
					if (type.IsArray) list[i] = v; else list.Add(v);
				}
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type))
				return json.ValueKind == JsonValueKind.String ? Load(json.GetString(), type) : null;
			object value = Activator.CreateInstance(type, true);
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					string n = f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
					if (json.TryGetProperty(n, out JsonElement v)) f.SetValue(value, Convert(v, f.FieldType));
				}
			}
			return value;
		}
	}
}
