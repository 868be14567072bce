/*
 * Singleton that switches scenes through Addressables and remembers the current and previous
 * names. A name containing '/' is treated as a prefab. changeScene opens the Empty scene for it,
 * instantiates the prefab and keeps its SceneBase for getCurrentScene; addScene instantiates it
 * from Resources instead. Other names load as scenes. changeScene is a coroutine and has to be
 * iterated, for example with StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.SceneManagement;

/* 
 Addressableな非同期読み込みに対応する
 非同期読み込みは以下のみを行うため、処理負荷はほとんど変わらない
  ・バンドルカタログロード : Addressable.LoadSceneAsyncで発火
 ※LoadingもしくはLoadを跨ぐことを前提で設計されているので、リソースカタログロードの単一負荷になる事はない
*/

public class GS_SceneMng : Singleton<GS_SceneMng>
{
	private enum E_SCENE_STATE
	{
		WAIT,		// 待機中
		LOADING,	// ロード中
		COMPLETE,	// ロード完了
	}

	private string sCurrentScene;	// 現在のシーン
	private string sPrevScene;		// 一つ前のシーン

	private SceneBase scene;
	private const string EMPTY_SCENE = "Empty";
	
	private void _loadPrefabScene( string sPath )
	{
		UnityEngine.Object.Instantiate( Resources.Load( sPath ) );
	}

	public  void init() {
	
	}
	
	
	public void remove()
	{
	}
	
	public IEnumerator changeScene( string sSceneName )	// 引数に使うのはシーン名
	{
		// Background loading priority is raised to High for the switch and restored at the end.
		ThreadPriority prevPriority = Application.backgroundLoadingPriority;
		Application.backgroundLoadingPriority = ThreadPriority.High;
		
		// scene is cleared first and set only on the prefab path, so getCurrentScene returns null
		// after a plain scene load.
		scene = null;
		sPrevScene		= sCurrentScene;
		sCurrentScene	= sSceneName;
		
		if( 0 <= sSceneName.IndexOf( "/" ) )
		{
			// Empty.unityを開いてから読み込む対象をInstantiateする
			var _handleScene = Addressables.LoadSceneAsync( EMPTY_SCENE, LoadSceneMode.Single, false, 100 );
			yield return _handleScene;
			yield return _handleScene.Result.ActivateAsync();
			var _handleObj = Addressables.InstantiateAsync( sSceneName, null, false, true );
			// WaitForCompletion blocks until the instance exists, so the SceneBase lookup can
			// follow at once.
			_handleObj.WaitForCompletion();
			GameObject _go = _handleObj.Result as GameObject;
			scene = _go.GetComponent<SceneBase>();
			SceneManager.SetActiveScene( _handleScene.Result.Scene );
		}
		else
		{
			var _handleScene = Addressables.LoadSceneAsync( sSceneName, LoadSceneMode.Single, true, 100 );
			yield return new WaitUntil( () => _handleScene.IsDone );
		}
		
		Application.backgroundLoadingPriority = prevPriority;
	}

	public void addScene( string sSceneName ) // 引数に使うのはシーン名
	{
		if( 0 <= sSceneName.IndexOf( "/" ) )
		{
			_loadPrefabScene( sSceneName );
		}
		else
		{
			SceneManager.LoadScene( sSceneName, LoadSceneMode.Additive );
		}
	}

	public string getActiveSceneName()
	{
		return sCurrentScene;
	}

	public string getPrevSceneName()
	{
		return sPrevScene;
	}

	public T getCurrentScene<T>() where T : class
	{
		// Null when no scene is held or it is not a T.
		return scene as T;
	}
}
