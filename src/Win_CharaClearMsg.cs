/*
 * Window that shows the illustration for the category the current StageSelect scene reports as
 * cleared. Start loads that sprite and puts the default button and cursor in their selected state;
 * Update slides the cursor while bMove is set. While the draw style is in PLAY, update clicks the
 * selected button on confirm or cancel, and onClick and onClose pass numbered buttons to the base
 * window's events. hideStart releases the loaded sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Win_CharaClearMsg : GS_WindowBase
{
	[SerializeField]
	private Image imgIllust;

	/// <summary>
	/// Addressables key built in _setIllust and released in hideStart, so the load and the release
	/// use the same key.
	/// </summary>
	string illustKey;

	public int nBtnCount;
	public Button btnDefaulltSelect;

	// ウィンドウの絵
	[SerializeField]
	private	GameObject	goTitle;			// タイトル
	[SerializeField]
	private GameObject	goMessage;			// メッセージ

	private Button		btnSelect;			// カーソルが指しているボタン情報
	[SerializeField]
	private GameObject	goCursor;			// カーソル

	public bool bMove;				// カーソルがスライド移動中か
	private float fAnimStartTime;			// カーソルがスライド移動を開始した時間
	private Vector2 vecStartPos;			// カーソルがスライド移動前の座標情報（ローカル座標）
	private Vector2 vecEndPos;				// カーソルがスライド移動後の座標情報（ローカル座標）

	//-----------
	/// <summary>
	/// FV
	/// </summary>
	//-----------
	private void	Start()
	{
		// The illustration is set up first, before the default button is selected.
		_setIllust();

		//「キャラが使えるようになりました」ウィンドウ前である為、画像生成処理が無いと崩れるここで代替処理
		if( btnDefaulltSelect )
		{
			// Selects the default button and jumps its animator to the end of the Selected state
			// (normalized time 1.0), with the cursor placed on it, so no slide or fade is shown at
			// open.
			btnSelect = btnDefaulltSelect;									// 中央ボタンを記憶
			btnSelect.Select();												// 中央ボタンを選んでいる状態にする
			btnSelect.animator.Play( "Selected", 0, 1.0f );					// 中央ボタンにカーソルを時史場の選択状態完了状態にsめおく
			if( goCursor )														// カーソルの位置をnextPositionのままにして、ボタンの移動アニメーションをなくしながら無理矢理くっつけた様に映すためカーソルの位置と座標を中央ボタンと合わせる
				goCursor.transform.localPosition = btnSelect.transform.localPosition;
		}
	}

	//-----------
	/// <summary>
	/// 更新
	/// </summary>
	//-----------
	private void	Update()
	{
		// カーソル移動アニメーション
		if(( goCursor ) && ( bMove ))
		{
			// The slide lasts 0.1 s: 0.05 s in gives 0.5, halfway; Lerp clamps values past 1, and
			// reaching 1 ends the move.
			float fAnimTime	= ( Time.time - fAnimStartTime ) / 0.1f;

			goCursor.transform.localPosition = Vector3.Lerp( vecStartPos, vecEndPos, fAnimTime );
			if( fAnimTime >= 1.0f )
				bMove			= false;
		}
	}

	//----------
	/// <summary>
	/// キャラ画像のセット
	/// </summary>
	//----------
	private void _setIllust()
	{
		StageSelect scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<StageSelect>();
		// Key is CharaIllust_ followed by the numeric value of CharaClearStage, e.g. value 2 gives
		// CharaIllust_2.
		illustKey = string.Format( "CharaIllust_{0}", (int)scene.CharaClearStage );
		SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>( illustKey );
		imgIllust.sprite = SingletonMono<GS_AddressablesMng>.Instance.getData( illustKey ) as Sprite;
	}

	// キーが押されてウィンドウを閉じる場合
	public override	void	onClickEscape()
	{
		if( !( bEnableEscape ))
			return;

		// Escape is blocked only when the draw style is neither in PLAY state nor an IN act;
		// either one alone lets the window close.
		if(( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) && ( CP_DrawStyle.E_ACT_TYPE.IN != GetComponent<CP_DrawStyle>().getActType() ))
			return;

		Singleton<GS_WindowMng>.Instance.closeWindow( nPrevId );
	}

	//----------
	/// <summary>
	/// ボタンが押された時の動作。
	/// 自分に登録してある関数で足りないものは追加して処理を実行する。
	/// iRightClick = 2、iLeftClick = 1、iCloseButtonClick = 0
	/// </summary>
	//----------
	public void		onClick(int nBtn)
	{
		// 演出中は操作不可
		if( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() )
			return;

		// イベント追加忘れを防ぐためにここを実行、Common.csに該当Eventを登録する処理があります
		if( 2 == nBtn && onRightClick != null )				// 説明を元々生成時にどっかのシーンで
			onRightClick.Invoke( gameObject, 2 );			// 渡されていたのでその時の関数を呼び出して

		// nBtn 1, 2 and 3 go to the left, right and center events; any other value does nothing
		// here, and an unassigned event is skipped.
		if( 1 == nBtn && onLeftClick != null )				// onRightClickにその関数を渡す
			onLeftClick.Invoke( gameObject, 1 );
		
		if( 3 == nBtn && onCenterClick != null )
			onCenterClick.Invoke( gameObject, 3 );
	}

	//----------
	/// <summary>
	/// 閉じる
	/// </summary>
	//----------
	public void		onClose()
	{
		if( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() )
			return;

		// With no close handler assigned, the window closes itself through the window manager
		// using nPrevId.
		if(onCloseClick != null)
			onCloseClick.Invoke(gameObject, 0);
		else
			Singleton<GS_WindowMng>.Instance.closeWindow( nPrevId );
	}

	//----------
	/// <summary>
	/// 更新
	/// </summary>
	//----------
	public override	void	update()
	{
		// 演出中は操作不可
		if( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() )
			return;

		GS_Input.E_TYPE type = GameInput.getInputType( GS_Input.E_TYPE.NO1 );

		// Confirm and cancel both click the selected button.
		if( GameInput.getKeyDown( GS_Input.E_KEY.A, type ) || GameInput.getCancelKey() )
		{
			if( btnSelect )
			{
				btnSelect.onClick?.Invoke();
			}
		}
	}

	//----------
	/// <summary>
	/// ウィンドウ開始演出
	/// </summary>
	//----------
	public override void	drawStart()
	{
		base.drawStart();
	}

	//----------
	/// <summary>
	/// ウィンドウ終了演出
	/// </summary>
	//----------
	public override void	hideStart()
	{
		base.hideStart();
		// Releases the illustration loaded in _setIllust as closing begins.
		SingletonMono<GS_AddressablesMng>.Instance.release( illustKey );
	}
}
