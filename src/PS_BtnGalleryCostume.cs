using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;

/// <summary>
/// One gallery cell for a head or body costume; it can be a default costume, a table costume, or an
/// empty filler cell.
/// </summary>
public class PS_BtnGalleryCostume : PS_NavOptimizeButton, ISelectHandler
{
	[SerializeField]
	private Image imgCostumeIcon = null;

	[SerializeField]
	private Image imgNotHave = null;

	[SerializeField]
	private Image imgEmpty = null;

	[SerializeField]
	private Image imgNew = null;

	[SerializeField]
	private GameObject goLoading = null;


	//ボタン用アクション登録
	// Raised by onButton with the costume ID, only when the costume is owned.
	public event Action<string> onBtnEvent = null;

	/// <summary>
	/// Atlas key for the icon ("Icon_Body" or "Icon_Head"); setSprite reads it after init.
	/// </summary>
	private string iconAtlasKey	= "";
	private string cosId		= "";

	//デフォルト衣装かどうか
	private bool isDefault	= false;

	//獲得済みかどうか
	public bool IsGet { get; private set; } = false;


	/*new表示check*/
	private void _checkNew()
	{
		// Default costumes have no save entry and are never new; empty cells have no ID.
		if( true == isDefault || true == IsEmpty )
		{
			imgNew.enabled = false;
			return;
		}

		//New表示するか
		bool isNew = Singleton<GameData>.Instance.CostumeData.isNew( cosId );
		imgNew.enabled = isNew;
	}


	/*獲得状況で表示切替*/
	private void _setDisplay()
	{
		//Empty用のセルなのでfalse
		IsEmpty = false;

		//NEW非表示
		imgNew.enabled = false;

		//Emptyイメージは非表示
		imgEmpty.enabled = false;

		if( true == IsGet )
		{
			//獲得済みなら未獲得イメージは非表示
			// The icon stays disabled until setSprite assigns its sprite; the loading indicator
			// stays visible until then.
			imgNotHave.enabled = false;
			imgCostumeIcon.enabled = false;
			goLoading.SetActive( true );
		}
		else
		{
			//非獲得なら獲得済みイメージは非表示
			imgNotHave.enabled = true;
			imgCostumeIcon.enabled = false;

			//Loading非表示
			goLoading.SetActive( false );
		}
	}


	/*初期化処理(デフォルト衣装)*/
	public void initDefault( bool isGet, string iconAtlasKey, string cosId )
	{
		//情報初期化
		this.iconAtlasKey	= iconAtlasKey;
		this.cosId			= cosId;

		isDefault	= true;

		// Default costumes are not in the costume save data, so ownership comes from the caller.
		IsGet		= isGet;

		_setDisplay();
	}


	/*初期化処理*/
	public void init( bool hasCostume, string iconAtlasKey, string cosId )
	{
		//情報初期化
		this.iconAtlasKey	= iconAtlasKey;
		this.cosId			= cosId;

		isDefault	= false;

		//取得済みかどうか
		IsGet		= hasCostume;

		_setDisplay();
	}


	/*初期化処理(Empty)*/
	public void initEmpty()
	{
		//空きセル用の初期化
		IsEmpty		= true;
		IsGet		= false;
		isDefault	= false;
		cosId		= "";

		//非表示処理
		imgCostumeIcon.enabled	= false;
		imgNotHave.enabled		= false;
		imgEmpty.enabled		= true;

		//NEW非表示
		imgNew.enabled = false;

		//Loading非表示
		goLoading.SetActive( false );
	}


	/*スプライトセット処理*/
	public IEnumerator setSprite()
	{
		// Only owned cells load an icon and show NEW; cells not owned and empty cells keep what init
		// set.
		if( true == IsGet )
		{
			//スプライト読込
			Sprite sp = GX_Sprite.getSprite( SingletonMono<GS_AddressablesMng>.Instance.getData( iconAtlasKey ) as UnityEngine.U2D.SpriteAtlas, cosId );
			imgCostumeIcon.sprite	= sp;
			imgCostumeIcon.enabled	= true;

			//Loading非表示
			goLoading.SetActive( false );

			//NEWチェック
			_checkNew();
		}

		// Yields one frame so that the caller can spread sprite assignment over many cells.
		yield return null;
	}


	/*ボタンイベント処理*/
	public void onButton()
	{
		//空きセルは何もしない
		if( true == IsEmpty )
		{
			return;
		}

		//未獲得時
		if( false == IsGet )
		{
			//キャンセルSEを再生
			Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
			// Costumes not owned give only cancel feedback and never open the detail view.
			return;
		}

		//決定SEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		//New解消処理
		if( false == isDefault )
		{
			Singleton<GameData>.Instance.CostumeData.checkNew( cosId );
		}
		_checkNew();

		//詳細表示開始
		if( null != onBtnEvent )
		{
			onBtnEvent( cosId );
		}
	}


	/*ボタン選択時イベント処理*/
	public void OnSelect( BaseEventData eventData )
	{
		if( true == IsEmpty || true == isDefault )
		{
			return;
		}

		//New解消処理
		Singleton<GameData>.Instance.CostumeData.checkNew( cosId );
		// Just selecting a cell, for example with a gamepad, counts as seeing it and clears NEW.
		_checkNew();
	}
}
