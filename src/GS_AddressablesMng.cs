/*
 * Caches Unity Addressables assets in a dictionary. Each entry holds an operation handle, the
 * loaded object and a label. Single loads are keyed by their address, and label loads are keyed by
 * each asset's name. init must run first, because it creates the dictionary and starts the
 * Addressables startup coroutine, which sets IsInitialize and raises onInitialize when it ends.
 * Single loads look up the key's locations first, then either block or wait in a coroutine, and
 * they remove the entry again if the load fails. Label loads register every returned asset under
 * one shared handle. Those entries are freed only together through releaseLabel, while release
 * frees unlabelled entries one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;

public class GS_AddressablesMng : SingletonMono<GS_AddressablesMng>
{
	/// <summary>
	/// A key that is already present is never loaded again, so the first registration of an address
	/// or asset name wins.
	/// </summary>
	private Dictionary<string, GS_AddressablesMng.ResourceData> dicResource;

	public bool IsInitialize;

	public event Action onInitialize;

	/// <summary>
	/// It polls IsDone once per frame instead of blocking. The flag and the event follow completion
	/// whatever the handle's status is, because the status is never checked.
	/// </summary>
	private IEnumerator _initialize()
	{
		AsyncOperationHandle _handle = Addressables.InitializeAsync();
		yield return new WaitUntil(() => _handle.IsDone);
		this.IsInitialize = true;
		this.onInitialize?.Invoke();
	}

	/// <summary>
	/// Blocks with WaitForCompletion. It is true only when the lookup succeeded and returned at
	/// least one location, so an unknown key makes every load method return without adding an
	/// entry.
	/// </summary>
	private bool _isFoundResource(string key)
	{
		AsyncOperationHandle<IList<IResourceLocation>> asyncOperationHandle = Addressables.LoadResourceLocationsAsync(key);
		asyncOperationHandle.WaitForCompletion();
		return asyncOperationHandle.Status == AsyncOperationStatus.Succeeded && asyncOperationHandle.Result != null && asyncOperationHandle.Result.Count != 0;
	}

	/// <summary>
	/// A repeated call starts over with a new, empty dictionary and sets IsInitialize back to false
	/// until the startup coroutine finishes again.
	/// </summary>
	public void init()
	{
		this.IsInitialize = false;
		this.dicResource = new Dictionary<string, GS_AddressablesMng.ResourceData>();
		base.StartCoroutine(this._initialize());
	}

	/// <summary>
	/// Returns null for unknown keys and also for loadCoroutine entries that are still pending,
	/// because Data stays null until the load completes.
	/// </summary>
	public UnityEngine.Object getData(string key)
	{
		if (!this.isRegisterdKey(key))
		{
			return null;
		}
		return this.dicResource[key].Data;
	}

	/// <summary>
	/// Blocks the frame until the asset has loaded. The entry is added before the status check, so
	/// a failed load is reset and removed, which leaves the key free for a later attempt.
	/// </summary>
	public void load(string key)
	{
		if (this.isRegisterdKey(key))
		{
			return;
		}
		if (!this._isFoundResource(key))
		{
			return;
		}
		AsyncOperationHandle<UnityEngine.Object> asyncOperationHandle = Addressables.LoadAssetAsync<UnityEngine.Object>(key);
		asyncOperationHandle.WaitForCompletion();
		this.dicResource.Add(key, new GS_AddressablesMng.ResourceData(asyncOperationHandle, null, ""));
		if (asyncOperationHandle.Status == AsyncOperationStatus.Failed)
		{
			this.dicResource[key].reset();
			this.dicResource.Remove(key);
			return;
		}
		this.dicResource[key].Data = asyncOperationHandle.Result;
	}

	/// <summary>
	/// Works the same way as load, but with a typed request; the typed handle is stored through its
	/// conversion to the untyped handle.
	/// </summary>
	public void load<T>(string key) where T : UnityEngine.Object
	{
		if (this.isRegisterdKey(key))
		{
			return;
		}
		if (!this._isFoundResource(key))
		{
			return;
		}
		AsyncOperationHandle<T> asyncOperationHandle = Addressables.LoadAssetAsync<T>(key);
		asyncOperationHandle.WaitForCompletion();
		this.dicResource.Add(key, new GS_AddressablesMng.ResourceData(asyncOperationHandle, null, ""));
		if (asyncOperationHandle.Status == AsyncOperationStatus.Failed)
		{
			this.dicResource[key].reset();
			this.dicResource.Remove(key);
			return;
		}
		this.dicResource[key].Data = asyncOperationHandle.Result;
	}

	public void loadAsync(string key)
	{
		base.StartCoroutine(this.loadCoroutine(key));
	}

	/// <summary>
	/// The entry is added with null Data right after the load starts. While waiting, isRegisterdKey
	/// is true and isLoading counts the entry, so a second call for the same key returns at once.
	/// </summary>
	public IEnumerator loadCoroutine(string key)
	{
		if (this.isRegisterdKey(key))
		{
			yield break;
		}
		if (!this._isFoundResource(key))
		{
			yield break;
		}
		AsyncOperationHandle<UnityEngine.Object> _handle = Addressables.LoadAssetAsync<UnityEngine.Object>(key);
		this.dicResource.Add(key, new GS_AddressablesMng.ResourceData(_handle, null, ""));
		yield return new WaitUntil(() => _handle.IsDone);
		if (_handle.Status == AsyncOperationStatus.Failed)
		{
			this.dicResource[key].reset();
			this.dicResource.Remove(key);
		}
		else
		{
			this.dicResource[key].Data = _handle.Result;
		}
		yield break;
	}

	/// <summary>
	/// Blocks until every asset with the label has loaded, and registers nothing if the load does
	/// not succeed. When two assets share a name, or a name is already registered, the earlier
	/// entry is kept and the later asset gets no key.
	/// </summary>
	public void loadLabel(string label)
	{
		AsyncOperationHandle<IList<UnityEngine.Object>> asyncOperationHandle = Addressables.LoadAssetsAsync<UnityEngine.Object>(label, null);
		asyncOperationHandle.WaitForCompletion();
		if (asyncOperationHandle.Status != AsyncOperationStatus.Succeeded)
		{
			return;
		}
		foreach (UnityEngine.Object item in asyncOperationHandle.Result)
		{
			if (!this.isRegisterdKey(item.name))
			{
				this.dicResource.Add(item.name, new GS_AddressablesMng.ResourceData(asyncOperationHandle, item, label));
			}
		}
	}

	public void loadLabel<T>(string label) where T : UnityEngine.Object
	{
		AsyncOperationHandle<IList<T>> asyncOperationHandle = Addressables.LoadAssetsAsync<T>(label, null);
		asyncOperationHandle.WaitForCompletion();
		if (asyncOperationHandle.Status != AsyncOperationStatus.Succeeded)
		{
			return;
		}
		foreach (T asset in asyncOperationHandle.Result)
		{
			if (!this.isRegisterdKey(asset.name))
			{
				this.dicResource.Add(asset.name, new GS_AddressablesMng.ResourceData(asyncOperationHandle, asset, label));
			}
		}
	}

	public void loadLabelAsync(string label)
	{
		base.StartCoroutine(this.loadLabelCoroutine(label));
	}

	/// <summary>
	/// Unlike loadCoroutine, this registers nothing until the whole label finishes, so isLoading
	/// does not report this load while it waits.
	/// </summary>
	public IEnumerator loadLabelCoroutine(string label)
	{
		AsyncOperationHandle<IList<UnityEngine.Object>> _handle = Addressables.LoadAssetsAsync<UnityEngine.Object>(label, null);
		yield return new WaitUntil(() => _handle.IsDone);
		if (_handle.Status != AsyncOperationStatus.Succeeded)
		{
			yield break;
		}
		foreach (UnityEngine.Object item in _handle.Result)
		{
			if (!this.isRegisterdKey(item.name))
			{
				this.dicResource.Add(item.name, new GS_AddressablesMng.ResourceData(_handle, item, label));
			}
		}
		yield break;
	}

	/// <summary>
	/// Labelled entries are skipped, so releasing one asset cannot free the handle its label group
	/// shares. Unknown keys and invalid handles are ignored as well.
	/// </summary>
	public void release(string key)
	{
		if (!this.isRegisterdKey(key))
		{
			return;
		}
		if (this.hasLabel(key))
		{
			return;
		}
		AsyncOperationHandle handle = this.dicResource[key].Handle;
		if (!handle.IsValid())
		{
			return;
		}
		Addressables.Release(handle);
		this.dicResource[key].reset();
		this.dicResource[key] = null;
		this.dicResource.Remove(key);
	}

	/// <summary>
	/// Releases the handle of the first entry found with this label, then removes every entry that
	/// carries it. It loops over a copy of the keys because entries are removed inside the loop.
	/// </summary>
	public void releaseLabel(string label)
	{
		if (!this.isRegisterdLabel(label))
		{
			return;
		}
		Addressables.Release(this.dicResource.Where(x => x.Value.Label == label).FirstOrDefault().Value.Handle);
		foreach (string key in new List<string>(this.dicResource.Keys))
		{
			if (this.dicResource[key].Label == label)
			{
				this.dicResource[key].reset();
				this.dicResource[key] = null;
				this.dicResource.Remove(key);
			}
		}
	}

	public bool isRegisterdKey(string key)
	{
		return this.dicResource.ContainsKey(key);
	}

	/// <summary>
	/// Scans every entry; this is true when at least one entry has this label.
	/// </summary>
	public bool isRegisterdLabel(string label)
	{
		return this.dicResource.Where(x => x.Value.Label == label).Count() != 0;
	}

	/// <summary>
	/// Precondition: the key must be registered, otherwise the dictionary indexer throws
	/// KeyNotFoundException.
	/// </summary>
	public bool hasLabel(string key)
	{
		return !string.IsNullOrEmpty(this.dicResource[key].Label);
	}

	/// <summary>
	/// The same precondition holds: an unregistered key throws instead of returning false.
	/// </summary>
	public bool isDone(string key)
	{
		return this.dicResource[key].IsDone;
	}

	/// <summary>
	/// True while any entry still has null Data, which in practice means loadCoroutine entries that
	/// have not finished.
	/// </summary>
	public bool isLoading()
	{
		return this.dicResource.Where(x => !x.Value.IsDone).Count() != 0;
	}

	public class ResourceData
	{
		public AsyncOperationHandle Handle { get; private set; }

		public UnityEngine.Object Data { get; set; }

		public string Label { get; private set; }

		/// <summary>
		/// Completion here means having a loaded object, not the handle's own IsDone.
		/// </summary>
		public bool IsDone
		{
			get
			{
				return this.Data != null;
			}
		}

		public ResourceData(AsyncOperationHandle handle, UnityEngine.Object data, string label = "")
		{
			this.Handle = handle;
			this.Data = data;
			this.Label = label;
		}

		/// <summary>
		/// Clears all three fields before the entry is dropped, so the wrapper no longer refers to
		/// the handle or the asset.
		/// </summary>
		public void reset()
		{
			this.Handle = default(AsyncOperationHandle);
			this.Data = null;
			this.Label = string.Empty;
		}
	}
}
