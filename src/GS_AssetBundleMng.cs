/*
 * Keeps loaded AssetBundles under string keys, each with a load level, and unloads them by key or
 * by level. The dictionary exists only between init and remove. Every method apart from
 * isAssetBundle and logLoadAssetBundle indexes it without a null check. The class also wraps file
 * writes and deletes, and offers a per-frame timeout check for bundle creation requests.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

public class GS_AssetBundleMng : Singleton<GS_AssetBundleMng>
{
	/// <summary>
	/// Yields once per frame until the request is done or bDisposed is set. With bTimeout on and a
	/// positive fTimeout, which init sets to 1, an elapsed time beyond fTimeout sets bDisposed.
	/// bDisposed then stays true until the next init, so any later check ends at once.
	/// </summary>
	private IEnumerator _checkTimeout(AssetBundleCreateRequest asset)
	{
		float _fStartTime = Time.time;
		while (!this.bDisposed && !asset.isDone)
		{
			if (this.bTimeout && 0f < this.fTimeout && this.fTimeout < Time.time - _fStartTime)
			{
				this.bDisposed = true;
				break;
			}
			yield return null;
		}
		yield break;
	}

	public void init()
	{
		this.dicAsset = new Dictionary<string, GS_AssetBundleMng.AssetInfo>();
		this.fTimeout = 1f;
		this.bTimeout = false;
		this.bDisposed = false;
	}

	public void remove()
	{
		this.dicAsset = null;
	}

	/// <summary>
	/// A new key is stored with the given level. For an existing key only the bundle is replaced,
	/// and the earlier level is kept.
	/// </summary>
	public void add(string sKey, AssetBundle assetBundle, GS_AssetBundleMng.E_LOAD_TYPE eType = GS_AssetBundleMng.E_LOAD_TYPE.GAME)
	{
		if (!this.dicAsset.ContainsKey(sKey))
		{
			this.dicAsset.Add(sKey, new GS_AssetBundleMng.AssetInfo
			{
				eLoadType = eType,
				asset = assetBundle
			});
			return;
		}
		this.dicAsset[sKey].asset = assetBundle;
	}

	public void save(string sPath, byte[] data)
	{
		File.WriteAllBytes(sPath, data);
	}

	public void delete(string sPath)
	{
		if (File.Exists(sPath))
		{
			File.Delete(sPath);
		}
	}

	/// <summary>
	/// Entries below GAME, meaning SYS and COMMON, are kept unless bForcing is set. A key that maps
	/// to null is simply removed.
	/// </summary>
	public void unload(string sKey, bool unloadAllLoadedObjects = false, bool bForcing = false)
	{
		if (!this.dicAsset.ContainsKey(sKey))
		{
			return;
		}
		if (this.dicAsset[sKey] != null)
		{
			if (!bForcing && this.dicAsset[sKey].eLoadType < GS_AssetBundleMng.E_LOAD_TYPE.GAME)
			{
				return;
			}
			this.dicAsset[sKey].asset.Unload(unloadAllLoadedObjects);
			this.dicAsset[sKey].asset = null;
			this.dicAsset[sKey] = null;
		}
		this.dicAsset.Remove(sKey);
	}

	/// <summary>
	/// Unloads every entry at or above eUnloadLv. For example, COMMON removes COMMON and GAME
	/// entries and keeps SYS entries. The key list is copied because entries are removed inside the
	/// loop.
	/// </summary>
	public void unload_all(GS_AssetBundleMng.E_LOAD_TYPE eUnloadLv = GS_AssetBundleMng.E_LOAD_TYPE.GAME, bool unloadAllLoadedObjects = true)
	{
		List<string> list = new List<string>(this.dicAsset.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			if (this.dicAsset[list[i]] != null && this.dicAsset[list[i]].eLoadType >= eUnloadLv)
			{
				this.dicAsset[list[i]].asset.Unload(unloadAllLoadedObjects);
				this.dicAsset[list[i]].asset = null;
				this.dicAsset[list[i]] = null;
				this.dicAsset.Remove(list[i]);
			}
		}
	}

	public AssetBundle getAssetBundle(string sKey)
	{
		if (!this.dicAsset.ContainsKey(sKey))
		{
			return null;
		}
		return this.dicAsset[sKey].asset;
	}

	/// <summary>
	/// The only lookup that tolerates a missing dictionary, such as one called before init or after
	/// remove.
	/// </summary>
	public bool isAssetBundle(string sKey)
	{
		return this.dicAsset != null && this.dicAsset.ContainsKey(sKey) && this.dicAsset[sKey] != null;
	}

	public void setLoadType(string sKey, GS_AssetBundleMng.E_LOAD_TYPE eType)
	{
		if (!this.dicAsset.ContainsKey(sKey))
		{
			return;
		}
		this.dicAsset[sKey].eLoadType = eType;
	}

	public void logLoadAssetBundle()
	{
		if (this.dicAsset == null)
		{
			Debug.Log("Not Instance AssetBundleMng!");
			return;
		}
		foreach (string message in this.dicAsset.Keys)
		{
			Debug.Log(message);
		}
	}

	public bool bTimeout;

	private float fTimeout;

	private bool bDisposed;

	private Dictionary<string, GS_AssetBundleMng.AssetInfo> dicAsset;

	/// <summary>
	/// The declaration order matters, because levels are compared numerically: SYS &lt; COMMON &lt;
	/// GAME.
	/// </summary>
	public enum E_LOAD_TYPE
	{
		SYS,
		COMMON,
		GAME
	}

	private class AssetInfo
	{
		public AssetBundle asset;

		public GS_AssetBundleMng.E_LOAD_TYPE eLoadType;
	}

	public delegate void FinishDelegate(AssetBundleCreateRequest asset);
}
