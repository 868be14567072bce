/*
 * A dialog window with up to three buttons and a cursor that glides between them. setParam takes
 * string parameters that set the title, message, button labels and icons, background, sound names,
 * escape behaviour and window height, then lays out the message area. Input comes both from
 * pointer callbacks (onEnter, onExit, onPointerUp) and from the per-frame update, which reads the
 * confirm, cancel and direction keys. Each path that moves the selection sets the same glide
 * fields that Update plays back over 0.1 seconds. Clicks and closes are ignored unless the
 * CP_DrawStyle state is PLAY, and they go to the base class callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Win_CheckOpenMusic : GS_WindowBase
{
	/// <summary>
	/// ボタン１つの時に必要
	/// </summary>
	public int nBtnCount;
	/// <summary>
	/// 初期選択ボタン
	/// </summary>
	public Button btnDefaulltSelect;

	[SerializeField] private GameObject goTitle;
	[SerializeField] private GameObject goMessage;
	
	// カーソルの移動用
	// 選択してるボタン
	private Button btnSelect;
	
	// OnClickを処理した後の検知用
	private Button pointerEnter;
	/// <summary>
	/// Optional; without it the selection still changes but nothing glides.
	/// </summary>
	[SerializeField] private GameObject goCursor;
	/// <summary>
	/// カーソルの移動をしているか
	/// </summary>
	public bool bMove;
	// 移動の始点
	private float fAnimStartTime;
	/// <summary>
	/// Glide end points in the cursor's local space; fAnimStartTime holds the time the glide began.
	/// </summary>
	private Vector2 vecStartPos;
	private Vector2	vecEndPos;

	private void Start()
	{
		// カーソルを移動 G
		// カーソルの初期選択ボタン
		if ( btnDefaulltSelect )
		{
			btnSelect = btnDefaulltSelect;
			btnSelect.Select();
			// Plays the Selected state at normalized time 1, so the default button shows its
			// selected look at once instead of animating into it.
			btnSelect.animator.Play("Selected",0,1);

			if ( goCursor )
			{
				// The cursor starts on the default button with no glide.
				goCursor.transform.localPosition = btnSelect.transform.localPosition;
			}
		}
	}

	// カーソルの補間
	private void Update()
	{
		if ( goCursor && bMove )
		{
			// Progress over 0.1 seconds: 0.05 s after the start time gives 0.5, halfway.
			// Vector3.Lerp clamps t to 0..1, so the last frame lands exactly on the end point.
			float time = (Time.time - fAnimStartTime)/0.1f;
			goCursor.transform.localPosition = Vector3.Lerp(vecStartPos,vecEndPos,time);

			if ( time >= 1.0f )
			{
				bMove = false;
			}
		}
	}

	/// <summary>
	/// カーソルの移動
	/// </summary>
	/// <param name="btn"></param>
	public void _moveSelect( Button btn )
	{
		// Choosing the current button again does nothing, so no glide restarts.
		if ( btnSelect == btn ) return;

		// The cursor glide runs only when a cursor object is assigned, as in update().
		if ( goCursor )
		{
			vecStartPos 	= goCursor.transform.localPosition;
			vecEndPos		= btn.transform.localPosition;
			fAnimStartTime 	= Time.time;
			bMove			= true;
		}
		btnSelect 		= btn;
		btnSelect.Select();
	}

	/// <summary>
	/// Public Function.
	/// </summary>
	public override void setParam( Dictionary<string, string> dicParam )
	{
		// A null dictionary leaves the whole window unchanged, including its size and layout.
		if ( null == dicParam ) return;
		
		// タイトル
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_TITLE ) && goTitle )
		{
			// The title is written only when goTitle is set. goMessage has no such check and must
			// be assigned.
			goTitle.GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_TITLE];
		}
		
		// メッセージ（本文）
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_MESSAGE ) )
		{
			goMessage.GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_MESSAGE];
		}
		
		// メッセージの位置
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_MESSAGE_ALIGNMENT ) )
		{
			// The value is an integer cast to TextAnchor, so 4 gives MiddleCenter. int.Parse
			// throws on text that is not a number.
			goMessage.GetComponent<Text>().alignment = (TextAnchor)int.Parse(dicParam[GS_WindowMng.KEY_MESSAGE_ALIGNMENT]);
		}

		// 左ボタンテキスト
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_L_BTN ) && transform.Find("Button/LeftButton/Text") )
		{
			// Each label changes only if its key is present and the child path exists, so windows
			// built with fewer buttons accept the same keys.
			transform.Find("Button/LeftButton/Text").GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_L_BTN];
		}
		// 右ボタンテキスト
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_R_BTN ) && transform.Find("Button/RightButton/Text") )
		{
			transform.Find("Button/RightButton/Text").GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_R_BTN];
		}
		// 中央ボタンテキスト
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_C_BTN ) && transform.Find("Button/CenterButton/Text") )
		{
			transform.Find("Button/CenterButton/Text").GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_C_BTN];
		}

		// 左ボタンアイコン
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_L_TYPE ) && transform.Find("Button/LeftButton/Button") )
		{
			// A type of "0" picks the BTN_COMMON_NO sprite from the Common group; any other value
			// picks BTN_COMMON_YES.
			transform.Find("Button/LeftButton/Button").GetComponent<Image>().sprite = Singleton<GX_Sprite>.Instance.getSprite(
				"Common",
				"0" == dicParam[GS_WindowMng.KEY_L_TYPE] ? GS_WindowMng.BTN_COMMON_NO : GS_WindowMng.BTN_COMMON_YES);
		}
		
		// 右ボタンアイコン
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_R_TYPE ) && transform.Find("Button/RightButton/Button") )
		{
			transform.Find("Button/RightButton/Button").GetComponent<Image>().sprite  = Singleton<GX_Sprite>.Instance.getSprite(
				"Common",
				"0" == dicParam[GS_WindowMng.KEY_R_TYPE] ? GS_WindowMng.BTN_COMMON_NO : GS_WindowMng.BTN_COMMON_YES);
		}

		// 中央ボタンアイコン
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_C_TYPE ) && transform.Find("Button/CenterButton/Button") )
		{
			transform.Find("Button/CenterButton/Button").GetComponent<Image>().sprite = Singleton<GX_Sprite>.Instance.getSprite(
				"Common",
				"0" == dicParam[GS_WindowMng.KEY_C_TYPE] ? GS_WindowMng.BTN_COMMON_NO : GS_WindowMng.BTN_COMMON_YES);
		}

		// 中央ボタンアイコン(アセット指定)
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_C_ASSET_NAME ) && transform.Find("Button/CenterButton/Button") )
		{
			string strPath, strKey, strSubKey;
			// A non-empty asset path keeps the given asset name as the key. Otherwise the key
			// falls back to "Common" and the name goes unused.
			if ( dicParam.ContainsKey( GS_WindowMng.KEY_C_ASSET_PATH ) && !string.IsNullOrEmpty( dicParam[GS_WindowMng.KEY_C_ASSET_PATH] ) )
			{
				strPath 	= dicParam[GS_WindowMng.KEY_C_ASSET_PATH];
				strKey		= dicParam[GS_WindowMng.KEY_C_ASSET_NAME];
			}
			else
			{
				strPath 	= "";
				strKey		= "Common";
			}

			if ( dicParam.ContainsKey( GS_WindowMng.KEY_C_SP_NAME ) )
			{
				strSubKey	= dicParam[GS_WindowMng.KEY_C_SP_NAME];;
			}
			else
			{
				strSubKey	= "";
			}

			Sprite sprite = null;
			// With no path, the sprite comes from group strKey by sub key. With a path and no sub
			// key, asset strKey is loaded from that asset bundle. With both a path and a sub key,
			// neither branch runs and the image gets null.
			if ( string.IsNullOrEmpty(strPath) )
			{
				sprite = Singleton<GX_Sprite>.Instance.getSprite(
					strKey,
					strSubKey);
			}
			else if ( string.IsNullOrEmpty(strSubKey) )
			{
				sprite = Singleton<GS_AssetBundleMng>.Instance.getAssetBundle(strPath).LoadAsset<Sprite>(strKey);
			}

			transform.Find("Button/CenterButton/Button").GetComponent<Image>().sprite = sprite;
		}

		// 背景(アセット指定になる)
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_BG_ASSET_NAME ) && transform.Find("Button/CenterButton/Button") )
		{
			// Uses the same path, key and sub key rules as the centre icon above, but the result
			// is written to the BG child.
			string strPath, strKey, strSubKey;
			if ( dicParam.ContainsKey( GS_WindowMng.KEY_BG_ASSET_PATH ) && !string.IsNullOrEmpty( dicParam[GS_WindowMng.KEY_BG_ASSET_PATH] ) )
			{
				strPath 	= dicParam[GS_WindowMng.KEY_BG_ASSET_PATH];
				strKey		= dicParam[GS_WindowMng.KEY_BG_ASSET_NAME];
			}
			else
			{
				strPath 	= "";
				strKey		= "Common";
			}

			if ( dicParam.ContainsKey( GS_WindowMng.KEY_BG_SP_NAME ) )
			{
				strSubKey	= dicParam[GS_WindowMng.KEY_BG_SP_NAME];;
			}
			else
			{
				strSubKey	= "";
			}

			Sprite sprite = null;
			if ( string.IsNullOrEmpty(strPath) )
			{
				sprite = Singleton<GX_Sprite>.Instance.getSprite(
					strKey,
					strSubKey);
			}
			else if ( string.IsNullOrEmpty(strSubKey) )
			{
				sprite = Singleton<GS_AssetBundleMng>.Instance.getAssetBundle(strPath).LoadAsset<Sprite>(strKey);
			}

			transform.Find("BG").GetComponent<Image>().sprite = sprite;
		}
		
		// SE 左クリック
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_SE_L_CLICK ) )
		{
			sSeLeftClick = dicParam[GS_WindowMng.KEY_SE_L_CLICK];
		}
		// SE 右クリック
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_SE_R_CLICK ) )
		{
			sSeRightClick = dicParam[GS_WindowMng.KEY_SE_R_CLICK];
		}
		// SE 中央クリック
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_SE_C_CLICK ) )
		{
			sSeCenterClick = dicParam[GS_WindowMng.KEY_SE_C_CLICK];
		}
		// SE 閉じる
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_SE_CLOSE ) )
		{
			sSeCloseClick = dicParam[GS_WindowMng.KEY_SE_CLOSE];
		}

		// ウィンドウサイズ変更
		Vector2 vecSize;
		// Scale applied to the optional image. It stays 1 unless the image is wider than 518.
		float fImgScale;
		{
			vecSize = gameObject.GetComponent<RectTransform>().sizeDelta;
			fImgScale = 1.0f;
			
			// 高さ指定があったら、高さを変更する
			if ( dicParam.ContainsKey( GS_WindowMng.KEY_WIN_SIZE_HEIGHT ) )
			{
				// An explicit height wins and skips all auto sizing, including the image scaling
				// below. int.Parse throws on text that is not a number.
				vecSize.y = int.Parse(dicParam[GS_WindowMng.KEY_WIN_SIZE_HEIGHT]);
			}
			else
			{
				// 指定が無かったら、テキストの長さから高さを出す
				// ボタン（とりあえず）分の長さを加算
				if ( goTitle )
				{
					// Auto height starts from a base of 300 with a title or 200 without, then adds
					// the image and message heights.
					vecSize.y = 300;
				}
				else 
				{
					vecSize.y = 200;
				}
				
				if ( transform.Find("Image") )
				{
					if ( null != transform.Find("Image").GetComponent<Image>().sprite )
					{
						// 画像が大きい可能性があるので、倍率を計算
						if ( 518 < transform.Find("Image").GetComponent<RectTransform>().sizeDelta.x )
						{
							// Shrinks a wide image to 518 across. For example, width 1036 gives a
							// scale of 0.5, so a 400-high image adds 200 to the window height.
							fImgScale = 518 / transform.Find("Image").GetComponent<RectTransform>().sizeDelta.x;
						}
						
						vecSize.y += transform.Find("Image").GetComponent<RectTransform>().sizeDelta.y * fImgScale;
						transform.Find("Image").localScale = new Vector3( fImgScale, fImgScale, 1 );
					}
					else 
					{
						// An Image child with no sprite is hidden and adds no height.
						transform.Find("Image").gameObject.SetActive(false);
					}
				}
				
				// preferredHeight is the height the message text needs at its current width and
				// settings.
				vecSize.y += goMessage.GetComponent<Text>().preferredHeight;
				if ( goTitle )
				{
					// The minimum height is 450 with a title and 300 without; for example, 300
					// plus 60 of text gives 360, which is raised to 450.
					if ( 450 > vecSize.y )
					{
						vecSize.y = 450;
					}
				}
				else if ( 300 > vecSize.y )
				{
					vecSize.y = 300;
				}
			}
		}
	
		gameObject.GetComponent<RectTransform>().sizeDelta = vecSize;
		
		
		// 画像、タイトル座標設定
		float posY_Top;
		float posY_Btm;

		if ( goTitle )
		{
			// Top and bottom edges of the message area, measured from the window centre: 110 below
			// the top and 170 above the bottom with a title, or 10 and 120 without.
			posY_Top =  gameObject.GetComponent<RectTransform>().sizeDelta.y / 2 - 110;
			posY_Btm = -gameObject.GetComponent<RectTransform>().sizeDelta.y / 2 + 170;
		}
		else
		{
			posY_Top =  gameObject.GetComponent<RectTransform>().sizeDelta.y / 2 - 10;
			posY_Btm = -gameObject.GetComponent<RectTransform>().sizeDelta.y / 2 + 120;
		}
			
		// 画像が余白を使っていたら、減算する
		if ( transform.Find("Image") && null != transform.Find("Image").GetComponent<Image>().sprite )
		{
			// The scaled image height comes off the top edge, shrinking the message area from
			// above.
			posY_Top -= transform.Find("Image").GetComponent<RectTransform>().sizeDelta.y * fImgScale;
		}
		
		// The message centre is the midpoint of the two edges. A 450-high window with a title has
		// its top edge at 115 and its bottom edge at -55, so y = 30. The height delta is top +
		// |bottom| - window height: 115 + 55 - 450 = -280. Without an image this stays -280 with a
		// title and -130 without, for any window tall enough, so only the image changes it.
		goMessage.GetComponent<RectTransform>().anchoredPosition = new Vector2( 
			goMessage.GetComponent<RectTransform>().anchoredPosition.x,
			(posY_Top + posY_Btm)/2);
		// 左上と、右下の距離が求まった
		goMessage.GetComponent<RectTransform>().sizeDelta = new Vector2( 
			goMessage.GetComponent<RectTransform>().sizeDelta.x,
			posY_Top + Mathf.Abs(posY_Btm) - gameObject.GetComponent<RectTransform>().sizeDelta.y);
			
		// Escape changes only when the key is present: "1" enables it and any other value disables
		// it. Without the key, the base class value stays.
		if ( dicParam.ContainsKey( GS_WindowMng.KEY_ENABLE_ESCAPE ) )
		{
			if ( "1" == dicParam[GS_WindowMng.KEY_ENABLE_ESCAPE] )
			{
				bEnableEscape = true;
			}
			else
			{
				bEnableEscape = false;
			}
		}
	}
	
	// エスケープの処理
	public override void onClickEscape()
	{
		if ( false == bEnableEscape ) return;
		// Closes when the state is PLAY or the act type is HIDE; if both checks fail, it returns.
		if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() &&
			CP_DrawStyle.E_ACT_TYPE.HIDE != GetComponent<CP_DrawStyle>().getActType() ) return;

		// nPrevId comes from the base class and is passed to the window manager.
		Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
	}

	// ボタン押下
	public void onClick(int nBtn)
	{
		// 表示中のみ反応する
		if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) return;

		// 1 is left, 2 is right and 3 is centre; other numbers and unset callbacks do nothing.
		// Each callback gets this window's object and the button number.
		if ( 2 == nBtn && null != onRightClick)
		{
			onRightClick(gameObject,2);
		}

		if ( 1 == nBtn && null != onLeftClick)
		{
			onLeftClick(gameObject,1);
		}

		if ( 3 == nBtn && null != onCenterClick)
		{
			onCenterClick(gameObject,3);
		}
	}

	// ×ボタン押下
	public void onClose()
	{
		// 表示中のみ反応する
		if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) return;

		// With no close callback set, the window closes itself through the window manager.
		if ( null != onCloseClick)
		{
			onCloseClick(gameObject,0);
		}
		else 
		{
			Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
		}
	}

	// ボタンにカーソルを合わせた（移動対応）
	public void onEnter(GameObject go,UnityEngine.EventSystems.PointerEventData eventData)
	{
		// Recorded even while hidden or mid-press, so onPointerUp can move to it later.
		pointerEnter = go.GetComponent<Button>();

		// A pointer that already has a click target is mid-press. The click is cancelled and the
		// cursor does not follow the hover.
		if ( null != eventData.pointerClick )
		{
			eventData.eligibleForClick = false;
			return;
		}

		// 表示中のみ反応する
		if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) return;
		// Hovering the selected button again gives no sound and no glide.
		if ( btnSelect == go.GetComponent<Button>() ) return;
		// カーソルを移動 G

		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE );
		_moveSelect(go.GetComponent<Button>());
	}

	// ボタンのカーソルを外した（使わないけど）
	public void onExit(GameObject go,UnityEngine.EventSystems.PointerEventData eventData)
	{
		pointerEnter = null;
	}

	// ボタンを離した(移動対応)
	public void onPointerUp(GameObject go,UnityEngine.EventSystems.PointerEventData eventData)
	{
		// Acts only when some button is hovered and it differs from go, the object reporting the
		// release. In that case the selection moves to the hovered button.
		if ( null == pointerEnter ) return;
		if ( go == pointerEnter.gameObject )
		{
			return;
		}
		
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE );
		_moveSelect(pointerEnter);
	}

	/// <summary>
	/// Unity Callback | Update.
	/// </summary>
	public override void update()
	{
		// 表示中のみ反応する
		if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) return;

		// Uses player 1's input type. The A key, the cancel key and navigation are checked in that
		// order, and at most one of them is handled per frame.
		GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
		if ( GameInput.getKeyDown(GS_Input.E_KEY.A, inputType) )
		{
			if ( btnSelect )
			{
				// The Click trigger starts the press animation before the button's listeners run.
				btnSelect.GetComponent<Animator>().SetTrigger("Click");
				btnSelect.onClick?.Invoke();
			}
		}
		else if ( GameInput.getCancelKey() )
		{
			// Cancel acts as the right button.
			onClick(2);
		}
		else
		{
			Button btnNext;
			// A btnNext equal to btnSelect means no move, so the sound and glide are skipped.
			GameMaster.navigateButton( inputType, btnSelect, out btnNext );
			if ( btnNext != btnSelect )
			{
				// カーソルを移動 G
				if ( goCursor )
				{
					vecStartPos 	= goCursor.transform.localPosition;
					vecEndPos		= btnNext.transform.localPosition;
					fAnimStartTime 	= Time.time;
					bMove			= true;
				}
				btnSelect 			= btnNext;

				Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE );
			}
		}

	}
	


	/// <summary>
	/// 表示開始
	/// </summary>
	public override void drawStart()
	{
		base.drawStart();
	}

	/// <summary>
	/// 非表示処理開始
	/// </summary>
	public override void hideStart()
	{
		base.hideStart();
	}
}
