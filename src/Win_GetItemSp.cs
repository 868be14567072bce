/*
 * Popup that shows the illustration for the stage played last. Start derives an addressable key
 * from the last played stage id, then loads the sprite and shows it. hideStart releases that key.
 * The focus, input and close behaviour follows the other result windows: nothing reacts until the
 * draw act reaches PLAY.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Win_GetItemSp : GS_WindowBase {
	[SpaceAttribute(20)]
	[SerializeField] private Image iconIllust = null;
	[SerializeField] private Button selectBtn = null;

	/// <summary>
	/// Assigned in Start and released in hideStart.
	/// </summary>
	private string key;

	private bool isCompDraw = false;

	// Start is called before the first frame update
	void Start() {
		isCompDraw = false;
		// アクト設定
		GetComponent<CP_DrawStyle>().setEvent(
			this.onDisplayCompolete,
			this.onHideComplete
			);

		var lastPlay = Singleton<GameData>.Instance.CommonData.getLastPlay();
		// Uses only the part of the id before the first underscore. For example, "abc_01" becomes
		// "Illust_abc", and an id with no underscore is used whole.
		key = "Illust_" + lastPlay.Split('_')[0];
		// Loads the sprite under the key, then reads it back through the same key.
		SingletonMono<GS_AddressablesMng>.Instance.load<Sprite> (key);
		iconIllust.sprite = SingletonMono<GS_AddressablesMng>.Instance.getData (key) as Sprite;
	}

	// 表示処理が終わる瞬間に呼ばれる
	void onDisplayCompolete() {
	}

	// 消える処理が終わる瞬間に呼ばれる
	void onHideComplete() {
	}

	// ウィンドウオープン・複数開いた場合の更新時に呼ばれる
	public override void setParam( Dictionary<string, string> dicParam ) {
		// A null dictionary keeps the current escape setting.
		if( null == dicParam ) { return; }

		if( dicParam.ContainsKey( GS_WindowMng.KEY_ENABLE_ESCAPE ) ) {
			// Only "1" turns escape on, and any other value turns it off.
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
		// バツボタンは渡された追加処理を優先する
		if( onCloseClick != null ) {
			// The close callback, when given, takes over instead of the default close.
			onCloseClick( this.gameObject, 0 );
			return;
		}
		// スタックの最新に渡すために自分の手前のIDを渡して閉じるを実行
		Singleton<GS_WindowMng>.Instance.closeWindow( nPrevId );
	}

	// ウィンドウごとの基礎更新処理
	public override void update() {
		//アクト中処理を弾く
		if( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) {
			// Before PLAY, no focus or input handling happens.
			return;
		}
		

		//アクト中に選択ボタンを設定しなおさないように
		if (!this.isCompDraw) {
			this.isCompDraw = true;
		}

		// ボタン選択
		selectBtn.Select();

		// 入力処理
		GS_Input.E_TYPE nCtrl = GameInput.getInputType( GS_Input.E_TYPE.NO1 );
		// Confirm on player one's device and cancel both press selectBtn.
		if ( GameInput.getKeyDown( GS_Input.E_KEY.A, nCtrl ) || GameInput.getCancelKey() ) {
			if ( selectBtn != null ) {
				selectBtn.onClick?.Invoke();
			}
		}
	}

	// 描画開始
	public override void drawStart() {
		base.drawStart();
	}

	// 削除開始
	public override void hideStart() {
		CP_DrawStyle.E_ACT_STATE eState = GetComponent<CP_DrawStyle>().getState();
		base.hideStart();
		// Here the release happens after base.hideStart has started.
		SingletonMono<GS_AddressablesMng>.Instance.release(this.key);
	}

}
