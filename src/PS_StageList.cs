/*
 * Builds and runs a paged grid of stage buttons for one stage category. init stores the shared UI
 * parts and hides the list. show records the category, builds the buttons once through
 * _generateMenu, then runs coDelaySetup to pick the starting stage and page. After that the owning
 * scene calls update each frame to read pad keys. Keys, page arrows and pointer hover each move
 * btnSelect, then refresh the stage info and costume icon from it, and a click reads the stage id
 * from btnSelect rather than from the clicked button. Page math and navigation assume 15 buttons
 * per page, 5 columns by 3 rows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.EventSystems;

public class PS_StageList : MonoBehaviour
{
	/// <summary>
	/// Stage category whose table, icon atlas, clear count and illustration this list shows; show
	/// also stores it in GameData as the last selected category.
	/// </summary>
	[SerializeField]
	private GameDef.E_STAGE	charaType;		// 表示ボタンキャラ種類
	[SerializeField]
	private PS_PageScrollLoop scroll;		// ループスクロール
	/// <summary>
	/// Rows per page; multiplied by the page prefab's GridLayoutGroup column constraint it gives
	/// how many buttons are parented to each page instance.
	/// </summary>
	[SerializeField]
	private int				rowCount;		// 行数
	/// <summary>
	/// Show/hide animation of the list; coDelaySetup waits for its PLAY state before the final
	/// stage-info refresh.
	/// </summary>
	[SerializeField]
	private CP_DrawStyle	drawStyle;		// 描画スタイルスクリプト

	private PS_StageInfo		stageInfo;		// ステージ情報
	private PS_IconCostume		costumeIcon;	// コスチュームアイコン
	private PS_CharaClearIllustIcon charaIllust;// クリア時キャラ画像
	private PS_PageNum			pageNum;		// ページ番号表示
	private PS_PageArrow		pageArrow;		// ページ送りアニメーション
	private StageSelect			scene;			// ステージ選択シーンスクリプト

	/// <summary>
	/// All stage buttons in creation order; a button's index divided by 15 is its page and the
	/// remainder is its slot on that page.
	/// </summary>
	private List<Button> buttons;				// ボタンリスト
	/// <summary>
	/// The button treated as selected; getSelectStageId reads the stage from it, so most methods
	/// need it non-null.
	/// </summary>
	private Button btnSelect;					// 選択中のボタン

	/// <summary>
	/// Button the pointer is over, set by onEnter and cleared by each button's exit event;
	/// onPointerUp moves the selection to it.
	/// </summary>
	private GameObject pointerEnter = null;		// ポインターが重なっているオブジェクト

	/// <summary>
	/// Set by show and cleared by hide; gates the per-frame reselection in Update.
	/// </summary>
	private bool IsShow{ get; set; } = false;	// 表示フラグ

	// 初期化済みフラグ
	public bool IsInitialized { get; private set; } = false;

	//----------
	/// <summary>
	/// 更新
	/// </summary>
	//----------
	private void Update()
	{
		// Skips while nothing is selected, a window is drawn over the list, or the list is hidden;
		// otherwise focus is put back on btnSelect every frame, even if the EventSystem selection
		// was cleared.
		if( null == btnSelect || Singleton<GS_WindowMng>.Instance.isDrawWindow() || IsShow == false )
			return;

		// 選択中のボタンを常に選択状態にする
		btnSelect.Select();
	}

	//----------
	/// <summary>
	/// メニュー生成
	/// </summary>
	//----------
	private void	_generateMenu()
	{
		// Resourceからステージ選択ページと選択ボタンを読み込む
		GameObject objPage = SingletonMono<GS_AddressablesMng>.Instance.getData("StageSelect_Page") as GameObject;

		GameObject objStageBtn = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_Stage") as GameObject;

		string sprStageIconName = GameDef.getStageIconAtlasName( charaType );

		// The category key picks this category's rows from the stage table; one button is made per
		// row, in the table's enumeration order.
		string stageKey = GameDef.convertStageLvKey( charaType );
		// 一行のカラム数 * n行 * 3ページ分
		IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> table = Singleton<GameData>.Instance.StageTable.getStageTablePerKey(stageKey);
		// Buttons per page, e.g. 3 rows × 5 columns = 15, which must match the fixed 15 used by
		// _setBtnNav, coDelaySetup and _scrollPage.
		int btnBaseCount = rowCount * objPage.GetComponent<GridLayoutGroup>().constraintCount;

		// スクロール初期化 PS_LoopScrollRect.cs
		scroll.init();

		// ボタンリスト作成
		buttons = new List<Button>();

		// Page being filled; a new one is made every btnBaseCount buttons, so with 15 per page
		// buttons 0–14 go on the first page and 15–29 on the second.
		Transform parentObj = null;
		int		createCnt = 0;		// 生成数
		
		foreach( KeyValuePair<string, IReadOnlyDictionary<string, object>> t in table )
		{
			// ボタンスポーン位置を親にしたオブジェクトを生成
			if( createCnt % btnBaseCount == 0 )
			{
				// Each page instance is registered as one loop-scroll item before any buttons are
				// parented to it.
				parentObj = UnityEngine.Object.Instantiate( objPage ).transform;
				scroll.addItem( parentObj.GetComponent<PS_LoopScrollItem>() );
			}

			// ボタンを生成
			PS_BtnStage _stageBtn = UnityEngine.Object.Instantiate( objStageBtn ).GetComponent<PS_BtnStage>();
			// The row's StageID serves as the icon background key, passed with the atlas name and
			// the page to parent to.
			string iconBgKey	= t.Value["StageID"].ToString();
			_stageBtn.init( sprStageIconName, iconBgKey, parentObj );

			// Buttonコンポーネント
			Button _button = _stageBtn.GetComponent<Button>();
			// クリックイベントに関数を登録
			_button.onClick.AddListener( _onClickBtnStage );

			// Enterイベントが使えない環境のためカスタムボタンを使用する
			if( _stageBtn.GetComponent<CP_ButtonEx>() )
			{
				// Each lambda captures this iteration's own _stageBtn, so the handlers act on
				// their button regardless of the event's arguments.
				_stageBtn.GetComponent<CP_ButtonEx>().onEnter.AddListener( ( go, pointer ) => { onEnter( _stageBtn.gameObject, pointer ); } );
				_stageBtn.GetComponent<CP_ButtonEx>().onExit.AddListener ( ( go, pointer ) => { pointerEnter = null; } );
				_stageBtn.GetComponent<CP_ButtonEx>().onUp.AddListener   ( ( go, pointer ) => { onPointerUp( _stageBtn.gameObject, pointer ); } );
			}

			// ボタン情報をリスト追加
			buttons.Add( _button );

			// createCnt ends as the button count; the page count given to pageNum is createCnt /
			// btnBaseCount with integer division, e.g. 45 / 15 = 3.
			createCnt++;
		}

		// ページ番号数を更新
		pageNum.init( 1, createCnt / btnBaseCount );

		// キャラ画像エリアのクリア数表示を初期化
		charaIllust.initClearCount();

		// 一ページの個数 / 横列 / 行数
		_setBtnNav( buttons, 15, 5, 3 );

		// 初期状態で選択状態しておく
		btnSelect = buttons[0];

		// チュートリアル未終了時はボタンを選択状態にさせない
		if( Singleton<GameData>.Instance.CommonData.isEndTutorial() == false )
			return;

		// Reached only after the tutorial has ended; before that buttons[0] is still held in
		// btnSelect but not focused.
		btnSelect.Select();
	}

	//----------
	/// <summary>
	/// 遅延セットアップ
	/// </summary>
	//----------
	private IEnumerator coDelaySetup()
	{
		//----------
		// ステージ選択ボタンの初期位置を決める
		//----------

		// 最後にプレイしたステージIDを取得
		string lastST = Singleton<GameData>.Instance.CommonData.getLastPlay();
		// The category key is compared with the part of the last-played id before its first
		// underscore to tell whether that play belongs to this category.
		string chara  = GameDef.convertStageLvKey(charaType);
		string id	  = lastST.Split('_')[0];
		bool   isSame = (chara == id);

		// The last-played stage is kept only when it belongs to this category and this is the
		// first setup; otherwise the current selection is used, which after _generateMenu is
		// buttons[0].
		string stageId = lastST;
		if( string.IsNullOrEmpty(lastST) || isSame == false )
			stageId = getSelectStageId();

		// 2回目以降は最後にプレイしたところではなく最初に戻す
		if( IsInitialized )
			stageId = getSelectStageId();

		// ステージ情報と選択ボタンを初期位置に合わせる
		stageInfo.init( stageId );

		// FirstOrDefault gives null when no button carries the stage id. This runs before the
		// first yield, so show, which reads btnSelect right after StartCoroutine, already sees the
		// result.
		btnSelect = buttons.Where( (x) => x.GetComponent<PS_BtnStage>().StageId == stageId ).FirstOrDefault();

		// The scroll is positioned and the grids are disabled only after the frame ends, once the
		// new pages have been laid out.
		yield return new WaitForEndOfFrame();

		// Page of the selected button, e.g. index 32 gives 32 / 15 = page 2, shown to the player
		// as page 3.
		int targetPage = buttons.IndexOf( btnSelect ) / 15;
		scroll.setStartPage( targetPage );

		pageNum.setCurrentPage( targetPage + 1 );

		// クリア数を表示
		charaIllust.updateClearCount( charaType );

		// ループスクロールを使っているので隣の要素を追加した際レイアウトが崩れているためレイアウトグループを無効にして強制的に配置を合わせる
		foreach( Transform child in scroll.Content )
			child.GetComponent<GridLayoutGroup>().enabled = false;

		// 描画状態になるまで待つ
		yield return new WaitUntil( () => drawStyle.getState() == CP_DrawStyle.E_ACT_STATE.PLAY );

		// 再計算
		stageId = getSelectStageId();
		// Once the draw-in reaches PLAY, the stage info is refreshed from whatever btnSelect holds
		// at that moment.
		stageInfo.changeStageInfo( stageId );

		// Focus is given only once the tutorial has ended, as in _generateMenu.
		if (Singleton<GameData>.Instance.CommonData.isEndTutorial() )
		btnSelect.Select();
	}

	//----------
	/// <summary>
	/// ステージ選択ボタンクリック
	/// </summary>
	//----------
	private void _onClickBtnStage()
	{
		// Every stage button shares this handler; it ignores which button fired and uses
		// btnSelect, which onEnter and key navigation set before a click arrives.
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		// 選択したステージ番号取得
		string stageId = getSelectStageId();

		// 最後に選んだステージIDを記録(仮途中再開状態からステージリセットかけた場合に選択ステージに戻す処理)
		Singleton<GameData>.Instance.CommonData.setLastPlay( stageId );
		// Input is switched to no key preset with the cursor filter forced on before leaving for
		// the puzzle scene.
		GameInput.updateKeyPreset( Conf_Game.E_KEY_PRISET.NONE );
		GameInput.forceCursorFilter( true );

		// ステージ選択シーンじゃなくパズル画面に遷移する
		Singleton<GS_SceneMng>.Instance.getCurrentScene<StageSelect>().changeScene( Conf_Game.E_SCENE.PUZZLE );
	}

	//----------
	/// <summary>
	/// ナビゲーション設定
	/// </summary>
	//----------
	private void _setBtnNav( List<Button> btns, int inPageBtnCount, int inPageColCount, int inPageRowCount )
	{
		// Sets explicit navigation that wraps inside each page and never crosses to another page.
		// With 15/5/3, slot 0 goes up to slot 10 and left to slot 4, and slot 14 goes down to slot
		// 4 and right to slot 10.
		int page = 0;
		// Offset from the top row to the bottom row: 5 × (3 − 1) = 10.
		int bottomStartId = inPageColCount * ( inPageRowCount - 1 );

		for( int i = 0; i < btns.Count; i++ )
		{
			Navigation navi = new Navigation();
			navi.mode = Navigation.Mode.Explicit;

			// The cases name slots 0–14, so they fit only a 15-button, 5-column page; the list
			// must hold whole pages, since each slot looks up its neighbours inside a full page.
			switch( i % inPageBtnCount )
			{
			// Left column (slots 0, 5, 10) wraps left to the right end of its row; the top row
			// wraps up to the bottom row.
			case 0:
				navi.selectOnRight	= btns[ i + 1 ];
				navi.selectOnDown	= btns[ i + inPageColCount ];
				navi.selectOnUp		= btns[ i + bottomStartId ];
				navi.selectOnLeft	= btns[ i + ( inPageColCount - 1 ) ];
				break;
			case 1:
			case 2:
			case 3:
				navi.selectOnLeft	= btns[ i - 1 ];
				navi.selectOnRight	= btns[ i + 1 ];
				navi.selectOnDown	= btns[ i + inPageColCount ];
				navi.selectOnUp		= btns[ i + bottomStartId ];
				break;
			case 4:
				navi.selectOnLeft	= btns[ i - 1 ];
				navi.selectOnDown	= btns[ i + inPageColCount ];
				navi.selectOnUp		= btns[ i + bottomStartId ];
				navi.selectOnRight	= btns[ i - ( inPageColCount - 1 ) ];
				break;
			// Middle row moves straight up and down, e.g. index 22 (page 1, slot 7) goes up to 17
			// and down to 27.
			case 5:
				navi.selectOnRight	= btns[ i + 1 ];
				navi.selectOnUp		= btns[ i - inPageColCount ];
				navi.selectOnDown	= btns[ i + inPageColCount ];
				navi.selectOnLeft	= btns[ i + ( inPageColCount - 1 ) ];
				break;
			case 6:
			case 7:
			case 8:
				navi.selectOnRight	= btns[ i + 1 ];
				navi.selectOnLeft	= btns[ i - 1 ];
				navi.selectOnUp		= btns[ i - inPageColCount ];
				navi.selectOnDown	= btns[ i + inPageColCount ];
				break;
			case 9:
				navi.selectOnLeft	= btns[ i - 1 ];
				navi.selectOnUp		= btns[ i - inPageColCount ];
				navi.selectOnDown	= btns[ i + inPageColCount ];
				navi.selectOnRight	= btns[ i - ( inPageColCount - 1 ) ];
				break;
			// Bottom row wraps down to the top row, e.g. index 12 goes down to 12 − 10 = 2.
			case 10:
				navi.selectOnRight	= btns[ i + 1 ];
				navi.selectOnUp		= btns[ i - inPageColCount ];
				navi.selectOnDown	= btns[ i - bottomStartId ];
				navi.selectOnLeft	= btns[ i + ( inPageColCount - 1 ) ];
				break;
			case 11:
			case 12:
			case 13:
				navi.selectOnRight	= btns[ i + 1 ];
				navi.selectOnLeft	= btns[ i - 1 ];
				navi.selectOnUp		= btns[ i - inPageColCount ];
				navi.selectOnDown	= btns[ i - bottomStartId ];
				break;
			case 14:
				navi.selectOnLeft	= btns[ i - 1 ];
				navi.selectOnUp		= btns[ i - inPageColCount ];
				navi.selectOnDown	= btns[ i - bottomStartId ];
				navi.selectOnRight	= btns[ i - ( inPageColCount - 1 ) ];
				break;
			}

			btns[i].navigation = navi;

			if( ( i + 1 ) % inPageBtnCount == 0 )
				page++;
		}
	}

	//----------
	/// <summary>
	/// ページ移動後処理
	/// </summary>
	//----------
	private void _scrollPage( bool isNext )
	{
		// Going to the next page passes false to movePage and going back passes true; the arrow
		// animation matches the direction.
		if( isNext )
		{
			scroll.movePage( false );
			pageArrow.playArrowR();
		}
		else
		{
			scroll.movePage( true );
			pageArrow.playArrowL();
		}

		// 移動後ページ数更新
		pageNum.setCurrentPage( scroll.CurrentPage + 1 );

		// キャラ画像エリア現在クリア数を更新
		charaIllust.updateClearCount( charaType );

		// 現在の選択アイコンの左クリックと同じ位置に移動させる
		int pageIndex = buttons.IndexOf( btnSelect ) % 15;
		// Keeps the same slot on the new page: index 7 moved to page 2 becomes 7 + 2 × 15 = 37.
		int btnIndex  = pageIndex + scroll.CurrentPage * 15;
		btnSelect = buttons[ btnIndex ];

		// 移動先のボタンを選択させる
		btnSelect.Select();

		// Info and costume icon follow the new btnSelect after the page change.
		string stID =getSelectStageId();
		// ステージ情報更新
		stageInfo.changeStageInfo( stID );

		// 自動生成コスチュームアイコンの変更
		int index = buttons.IndexOf( btnSelect );
		costumeIcon.setCostumeIconFromStageId( stID, charaType, index);
	}

	//----------
	/// <summary>
	/// セットアップ
	/// </summary>
	//----------
	public void init( StageSelect scene, PS_StageInfo stageInfo, PS_IconCostume costumeIcon, PS_CharaClearIllustIcon charaIllust, PS_PageNum pageNum, PS_PageArrow pageArrow )
	{
		// 初期化済みフラグ初期化
		IsInitialized = false;

		// ここでメンバ変数に要素を設定する
		this.scene		= scene;
		// Must run before show; it also resets IsInitialized, so the next show builds the buttons
		// again.
		this.stageInfo	= stageInfo;
		this.costumeIcon	= costumeIcon;
		this.charaIllust = charaIllust;
		this.pageNum	= pageNum;
		this.pageArrow	= pageArrow;

		// 初期は非表示
		drawStyle.hide();
	}

	//----------
	/// <summary>
	/// 更新
	/// </summary>
	//----------
	public void update()
	{
		// ページアニメーション更新
		scroll.update();

		// 入力情報
		GS_Input.E_TYPE type = GameInput.getInputType( GS_Input.E_TYPE.NO1 );

		// At most one action per frame, in priority order: confirm, previous page, next page,
		// otherwise cursor movement.
		if( GameInput.getKeyDown( GS_Input.E_KEY.A, type ) )
		{
			// 選択してあるボタンをクリック
			if( btnSelect )
			{
				// Plays the button's Click animation, then runs its onClick, which for stage
				// buttons is _onClickBtnStage.
				btnSelect.GetComponent<Animator>().SetTrigger( "Click" );
				btnSelect.onClick?.Invoke();

				// ステージ選択シーンのアニメーションタイマーをクリア
				scene.resetAnimTimer();
			}
		}
		else if( GameInput.getKeyDown( GS_Input.E_KEY.L1 ) || GameInput.getMousePress( GS_Input.E_MOUSE.FORWARD, GS_Input.E_TYPE.NO1 ) )
		{
			Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

			// 前ページ移動処理
			_scrollPage( false );

			// ステージ選択シーンのアニメーションタイマーをクリア
			scene.resetAnimTimer();
		}
		else if( GameInput.getKeyDown( GS_Input.E_KEY.R1 ) || GameInput.getMousePress( GS_Input.E_MOUSE.BACK, GS_Input.E_TYPE.NO1 ) )
		{
			Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

			// 次ページ移動処理
			_scrollPage( true );

			// ステージ選択シーンのアニメーションタイマーをクリア
			scene.resetAnimTimer();
		}
		else
		{
			// カーソル移動
			// 最初の位置と違う位置のボタンを選択状態にした場合ステージ情報を変える
			Button btn = btnSelect;
			// navigateButtonRepeat writes the destination into btn; comparing it with the old
			// selection detects a real move.
			GameMaster.navigateButtonRepeat( type, btnSelect, out btn );

			// Only a real move plays the cursor sound and refreshes info, costume icon and the
			// scene timer.
			if( btn != btnSelect )
			{
				Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

				btnSelect = btn;

				string id = getSelectStageId();
				stageInfo.changeStageInfo( id );

				// ステージ情報更新
				PS_BtnStage btnStage = btnSelect.GetComponent<PS_BtnStage>();
				stageInfo.changeStageInfo( btnStage.StageId );

				// 自動生成コスチュームアイコンの変更
				int index = buttons.IndexOf( btnSelect );
				costumeIcon.setCostumeIconFromStageId( btnStage.StageId, charaType, index);

				// ステージ選択シーンのアニメーションタイマーをクリア
				scene.resetAnimTimer();
			}
		}
		

	}

	//----------
	/// <summary>
	/// 表示
	/// </summary>
	//----------
	public void show()
	{
		//----------
		// キャラタイプを保存する
		//----------
		Singleton<GameData>.Instance.LastSelectedStageCharaType = charaType;

		// スクロールの描画スタイルをスタートさせる
		drawStyle.startActIn();

		// キャラ画像を更新
		charaIllust.setIllust( charaType );

		//----------
		// 遅延セットアップ処理を開始する(初回・２回目以降で分ける)
		//----------
		if( IsInitialized == false )
		{
			// IsInitialized is set only after StartCoroutine returns, and the coroutine runs up to
			// its first yield inside that call, so the first setup still sees false and can
			// restore the last-played stage.
			_generateMenu();
			StartCoroutine( coDelaySetup() );
			IsInitialized = true;
		}
		else
			StartCoroutine( coDelaySetup() );

		// ステージ情報と選択ボタンを初期化する
		PS_BtnStage btnStage = btnSelect.GetComponent<PS_BtnStage>();
		IsShow = true;

		// 自動生成コスチュームアイコンの変更
		int index = buttons.IndexOf( btnSelect );
		// btnSelect here is the button coDelaySetup picked before its first yield.
		costumeIcon.setCostumeIconFromStageId( btnStage.StageId, charaType, index);

	}

	//----------
	/// <summary>
	/// 非表示
	/// </summary>
	//----------
	public void hide()
	{
		// Clearing IsShow stops Update's reselection while the draw-out plays.
		IsShow = false;
		drawStyle.startActOut();
	}

	//----------
	/// <summary>
	/// 選択したステージID取得
	/// </summary>
	//----------
	public string getSelectStageId()
	{
		// Requires btnSelect to be set and to carry a PS_BtnStage.
		return btnSelect.GetComponent<PS_BtnStage>().StageId;
	}

	//----------
	/// <summary>
	/// ステージ決定
	/// </summary>
	//----------
	public void decision()
	{
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		// 選択してあるボタンをクリック
		btnSelect.onClick?.Invoke();

		// ステージ選択シーンのアニメーションタイマーをクリア
		scene.resetAnimTimer();
	}

	//----------
	/// <summary>
	/// クリック
	/// </summary>
	//----------
	public void onClick( GameObject go )
	{
		// Dispatches on the clicked object's name; only Arrow_L and Arrow_R act, and any other
		// name does nothing.
		switch( go.name )
		{
		case "Arrow_L":		// ページ戻る
			Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

			// 前ページ移動処理
			_scrollPage( false );

			// ステージ選択シーンのアニメーションタイマーをクリア
			scene.resetAnimTimer();
			break;
		case "Arrow_R":		// ページ送る
			Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

			// 次ページ移動処理
			_scrollPage( true );

			// ステージ選択シーンのアニメーションタイマーをクリア
			scene.resetAnimTimer();
			break;
		}
	}

	//----------
	/// <summary>
	/// ステージ決定前遷移
	/// </summary>
	//----------
	public void onEnter( GameObject go, PointerEventData eventData )
	{
		// Recorded before the checks below, so onPointerUp can use it even when this call returns
		// early.
		pointerEnter = go; // ポインターが重なっているオブジェクトのセット

		GameObject pointerClick = eventData.pointerClick;

		// When eventData already names a click target other than this list's own GameObject, the
		// hover selects nothing and the pending click is cancelled.
		if( pointerClick != null && pointerClick != base.gameObject )
		{
			eventData.eligibleForClick = false;
			return;
		}

		// 現在の選択ステージと同一であれば処理終了
		if( getSelectStageId() == go.GetComponent<PS_BtnStage>().StageId )
			return;

		// ステージ選択ボタンのステージ情報を取得する
		string id = go.GetComponent<PS_BtnStage>().StageId;
		
		// ステージ情報更新
		btnSelect = go.GetComponent<Button>();
		stageInfo.changeStageInfo( id );

		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		btnSelect.Select();

		PS_BtnStage btnStage = btnSelect.GetComponent<PS_BtnStage>();
		stageInfo.changeStageInfo( btnStage.StageId );

		// 自動生成コスチュームアイコンの変更
		int index = buttons.IndexOf( btnSelect );
		costumeIcon.setCostumeIconFromStageId( btnStage.StageId, charaType, index);

		// ステージ選択シーンのアニメーションタイマーをクリア
		scene.resetAnimTimer();
	}

	//----------
	/// <summary>
	/// ステージ決定処理
	/// </summary>
	//----------
	public void onPointerUp( GameObject go, PointerEventData eventData )
	{
		// Acts only when the release comes from a different button than the hovered one; the
		// selection then moves to the hovered button without clicking it.
		if( pointerEnter == null )
			return;

		if( go == pointerEnter )
			return;

		go = pointerEnter;

		// ステージ選択ボタンのステージ情報を取得する
		string id = go.GetComponent<PS_BtnStage>().StageId;
		
		btnSelect = go.GetComponent<Button>();
		stageInfo.changeStageInfo( id );

		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		// 移動先のボタンを選択状態にする	
		btnSelect.Select();

		PS_BtnStage btnStage = btnSelect.GetComponent<PS_BtnStage>();
		stageInfo.changeStageInfo( btnStage.StageId );

		// 自動生成コスチュームアイコンの変更
		int index = buttons.IndexOf( btnSelect );
		costumeIcon.setCostumeIconFromStageId( btnStage.StageId, charaType, index);

		// ステージ選択シーンのアニメーションタイマーをクリア
		scene.resetAnimTimer();
	}
}
