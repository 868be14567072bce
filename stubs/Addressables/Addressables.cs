// Stand-in for UnityEngine.AddressableAssets.Addressables (Addressables package): loads complete at once and resolve keys through AssetResolver.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
	public static class Addressables
	{
		public enum MergeMode
		{
			UseFirst = 0,
			Union = 1,
			Intersection = 2,
		}

		private static readonly IResourceLocator s_Locator = new StandInResourceLocator();

		private static string KeyName(object key)
		{
			return key != null ? key.ToString() : "null";
		}

		public static AsyncOperationHandle<IResourceLocator> InitializeAsync()
		{
			// Completes at once and yields the one locator; the package's call finishes
			// asynchronously, after the content catalog has loaded.
			return new AsyncOperationHandle<IResourceLocator>(AsyncOpState.Done(s_Locator, "InitializeAsync"));
		}

		public static AsyncOperationHandle<IList<IResourceLocation>> LoadResourceLocationsAsync(object key, Type type = null)
		{
			return new AsyncOperationHandle<IList<IResourceLocation>>(AsyncOpState.Done(AssetResolver.LocationsOf(key, type), "LoadResourceLocationsAsync " + KeyName(key)));
		}

		public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
		{
			if (key is IResourceLocation)
			{
				key = ((IResourceLocation)key).PrimaryKey;
			}
			object asset = AssetResolver.Resolve(key, typeof(TObject));
			string debugName = "LoadAssetAsync " + KeyName(key);
			if (!(asset is TObject))
			{
				// A key with no asset of type TObject fails here with a plain Exception that
				// carries the message; the package reports an InvalidKeyException instead.
				return new AsyncOperationHandle<TObject>(AsyncOpState.Fail("No asset of type " + typeof(TObject).Name + " for key " + KeyName(key), debugName));
			}
			return new AsyncOperationHandle<TObject>(AsyncOpState.Done(asset, debugName));
		}

		public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback)
		{
			return LoadAll(new object[] { key }, callback, MergeMode.UseFirst);
		}

		private static AsyncOperationHandle<IList<TObject>> LoadAll<TObject>(IEnumerable keys, Action<TObject> callback, MergeMode mode)
		{
			List<TObject> result = null;
			string debugName = "LoadAssetsAsync";
			foreach (object key in keys)
			{
				debugName += " " + KeyName(key);
				List<TObject> found = new List<TObject>();
				IList<object> assets = AssetResolver.ResolveAll(key, typeof(TObject));
				if (assets != null)
				{
					foreach (object asset in assets)
					{
						if (asset is TObject)
						{
							found.Add((TObject)asset);
						}
					}
				}
				if (result == null)
				{
					result = found;
				}
				else if (mode == MergeMode.Union)
				{
					foreach (TObject item in found)
					{
						if (!result.Contains(item))
						{
							result.Add(item);
						}
					}
				}
				else if (mode == MergeMode.Intersection)
				{
					result.RemoveAll(item => !found.Contains(item));
				}
				if (mode == MergeMode.UseFirst && result.Count > 0)
				{
					break;
				}
			}
			if (result == null || result.Count == 0)
			{
				return new AsyncOperationHandle<IList<TObject>>(AsyncOpState.Fail("No assets for the keys", debugName));
			}
			if (callback != null)
			{
				foreach (TObject item in result)
				{
					callback(item);
				}
			}
			return new AsyncOperationHandle<IList<TObject>>(AsyncOpState.Done(result, debugName));
		}

		/// <summary>Instantiates the prefab the key resolves to; releasing the handle destroys the instance.</summary>
		public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null, bool instantiateInWorldSpace = false, bool trackHandle = true)
		{
			if (key is IResourceLocation)
			{
				key = ((IResourceLocation)key).PrimaryKey;
			}
			string debugName = "InstantiateAsync " + KeyName(key);
			GameObject prefab = AssetResolver.Resolve(key, typeof(GameObject)) as GameObject;
			if (prefab == null)
			{
				return new AsyncOperationHandle<GameObject>(AsyncOpState.Fail("No prefab for key " + KeyName(key), debugName));
			}
			// trackHandle is ignored: releasing this handle always destroys the instance.
			GameObject instance = Object.Instantiate(prefab, parent, instantiateInWorldSpace);
			AsyncOpState op = AsyncOpState.Done(instance, debugName);
			op.OnRelease = delegate
			{
				if (instance != null)
				{
					Object.Destroy(instance);
				}
			};
			return new AsyncOperationHandle<GameObject>(op);
		}

		public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
		{
			if (key is IResourceLocation)
			{
				key = ((IResourceLocation)key).PrimaryKey;
			}
			string debugName = "LoadSceneAsync " + KeyName(key);
			// activateOnLoad and priority are ignored and the scene is loaded before this returns;
			// the package loads it in the background.
			Scene scene = AssetResolver.ResolveScene(KeyName(key), loadMode);
			if (!scene.IsValid())
			{
				return new AsyncOperationHandle<SceneInstance>(AsyncOpState.Fail("No scene for key " + KeyName(key), debugName));
			}
			return new AsyncOperationHandle<SceneInstance>(AsyncOpState.Done(new SceneInstance(scene), debugName));
		}

		public static void Release(AsyncOperationHandle handle)
		{
			handle.Release();
		}
	}
}
