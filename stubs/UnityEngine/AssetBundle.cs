// Stand-in for UnityEngine.AssetBundle and AssetBundleCreateRequest: a bundle gives its assets by name
// through the asset database (a key's data file, else a blank of the asked type); loads complete at once.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private bool m_Unloaded;

		public AssetBundle()
		{
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public Object LoadAsset(string name, Type type)
		{
			if (m_Unloaded)
			{
				return null;
			}
			return EngineAssets.Load(name, type);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Unloaded = true;
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
	}
}
