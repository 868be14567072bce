/*
 * Keeps reusable instances of prefabs so they can be handed out again instead of instantiated each
 * time. An instance counts as free only while it is a child of this pool's transform.
 * releaseGameObject parents and deactivates it there, and getGameObject detaches, places and
 * reactivates the first such child, or instantiates a new one.
 */
using System.Collections.Generic;
using UnityEngine;


public class GS_ObjectPool : SingletonMono<GS_ObjectPool>
{
	/// <summary>
	/// Keyed by the prefab's instance ID; each list holds every instance made from that prefab,
	/// whether free or in use.
	/// </summary>
	private Dictionary<int, List<GameObject>> pooledGameObjects = new Dictionary<int, List<GameObject>>();

	//	GameObjectをプーリングから取得
	public GameObject getGameObject( GameObject prefab )
	{
		return getGameObject( prefab, Vector3.zero, Quaternion.identity );
	}
	/// <summary>
	/// The position is a Vector2, so a placed object always gets z = 0.
	/// </summary>
	public GameObject getGameObject( GameObject prefab, Vector2 position, Quaternion rotation )
	{
		int poolingID = prefab.GetInstanceID();
		//	もし、プーリングが未作成なら、プーリングを作成
		if ( ! pooledGameObjects.ContainsKey(poolingID) )
		{
			pooledGameObjects.Add( poolingID, new List<GameObject>() );
		}
		List<GameObject>	pool = pooledGameObjects[poolingID];
		//	プーリングの中から、利用可能なものを見つける
		GameObject go = null;
		for ( int i = 0; i < pool.Count; i++ )
		{
			go = pool[i];
			// Being parented under the pool is the only marker of a free instance; objects still
			// in use are skipped.
			if ( go.transform.parent == this.transform )
			{
				go.transform.position = position;
				go.transform.rotation = rotation;
				go.transform.SetParent( null );
				go.SetActive( true );
				return go;
			}
		}
		//	無い場合は新しく作る（プーリング）
		go = GameObject.Instantiate( prefab, position, rotation );
		go.transform.parent = null;
		pool.Add( go );
		return go;
	}

	//	GameObjectをプーリングに返却
	public void	releaseGameObject( GameObject go )
	{
		go.transform.SetParent( this.transform );
		go.transform.localPosition = Vector3.zero;
		go.SetActive( false );
	}

	//	プーリングリセット
	public void	clearPoolingObject()
	{
		//	自身の下に有ったゲームオブジェクトを破棄		
		foreach ( Transform child in this.transform )
		{
			// Only free instances sit under the pool, so instances still in use stay in the scene
			// but drop out of the pool.
			GameObject.Destroy( child.gameObject );
		}
		pooledGameObjects.Clear();
	}
	
	//	事前にリソースマネージャーからリソースを生成してプーリングを作っておく
	public void	createPoolingObjects( int count, string resourceName )
	{
		//	全部取り出してから返却する（取り出すたびに返却すると同じ1つが使い回される）
		List<GameObject> listPooling = new List<GameObject>();
		for ( int i = 0; i < count; i++ )
		{
			GameObject resPrefab = (GameObject)SingletonMono<GS_AddressablesMng>.Instance.getData( resourceName );
			GameObject go = getGameObject( resPrefab );
			listPooling.Add( go );
		}
		foreach ( GameObject go in listPooling )
		{
			releaseGameObject( go );
		}
	}
}
