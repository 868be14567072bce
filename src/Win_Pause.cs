/*
 * Pause menu for a puzzle. It shows the three mission results of the last played stage, the
 * current song and a label for the input device. Each window update refreshes the song whenever
 * PS_GameMng's BGM id changes and keeps selectBtn focused. Once the act is in PLAY state, confirm
 * presses that button, cancel or pause closes the window, and directional input moves the
 * selection. Pointer enter, exit and up handlers keep selectBtn in step with the mouse. Button 0
 * and closing turn off raycasts on every button so that later clicks don't reach them.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class Win_Pause : GS_WindowBase {
	/// <summary>
	/// Every menu button. Their Image raycastTarget is switched off by onClose and by a press of
	/// button 0.
	/// </summary>
	[SerializeField] private UnityEngine.UI.Button[] btn = null;

	//ミッションクリア状況画像
	[SerializeField] private GameObject goMissionClear1 = null;
	[SerializeField] private GameObject goMissionClear2 = null;
	[SerializeField] private GameObject goMissionClear3 = null;

	[SerializeField] private Button selectBtn = null;

	/// <summary>
	/// The button currently under the pointer, or null after it leaves. onPointerUp reads it.
	/// </summary>
	private Button pointerEnter;

	[SerializeField] private PS_TextScroll txtSongTitle = null;
	[SerializeField] private TextMeshProUGUI txtComposer = null;
	[SerializeField] private TextMeshProUGUI txtController = null;

	/// <summary>
	/// Compared with PS_GameMng.BgmId on every update so the song text follows BGM changes.
	/// </summary>
	private int displayingMusicId = 0;

	// Start is called before the first frame update
	void Start() {
		displayingMusicId = SingletonMono<PS_GameMng>.Instance.BgmId;

		_checkMission();

		_checkMusic();

		// Starting from None means the first Update writes the label unless the current type is
		// also None.
		eKeyType = GS_Input.E_KEY_TYPE.None;
	}

	GS_Input.E_KEY_TYPE eKeyType;
	private void Update() {
		// Rewrites the label only when the device type differs from the last one seen.
		if (GameInput.KEY_TYPE != eKeyType) {
			eKeyType = GameInput.KEY_TYPE;
			// Keyboard shows "Label_Keyboard", and every other type shows "Label_Controller".
			txtController.GetComponent<CP_LanguageText>().updateLabel(((eKeyType == GS_Input.E_KEY_TYPE.Keyboard) ? "Label_Keyboard" : "Label_Controller"));
		}
	}

	private void _checkMission() {
		/* ミッション状態確認 */
		string lastSelect = Singleton<GameData>.Instance.CommonData.getLastPlay();
		var lastSelectData = Singleton<GameData>.Instance.StageData.getStageData( lastSelect );
		// Each mark is shown only when its stage field equals 1. Any other value hides it.
		bool clear = ( lastSelectData.IS_CLEAR == 1 ) ? true : false;
		bool noHint = ( lastSelectData.NO_HINT == 1 ) ? true : false;
		bool missMission = ( lastSelectData.MISSION_MISS == 1 ) ? true : false;

		goMissionClear1.SetActive( clear );
		goMissionClear2.SetActive( noHint );
		goMissionClear3.SetActive( missMission );
	}

	private void _checkMusic() {
		txtSongTitle.init( Singleton<GameData>.Instance.MusicTable.getTitle( displayingMusicId ), false );
		txtComposer.SetText( Singleton<GameData>.Instance.MusicTable.getComposer( displayingMusicId ) );
	}

	// ウィンドウオープン・複数開いた場合の更新時に呼ばれる
	public override void setParam( Dictionary<string, string> dicParam ) {
		if( null == dicParam ) { return; }

		if( dicParam.ContainsKey( GS_WindowMng.KEY_ENABLE_ESCAPE ) ) {
			if( dicParam[ GS_WindowMng.KEY_ENABLE_ESCAPE ] == "1" ) {
				bEnableEscape = true;
			}
			else {
				bEnableEscape = false;
			}
		}
	}

	// Escape処理
	public override void onClickEscape() {
		if( bEnableEscape == false ) { return; }
		//アクト中処理を弾く
		if( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState()
			 && CP_DrawStyle.E_ACT_TYPE.IN != GetComponent<CP_DrawStyle>().getActType() ) {
			return;
		}
		Singleton<GS_WindowMng>.Instance.closeWindow( nPrevId );
	}

	public void onClick( int nBtn ) {
		//アクト中処理を弾く
		if( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) {
			return;
		}

		// Only button 0 turns off raycasts on every button, so later pointer clicks no longer
		// reach them.
		if (nBtn == 0) {
			for (int i = 0; i < btn.Length; ++i) {
				btn [i].GetComponent<Image> ().raycastTarget = false;
			}
		}

		// SE再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter" );
		// 渡された追加処理があったら実行
		if( onCenterClick != null ) {
			onCenterClick( this.gameObject, nBtn );
		}

	}

	public void onClose() {
		//アクト中処理を弾く
		if( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) {
			return;
		}
		// Closing always turns off raycasts and plays the cancel sound first, whichever close path
		// follows.
		for (int i = 0; i < btn.Length; ++i) {
			btn [i].GetComponent<Image> ().raycastTarget = false;
		}

		// SE再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel" );

		// バツボタンは渡された追加処理を優先する
		if( onCloseClick != null ) {
			// A given close callback replaces the default close.
			onCloseClick( this.gameObject, 0 );
			return;
		}
		// スタックの最新に渡すために自分の手前のIDを渡して閉じるを実行
		Singleton<GS_WindowMng>.Instance.closeWindow( nPrevId );
	}

	// ウィンドウごとの基礎更新処理
	public override void update() {

		// Runs before the PLAY check, so the song text updates even while the window is animating.
		if (this.displayingMusicId != SingletonMono<PS_GameMng>.Instance.BgmId) {
			this.displayingMusicId = SingletonMono<PS_GameMng>.Instance.BgmId;
			this._checkMusic();
		}


		// Selection is also kept before the PLAY check.
		if (selectBtn) {
			selectBtn.Select();
		}

		//アクト中処理を弾く
		if( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) {
			return;
		}

		// 入力処理
		GS_Input.E_TYPE nCtrl = GameInput.getInputType( GS_Input.E_TYPE.NO1 );

		// 選択ボタンの押下
		// 「ポーズそのものが選択されているとき」に限り、ポーズ解除ボタンとして機能する
		if( GameInput.getKeyDown( GS_Input.E_KEY.A, nCtrl ) ) {
			if ( selectBtn ) {
				// Plays the press animation by hand, because invoking onClick directly does not
				// trigger the button's pressed transition.
				selectBtn.GetComponent<Animator>().SetTrigger("Click");
				selectBtn.onClick?.Invoke();
			}
        }
		// キャンセルボタン（やポーズボタンの再フォーカス）
		// 「ポーズそのものが選択されていないとき」に限り、ポーズ解除ボタンとして機能する
		else if( GameInput.getCancelKey() || GameInput.getKeyDown( GS_Input.E_KEY.PAUSE, nCtrl ) ) {
			// ポーズ用ボタンを解除
			onClose();
		}
		else {
			/* メニュー移動 */
			Button returnBtn;
			// Returns the button reached by directional input, or selectBtn itself when no move
			// happened.
			GameMaster.navigateButtonRepeat(  nCtrl, selectBtn, out returnBtn );
			// 移動したら
			if ( returnBtn != selectBtn ) {
				selectBtn = returnBtn;
				// SE再生
				Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor" );
			}
		}
	}

	// 選択時SE再生
	public void onEnter( GameObject go, PointerEventData eventData ) {
		// Remembered even when the rest of the method returns early, so onPointerUp can use it.
		pointerEnter = go.GetComponent<Button>();

		//クリックしていたら
		if (eventData.pointerClick != null) {
			eventData.eligibleForClick = false;
			return;
		}

		// No sound and no change during the OUT act, or when the pointer re-enters the button that
		// is already selected.
		if ( GetComponent<CP_DrawStyle>().getActType() == CP_DrawStyle.E_ACT_TYPE.OUT
			|| selectBtn == go.GetComponent<Button>() ) { //アクト中、二度目のSE再生を抑制
			return;
		}
		else {
			// SE再生
			Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor" );
			// 選択中ボタン保持
			selectBtn = go.GetComponent<Button>();
		}
	}

	/// <summary>
	/// Clears the hovered button, so a release after leaving all buttons changes nothing.
	/// </summary>
	public void onExit( GameObject go, PointerEventData eventData ) {
		pointerEnter = null;
	}

	public void onPointerUp( GameObject go, PointerEventData eventData ) {
		//押したボタンが違っていたら早期リターン
		if ( pointerEnter == null ) { return; }
		// When the press ended on the button that is still hovered, nothing happens. Releasing
		// over a different hovered button moves the selection there.
		if ( go == pointerEnter.gameObject ) { return; }

		// SE再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor" );
		// 選択中ボタン保持
		selectBtn = pointerEnter;
	}

	// 描画開始
	public override void drawStart() {
		base.drawStart();
	}

	// 削除開始
	public override void hideStart() {
		CP_DrawStyle.E_ACT_STATE eState = GetComponent<CP_DrawStyle>().getState();
		base.hideStart();
	}

}
