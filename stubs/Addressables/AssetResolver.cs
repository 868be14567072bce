// Stand-in for the Addressables content catalog: every load by key goes to the data/ catalog rules of EngineAssets.
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
	public static class AssetResolver
	{
		/// <summary>One asset for a key and asked type, by the data/ catalog rules (EngineAssets).</summary>
		public static object Resolve(object key, Type type)
		{
			return key == null ? null : EngineAssets.Load(key.ToString(), type);
		}

		/// <summary>Every asset under a label (the keys data/catalog.txt lists), or the one asset of a key.</summary>
		public static IList<object> ResolveAll(object key, Type type)
		{
			List<object> list = new List<object>();
			List<string> keys = key == null ? null : EngineAssets.LabelKeys(key.ToString());
			foreach (string k in keys ?? new List<string> { key?.ToString() })
			{
				object asset = Resolve(k, type);
				if (asset != null) list.Add(asset);
			}
			return list;
		}

		/// <summary>Every key has a location: a key nothing names gives a blank prefab.</summary>
		public static bool Exists(object key, Type type)
		{
			return key != null;
		}

		public static Scene ResolveScene(string key, LoadSceneMode mode)
		{
			return SceneManager.LoadSceneImmediate(key, mode);
		}

		/// <summary>The locations of a key: one named after it when Exists says it has one.</summary>
		public static IList<IResourceLocation> LocationsOf(object key, Type type)
		{
			List<IResourceLocation> list = new List<IResourceLocation>();
			if (Exists(key, type))
			{
				string id = key as string ?? key.ToString();
				list.Add(new ResourceLocationBase(id, id, "StandInProvider", type ?? typeof(object)));
			}
			return list;
		}
	}
}
