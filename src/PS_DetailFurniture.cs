/*
 * Runs the furniture detail popup. For a room part and a design, it loads the detail sprite for
 * every colour, then shows the sprite for the current colour or a not-owned placeholder, and sets
 * up the row of colour icons. The colour can be stepped left or right with wraparound, or picked
 * by button name. Each change rebuilds the key, swaps the image, moves the icon highlight and
 * clears NEW on the colours involved. init must run before displayFurniture, and
 * releaseDetailImage frees every sprite loaded since the key list was last created.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Text;

public class PS_DetailFurniture : MonoBehaviour
{
	[System.Serializable]
	public class SettingFurnitureDetail
	{
		[Header("詳細表示時のサイズ")]
		public Vector2 size;

		[Header("詳細表示時の位置")]
		public Vector2 pos;
	}

	[SerializeField]
	private CP_DrawStyle	drawStyle = null;

	[SerializeField]
	private Image			imgDetail = null;

	[SerializeField]
	private Image			imgNotHas = null;

	[SerializeField]
	private PS_FurnitureColorIcon[]			colorIcons = null;

	[SerializeField]
	private PS_BtnGuideController			btnGuideController = null;

	/// <summary>
	/// Indexed by the part's integer value, so there must be an entry for every part shown; an
	/// out-of-range part throws when _setDetailImage indexes it.
	/// </summary>
	[EnumIndex(typeof(PS_RoomParts.E_PARTS))]
	[SerializeField]
	private SettingFurnitureDetail[]		settingDetail = null;


	/// <summary>
	/// Holds the key of every sprite loaded by _loadDetailImage so releaseDetailImage can release
	/// each one; release sets it to null and init creates it again.
	/// </summary>
	private List<string> detailImgKeyList = null;

	private PS_RoomParts.E_PARTS       parts;
	private FurnitureSaveData.E_DESIGN design;

	/// <summary>
	/// Treated as values 1 to 8: left and right stepping wrap at those ends, and the key arithmetic
	/// subtracts 1.
	/// </summary>
	private FurnitureSaveData.E_COLOR  currentColor;

	private StringBuilder			sbFurnitureId	= null;
	private StringBuilder			sbDetailImgKey	= null;


	/*詳細画像表示処理*/
	private void _setDetailImage()
	{
		imgDetail.gameObject.SetActive( true );
		imgNotHas.gameObject.SetActive( false );

		// This reads an already loaded sprite; displayFurniture loads all colours up front, so
		// later colour changes only look up data.
		Sprite sp = SingletonMono<GS_AddressablesMng>.Instance.getData( sbDetailImgKey.ToString() ) as Sprite;
		imgDetail.sprite = sp;

		//パーツごとのサイズ・位置を設定
		RectTransform rect = imgDetail.GetComponent<RectTransform>();
		SettingFurnitureDetail setting = settingDetail[(int)parts];
		rect.sizeDelta			= new Vector2( setting.size.x, setting.size.y );
		rect.anchoredPosition	= new Vector2( setting.pos.x, setting.pos.y );
	}


	/*未所持画像表示処理*/
	private void _setNotHasImage()
	{
		imgDetail.gameObject.SetActive( false );
		imgNotHas.gameObject.SetActive( true );
	}


	/*現在の色のキー生成処理*/
	private void _generateCurrentColorKey()
	{
		sbFurnitureId.Clear();
		sbDetailImgKey.Clear();

		// The number suffix is design + colour - 1. Part 3, design 10 and colour 2 give the id
		// Furniture_03_11 and the image key 3/Furniture_03_11.png; the folder is the unpadded part
		// number.
		sbFurnitureId.AppendFormat( "Furniture_{0:00}_{1:00}", (int)parts, (int)design + (int)currentColor - 1 );
		sbDetailImgKey.AppendFormat( "{0}/Furniture_{0:00}_{1:00}.png", (int)parts, (int)design + (int)currentColor - 1 );
	}


	/*詳細画像読み込み処理*/
	private void _loadDetailImage()
	{
		sbDetailImgKey.Clear();

		for( FurnitureSaveData.E_COLOR color = FurnitureSaveData.E_COLOR.MIKU; (int)color < 9; ++color )
		{
			// Loads one sprite for each colour value from MIKU up to 8, in the same key format as
			// _generateCurrentColorKey. The builder is left empty afterwards, which is why
			// displayFurniture calls _generateCurrentColorKey next.
			sbDetailImgKey.AppendFormat( "{0}/Furniture_{0:00}_{1:00}.png", (int)parts, (int)design + (int)color - 1 );
			SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>( sbDetailImgKey.ToString() );
			detailImgKeyList.Add( sbDetailImgKey.ToString() );
			sbDetailImgKey.Clear();
		}
	}


	/*色アイコン初期化処理*/
	private void _initIconColor()
	{
		StringBuilder sbId = new StringBuilder();

		for( int i = 0, end = colorIcons.Length; i < end; ++i )
		{
			// Icon i uses design + i, which is the id the current-colour key produces when the
			// colour is i + 1, so the icon array must be ordered by colour. Owned ids get the
			// atlas icon and others get the placeholder.
			sbId.AppendFormat( "Furniture_{0:00}_{1:00}", (int)parts, (int)design + i );

			if( true == Singleton<GameData>.Instance.FurnitureData.hasObject( sbId.ToString() ) )
			{
				colorIcons[i].init( currentColor, sbId.ToString() );
			}
			else
			{
				colorIcons[i].initNotHave( currentColor, sbId.ToString() );
			}

			sbId.Clear();
		}
	}


	/*色アイコン切り替え処理*/
	private void _changeIconColor()
	{
		for( int i = 0, end = colorIcons.Length; i < end; ++i )
		{
			colorIcons[i].changeColor( currentColor );
		}
	}


	/*色アイコンNEW解消処理*/
	private void _deleteIconNew()
	{
		for( int i = 0, end = colorIcons.Length; i < end; ++i )
		{
			colorIcons[i].deleteNew( currentColor );
		}
	}


	/*初期化処理*/
	public void init()
	{
		//表示ポップアップ遷移時のイベント登録
		drawStyle.setEvent( (() =>
		{
			// The first callback given to drawStyle starts the guide animation and marks the popup
			// open; the second marks it closed. These two callbacks are the only writers of
			// IsOpen.
			btnGuideController.IsPlayAnim	= true;

			IsOpen = true;
		}),
		(() =>
		{
			IsOpen = false;
		}));

		//非アクティブに
		drawStyle.hide();
		btnGuideController.init();

		// The builders and the starting colour are created only on the first init, so a later init
		// keeps the last colour chosen. The list is checked separately because releaseDetailImage
		// nulls it while the builders remain.
		if( null == sbFurnitureId )
		{
			detailImgKeyList = new List<string>();

			sbFurnitureId	= new StringBuilder();
			sbDetailImgKey	= new StringBuilder();

			currentColor = FurnitureSaveData.E_COLOR.MIKU;
		}

		if( null == detailImgKeyList )
		{
			detailImgKeyList = new List<string>();
		}
	}


	/*更新処理*/
	public void update()
	{
		btnGuideController.update();
	}


	/*詳細表示中か*/
	public bool IsOpen { get; private set; } = false;


	/*詳細表示開始処理*/
	public void displayFurniture( PS_RoomParts.E_PARTS parts, FurnitureSaveData.E_DESIGN design )
	{
		this.parts  = parts;
		this.design = design;

		_loadDetailImage();

		_generateCurrentColorKey();

		if( true == Singleton<GameData>.Instance.FurnitureData.hasObject( sbFurnitureId.ToString() ) )
		{
			_setDetailImage();
		}
		else
		{
			_setNotHasImage();
		}

		_initIconColor();

		SingletonMono<PS_GalleryMng>.Instance.setScrollBgPause( true );
		drawStyle.startActIn();
	}


	/*詳細表示停止処理*/
	public void hidden()
	{
		//キャンセルSEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
		//ガイドアニメーション停止
		btnGuideController.IsPlayAnim = false;

		// Clears the gallery's detail flag and resumes the background scroll paused by
		// displayFurniture; IsOpen turns false through the closing callback registered in init,
		// not here.
		SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail = false;
		SingletonMono<PS_GalleryMng>.Instance.setScrollBgPause( false );
		drawStyle.startActOut();
	}


	/*色変更処理(左)*/
	public void changeLeftColor()
	{
		// deleteNew acts only on the icon whose colour matches. Calling it before and after the
		// change clears NEW on both the colour being left and the colour reached.
		_deleteIconNew();

		currentColor = (FurnitureSaveData.E_COLOR)currentColor - 1;

		//色の端check
		if( (int)currentColor < 1 )
		{
			// Stepping left from 1 gives 0, which wraps to BLACK.
			currentColor = FurnitureSaveData.E_COLOR.BLACK;
		}

		//カーソルSEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		_generateCurrentColorKey();

		if( true == Singleton<GameData>.Instance.FurnitureData.hasObject( sbFurnitureId.ToString() ) )
		{
			_setDetailImage();
		}
		else
		{
			_setNotHasImage();
		}

		_changeIconColor();

		_deleteIconNew();
	}


	/*色変更処理(右)*/
	public void changeRightColor()
	{
		_deleteIconNew();

		currentColor = (FurnitureSaveData.E_COLOR)currentColor + 1;

		//色の端check
		if( (int)currentColor > 8 )
		{
			// Stepping right from 8 gives 9, which wraps back to MIKU.
			currentColor = FurnitureSaveData.E_COLOR.MIKU;
		}

		//カーソルSEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		_generateCurrentColorKey();

		if( true == Singleton<GameData>.Instance.FurnitureData.hasObject( sbFurnitureId.ToString() ) )
		{
			_setDetailImage();
		}
		else
		{
			_setNotHasImage();
		}

		_changeIconColor();

		_deleteIconNew();
	}


	/*色変更処理(指定)*/
	public void changeColor( FurnitureSaveData.E_COLOR eColor )
	{
		_deleteIconNew();

		// There is no range check here; onClick passes only the eight named colours.
		currentColor = eColor;

		//カーソルSEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		_generateCurrentColorKey();

		if( true == Singleton<GameData>.Instance.FurnitureData.hasObject( sbFurnitureId.ToString() ) )
		{
			_setDetailImage();
		}
		else
		{
			_setNotHasImage();
		}

		_changeIconColor();

		_deleteIconNew();
	}


	/*色変更ボタン処理*/
	public void onClick( GameObject go )
	{
		// The colour is chosen by the clicked object's name; a name not listed does nothing.
		switch( go.name )
		{
		case "IconPaint_Miku":		changeColor( FurnitureSaveData.E_COLOR.MIKU );	break;
		case "IconPaint_Rin":		changeColor( FurnitureSaveData.E_COLOR.RIN );	break;
		case "IconPaint_Len":		changeColor( FurnitureSaveData.E_COLOR.LEN );	break;
		case "IconPaint_Luka":		changeColor( FurnitureSaveData.E_COLOR.LUKA );	break;
		case "IconPaint_Meiko":		changeColor( FurnitureSaveData.E_COLOR.MEIKO );	break;
		case "IconPaint_Kaito":		changeColor( FurnitureSaveData.E_COLOR.KAITO );	break;
		case "IconPaint_White":		changeColor( FurnitureSaveData.E_COLOR.WHITE );	break;
		case "IconPaint_Black":		changeColor( FurnitureSaveData.E_COLOR.BLACK );	break;
		}
	}


	/*詳細画像リソース解放*/
	public void releaseDetailImage()
	{
		if( null == detailImgKeyList )
		{
			return;
		}

		for( int i = 0, end = detailImgKeyList.Count; i < end; ++i )
		{
			SingletonMono<GS_AddressablesMng>.Instance.release( detailImgKeyList[i] );
		}

		detailImgKeyList.Clear();
		// Because the list is nulled, init must run again before the next displayFurniture appends
		// to it.
		detailImgKeyList = null;
	}
}
