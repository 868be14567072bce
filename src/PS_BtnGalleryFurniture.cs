using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using System;
using System.Collections;
using System.Text;

/// <summary>
/// One gallery cell for a furniture design; it stands for the eight colour variants of one design
/// block, or is an empty filler cell.
/// </summary>
public class PS_BtnGalleryFurniture : PS_NavOptimizeButton
{
	[SerializeField]
	private Image imgFurnitureIcon = null;

	[SerializeField]
	private Image imgNotHave = null;

	[SerializeField]
	private Image imgEmpty = null;

	[SerializeField]
	private Image imgNew = null;

	[SerializeField]
	private GameObject goLoading = null;


	//ボタン用アクション登録
	private Action<PS_RoomParts.E_PARTS, FurnitureSaveData.E_DESIGN> onBtnEvent = null;

	/// <summary>
	/// ID of the design's first colour, e.g. "Furniture_03_09"; it is also the icon's atlas entry.
	/// </summary>
	private string furnitureId = "";

	private PS_RoomParts.E_PARTS		parts;
	private FurnitureSaveData.E_DESIGN	design;

	/// <summary>
	/// One flag per colour of the design block, in colour order starting from MIKU.
	/// </summary>
	private bool[] hasColors = null;

	//いずれかの色を獲得済みかどうか
	public bool IsGet { get; private set; } = false;


	/*new表示check*/
	public void checkNew()
	{
		//空きセルはNEW表示しない
		if( true == IsEmpty )
		{
			imgNew.enabled = false;
			return;
		}

		// NEW shows while any colour of the block is still new; the detail view clears the colours
		// one by one, so this is called again after it.
		bool isNew = false;
		StringBuilder sbId = new StringBuilder();

		for( int i = 0, end = hasColors.Length; i < end; ++i )
		{
			sbId.AppendFormat( "Furniture_{0:00}_{1:00}", (int)parts, (int)design + i );

			if( true == Singleton<GameData>.Instance.FurnitureData.isNew( sbId.ToString() ) )
			{
				isNew = true;
				break;
			}

			sbId.Clear();
		}

		imgNew.enabled = isNew;
	}


	/*初期化処理*/
	public void init( bool[] hasColors, string furnitureId, Action<PS_RoomParts.E_PARTS, FurnitureSaveData.E_DESIGN> onBtnEvent, PS_RoomParts.E_PARTS parts, FurnitureSaveData.E_DESIGN design )
	{
		//情報初期化
		this.hasColors		= hasColors;
		this.furnitureId	= furnitureId;
		this.onBtnEvent		= onBtnEvent;
		this.parts			= parts;
		this.design			= design;

		//Empty用のセルなのでfalse
		IsEmpty = false;

		//一色でも持っていれば獲得済み
		IsGet = Array.IndexOf( this.hasColors, true ) >= 0;

		//NEW・Empty非表示
		imgNew.enabled		= false;
		imgEmpty.enabled	= false;

		//獲得状況で表示切替
		if( true == IsGet )
		{
			// The icon stays disabled until setSprite assigns its sprite; the loading indicator
			// stays visible until then.
			imgNotHave.enabled			= false;
			imgFurnitureIcon.enabled	= false;
			goLoading.SetActive( true );
		}
		else
		{
			imgNotHave.enabled			= true;
			imgFurnitureIcon.enabled	= false;

			//Loading非表示
			goLoading.SetActive( false );
		}
	}


	/*初期化処理(Empty)*/
	public void initEmpty()
	{
		//空きセル用の初期化
		IsEmpty	= true;
		IsGet	= false;

		//非表示処理
		imgFurnitureIcon.enabled	= false;
		imgNotHave.enabled			= false;
		imgEmpty.enabled			= true;

		//NEW非表示
		imgNew.enabled = false;

		//Loading非表示
		goLoading.SetActive( false );
	}


	/*スプライトセット処理*/
	public IEnumerator setSprite()
	{
		// Only owned cells load an icon and show NEW; the "Icon_Furniture" atlas must already be
		// loaded, because getData only looks it up.
		if( true == IsGet )
		{
			//スプライト読込
			SpriteAtlas atlas = SingletonMono<GS_AddressablesMng>.Instance.getData( "Icon_Furniture" ) as SpriteAtlas;
			imgFurnitureIcon.sprite		= GX_Sprite.getSprite( atlas, furnitureId );
			imgFurnitureIcon.enabled	= true;

			//Loading非表示
			goLoading.SetActive( false );

			//NEWチェック
			checkNew();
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
			// Designs with no colour owned never open the detail view.
			return;
		}

		//決定SEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		// NEW is not cleared here: the detail view clears it per colour as each colour is shown.
		//詳細表示開始
		onBtnEvent( parts, design );
	}
}
