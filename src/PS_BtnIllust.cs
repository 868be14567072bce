/*
 * Drives one cell of the illustration gallery grid. init, initSp or initEmpty set the cell up:
 * they read ownership and priority from the global game data and switch the icon, not-owned,
 * empty, NEW and loading visuals. setSprite then fills the icon of an owned cell. Pressing an
 * owned cell hands resourceKey and the special flag to the callback given at setup, and selecting
 * a cell clears its NEW mark.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;

public class PS_BtnIllust : PS_NavOptimizeButton, ISelectHandler
{
	[SerializeField]
	private Image imgIllustIcon = null;

	[SerializeField]
	private Image imgNotHave = null;

	[SerializeField]
	private Image imgEmpty = null;

	[SerializeField]
	private Image imgNew = null;

	[SerializeField]
	private GameObject goLoading = null;


	//ボタン用アクション登録
	private Action<string, bool> onBtnEvent = null;

	/// <summary>
	/// resourceKey serves as the sprite name inside the atlas, as the key for ownership, NEW and
	/// priority lookups, and as the value passed to onBtnEvent.
	/// </summary>
	private string iconAtlasKey	= "";
	private string resourceKey	= "";

	/// <summary>
	/// Only initSp sets this true; it is passed unchanged as the second argument of onBtnEvent.
	/// </summary>
	private bool isSp	= false;

	//獲得済みかどうか
	public bool IsGet { get; set; } = false;

	//優先度
	public byte Priority { get; set; } = 0;


	/*new表示check*/
	private void _checkNew()
	{
		//New表示するか
		bool isNew = Singleton<GameData>.Instance.IllustSaveData.isNew( resourceKey );
		// This is the only place that can turn the NEW image on; every init variant hides it, so
		// it shows again only after setSprite, a press or a selection.
		imgNew.enabled = isNew;
	}


	/*初期化処理*/
	public void init( string iconAtlasKey, Action<string, bool> onBtnEvent, string detailIllustKey = "" )
	{
		//情報初期化

		this.iconAtlasKey	= iconAtlasKey;
		this.onBtnEvent		= onBtnEvent;

		//情報初期化
		this.resourceKey		= detailIllustKey;

		//Empty用のセルなのでfalse
		IsEmpty	= false;

		//おどみスペシャルかどうか
		isSp	= false;

		//情報から、取得済みかどうか
		IsGet	= Singleton<GameData>.Instance.IllustSaveData.isGet( this.resourceKey );

		//優先度を取得
		Priority = Singleton<GameData>.Instance.IllustTable.getPriority( resourceKey );

		//NEW非表示
		imgNew.enabled = false;

		//獲得状況で表示切替
		if( true == IsGet )
		{
			//獲得済みなら未獲得・Emptyイメージは非表示
			imgNotHave.enabled = false;
			// The icon and the loading object are left as they are, so an owned cell keeps its
			// loading object visible until setSprite runs.
			imgEmpty.enabled = false;
		}
		else
		{
			//非獲得なら非Empty・獲得済みは非表示
			imgIllustIcon.enabled = false;
			imgEmpty.enabled = false;

			//Loading非表示
			goLoading.SetActive( false );
		}
	}


	/*初期化処理(おどみスペシャル)*/
	public void initSp( string iconAtlasKey, Action<string, bool> onBtnEvent, string detailIllustKey = "" )
	{
		//情報初期化
		this.iconAtlasKey	= iconAtlasKey;
		this.onBtnEvent		= onBtnEvent;

		//情報初期化
		this.resourceKey		= detailIllustKey;

		//Empty用のセルなのでfalse
		IsEmpty	= false;

		//おどみスペシャルかどうか
		isSp	= true;

		//情報から、取得済みかどうか
		IsGet	= Singleton<GameData>.Instance.IllustSaveData.isGet( this.resourceKey );

		//優先度を取得
		Priority = Singleton<GameData>.Instance.IllustTable.getPriority( resourceKey );

		//NEW非表示
		imgNew.enabled = false;

		//獲得状況で表示切替
		if( true == IsGet )
		{
			//獲得済みなら未獲得・Emptyイメージは非表示
			imgNotHave.enabled = false;
			imgEmpty.enabled = false;
		}
		else
		{
			//非獲得なら非Empty・獲得済みは非表示
			imgIllustIcon.enabled = false;
			imgEmpty.enabled = false;

			//Loading非表示
			goLoading.SetActive( false );
		}
	}


	/*初期化処理(Empty)*/
	public void initEmpty()
	{
		//空きセル用の初期化
		IsEmpty = true;

		//非表示処理
		imgIllustIcon.enabled = false;
		imgNotHave.enabled = false;

		//NEW非表示
		imgNew.enabled = false;

		//Loading非表示
		goLoading.SetActive( false );
	}


	/*スプライトセット処理*/
	public IEnumerator setSprite()
	{
		if( true == IsGet )
		{
			//スプライト読込
			Sprite sp = GX_Sprite.getSprite( SingletonMono<GS_AddressablesMng>.Instance.getData( iconAtlasKey ) as UnityEngine.U2D.SpriteAtlas, resourceKey );
			imgIllustIcon.sprite = sp;

			//Loading非表示
			goLoading.SetActive( false );

			//NEWチェック
			_checkNew();
		}

		// The coroutine yields exactly once, whether or not a sprite was set.
		yield return null;
	}


	/*ボタンイベント処理*/
	public void onButton()
	{
		//未獲得時
		if( false == IsGet )
		{
			//キャンセルSEを再生
			Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
			return;
		}

		//決定SEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		//New解消処理
		Singleton<GameData>.Instance.IllustSaveData.checkNew( resourceKey );
		_checkNew();

		//詳細表示開始
		onBtnEvent( resourceKey, isSp );
	}


	/*ボタン選択時イベント処理*/
	public void OnSelect( BaseEventData eventData )
	{
		//New解消処理
		Singleton<GameData>.Instance.IllustSaveData.checkNew( resourceKey );
		// Unlike onButton, this calls checkNew without testing IsGet, so it also runs for a
		// not-owned cell.
		_checkNew();
	}
}
