/*
 * Popup that shows the reward earned in a puzzle. Start reads RewardType from the Puzzle_Result
 * component and shows only the matching panel in menuUis. For a page illustration it loads a
 * sprite under a key built from the last selected stage's character type, and hideStart releases
 * that key. The input and close handling matches the other result windows: nothing happens until
 * the draw act reaches PLAY, then A or cancel presses selectBtn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Win_GetItem : GS_WindowBase {
	/// <summary>
	/// NONE has no panel. Each of the other values, minus 1, is its index in menuUis.
	/// </summary>
	public enum E_REWARD_TYPE {
		NONE,
		COSTUME,
		FURNITURE,
		MUSIC,
		PAGE_ILLUST
	}

	/// <summary>
	/// Order must follow E_REWARD_TYPE without NONE: costume, furniture, music, page illustration.
	/// </summary>
	[SerializeField] private GameObject[] menuUis = null;
	[SpaceAttribute(20)]
	[SerializeField] private PS_IconCostume iconCostume = null;
	[SerializeField] private TextMeshProUGUI txtCostumeName = null;
	[SpaceAttribute(20)]
	[SerializeField] private TextMeshProUGUI txtMusicTitle = null;
	[SerializeField] private TextMeshProUGUI txtMusicComposer = null;
	[SpaceAttribute(20)]
	[SerializeField] private Image iconPageIllust = null;
	[SerializeField] private Button selectBtn = null;

	/// <summary>
	/// Set only for PAGE_ILLUST. It stays empty for other rewards, so hideStart releases nothing
	/// for them.
	/// </summary>
	private string key;

	private bool isCompDraw = false;

	// Start is called before the first frame update
	void Start() {
		key = "";
		isCompDraw = false;
		// アクト設定
		GetComponent<CP_DrawStyle>().setEvent(
			this.onDisplayCompolete,
			this.onHideComplete
			);

		// Depends on a Puzzle_Result component on an active object with that name.
		var reward = GameObject.Find("Puzzle_Result").GetComponent<Puzzle_Result>();
		E_REWARD_TYPE type = reward.RewardType;

		_setMenu( type );
	}

	// 表示処理が終わる瞬間に呼ばれる
	void onDisplayCompolete() {
	}

	// 消える処理が終わる瞬間に呼ばれる
	void onHideComplete() {
	}

	private void _setMenu(E_REWARD_TYPE type) {
		// Hides every panel first so that only one stays visible. With NONE, all of them stay
		// hidden.
		for (int i = 0; i < menuUis.Length; ++i) {
			menuUis[i].SetActive (false);
		}

		switch (type) {
		case E_REWARD_TYPE.COSTUME:
			// COSTUME is 1, so this enables menuUis[0].
			menuUis [(int)E_REWARD_TYPE.COSTUME - 1].SetActive (true);
			// The icon shows the costume id currently held by PS_GameMng.
			iconCostume.setCostumeIcon( SingletonMono<PS_GameMng>.Instance.CostumeId);
			break;

		case E_REWARD_TYPE.FURNITURE:
            menuUis [(int)E_REWARD_TYPE.FURNITURE - 1].SetActive (true);
			break;

		case E_REWARD_TYPE.MUSIC:
			menuUis [(int)E_REWARD_TYPE.MUSIC - 1].SetActive (true);
			break;

		case E_REWARD_TYPE.PAGE_ILLUST:
			menuUis [(int)E_REWARD_TYPE.PAGE_ILLUST - 1].SetActive (true);
			var charaType = (int)Singleton<GameData>.Instance.LastSelectedStageCharaType;
			// For example, character type 2 gives the key "CharaIllust_2".
			key = string.Format( "CharaIllust_{0}", charaType );
			// Loads under the key, then reads the sprite back through the same key. The same key
			// is later released in hideStart.
			SingletonMono<GS_AddressablesMng>.Instance.load<Sprite> (key);
			iconPageIllust.sprite = SingletonMono<GS_AddressablesMng>.Instance.getData (key) as Sprite;
			break;
		}
	}

	// ウィンドウオープン・複数開いた場合の更新時に呼ばれる
	public override void setParam( Dictionary<string, string> dicParam ) {
		// A null dictionary leaves bEnableEscape unchanged.
		if( null == dicParam ) { return; }
		
		if( dicParam.ContainsKey( GS_WindowMng.KEY_ENABLE_ESCAPE ) ) {
			// Only "1" enables escape, and any other value disables it.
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
			// A close callback, if set, replaces closing through the window manager.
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
			// Focus and input handling wait until the draw act reaches PLAY.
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
		// Either confirm on player one's device or cancel presses selectBtn.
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

		// Releases the illustration loaded by _setMenu before the base hide begins.
		if (!string.IsNullOrEmpty (this.key)) {
			SingletonMono<GS_AddressablesMng>.Instance.release(this.key);
		}

		base.hideStart();
	}

}
