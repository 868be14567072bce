/*
 * Runs the pad and keyboard key-configuration page inside the Settings scene. _changeMenu switches
 * between two tabs, and a per-frame phase machine advances only while the scene is in its play
 * phase and no window is open. In the pad tab, navigation moves btnSelect and a cursor sized to
 * it; confirming opens that PS_BtnChangeKey for input, masks its action in keyMask and blocks
 * going back to the main menu. Key buttons report changes through _onChangeKey: a reset asks for
 * confirmation in a window, while other changes only refresh the key icons. The keyboard tab hands
 * its per-frame work to keyboard.update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定画面 / キーコンフィグ (パッド)
/// </summary>
public class Settings_Controller : GS_PageBase
{
    /// <summary>
    /// メイン
    /// </summary>
    public enum E_MENU
    {
        E_CONTROLLER = 0,		// コントローラー
        E_KEYBOARD,         // キーボード
        MAX,
    }

    /// <summary>
    /// Indexed by E_KEY_ACTION; Start sizes and places the cursor from the entry at currentSelect's
    /// index.
    /// </summary>
    [EnumIndex(typeof(SettingSaveData.E_KEY_ACTION)), SerializeField]
    private PS_BtnChangeKey[] btnKeySetting;
    [SerializeField]
    private Transform cursor;
	[SerializeField]
	private Button btnSelect;
    [SerializeField]
    private PS_KeyMask keyMask;

    /// <summary>
    /// Used only to place the cursor in Start; later moves follow btnSelect.
    /// </summary>
    private SettingSaveData.E_KEY_ACTION currentSelect;

    // 現在のメニュー
    private E_MENU eMenu;

    // タブ
    [SerializeField]
    private GameObject[] goTab;
    // メニュー背景
    [SerializeField]
    private GameObject[] goMenu;

    [SerializeField]
    private PS_Keyconfig keyboard;

    // シーン
    private Settings scene;

    /// <summary>
    /// 起動処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        currentSelect = SettingSaveData.E_KEY_ACTION.PAINT;

        // goTab and goMenu are indexed in parallel and need at least E_MENU.MAX entries.
        // Everything starts hidden, so _changeMenu turns on only the pad tab.
        for(int i = 0; i < goTab.Length; i++) {
            goTab[i].GetComponent<PS_TabIcon>().setState(false);
            goMenu[i].SetActive(false);
        }

        // eMenu still holds its default E_CONTROLLER here, so _changeMenu first hides index 0 and
        // then shows it.
        _changeMenu(E_MENU.E_CONTROLLER);
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // scene must be found before any Update, since Update reads scene.IsPlayPhase first.
        scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>();
        _initKeyBtns();

        cursor.GetComponent<RectTransform>().sizeDelta = btnKeySetting[(int)currentSelect].GetComponent<RectTransform>().sizeDelta;
        cursor.position = btnKeySetting[(int)currentSelect].transform.position;
        keyMask.init();

        ePhase = E_PHASE.SETUP;

    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        if(!scene.IsPlayPhase) {
            return;
        }

        // ウィンドウを表示しているとき
        if(Singleton<GS_WindowMng>.Instance.isDrawWindow()) {
            return;
        }

        // SETUP and ACT_IN each take one frame. DRAW repeats until ePhase is set to ACT_OUT, and
        // HIDE waits for the part animations before NONE.
        switch(ePhase) {
            case E_PHASE.SETUP:
                ePhase = E_PHASE.ACT_IN;
                break;

            case E_PHASE.ACT_IN:
                updateActIn();
                ePhase = E_PHASE.DRAW;
                break;

            case E_PHASE.DRAW:
                _updateDraw();
                break;

            case E_PHASE.ACT_OUT:
                updateActOut();
                ePhase = E_PHASE.HIDE;
                break;

            case E_PHASE.HIDE:
                if(isPartsAnimComplete()) {
                    ePhase = E_PHASE.NONE;
                }
                break;
        }
    }

    /// <summary>
    /// 描画処理の更新
    /// </summary>
    private void _updateDraw()
    {
        SettingSaveData.E_KEY_ACTION tempKeySetting;

	    GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

	    // 選択中のボタンを入力中
		if(btnSelect.GetComponent<PS_BtnChangeKey>().IsOpen) {
            btnSelect.GetComponent<PS_BtnChangeKey>().update();

            if(GameInput.getKeyDown(GS_Input.E_KEY.ESC, GameInput.getInputType(GS_Input.E_TYPE.NO1)) || GameInput.getMouseDown(GS_Input.E_MOUSE.RIGHT, GS_Input.E_TYPE.NO1)) {
				Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
				btnSelect.GetComponent<PS_BtnChangeKey>().closeSetting();
                // Resetting the mask after a cancel clears the action that was masked when the
                // setting opened.
                keyMask.init();
            }

            return;
        }

        // L1/R1 tab cycling is available only off consumer platforms.
        if(!GamePlatform.isConsumer()) {
            if(GameInput.getKeyDown(GS_Input.E_KEY.L1, inputType)) {
                // Adding MAX keeps the dividend non-negative, because C# % keeps the sign. For
                // example, from E_CONTROLLER (0) the result is (2 + 0 - 1) % 2 = 1, which is
                // E_KEYBOARD; with two menus, R1 gives the same result.
                _changeMenu((E_MENU)(((int)E_MENU.MAX + (int)eMenu - 1) % (int)E_MENU.MAX));

            } else if(GameInput.getKeyDown(GS_Input.E_KEY.R1, inputType)) {
                _changeMenu((E_MENU)(((int)E_MENU.MAX + (int)eMenu + 1) % (int)E_MENU.MAX));
            }
        }

		// パッドモード
		Button temp;
        switch(eMenu) {
			// パッドモード
			case E_MENU.E_CONTROLLER:
                {
                    // Set on every idle pad-tab frame and cleared when a key setting opens, so
                    // going back is allowed only while no key is being captured.
                    scene.CanBackToMainMenu = true;

					// 決定
                    if(GameInput.getKeyDown(GS_Input.E_KEY.A, inputType)) {
                        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                        btnSelect.GetComponent<PS_BtnChangeKey>().openSetting();
                        scene.CanBackToMainMenu = false;

						// キー入力待ち開始
						if(btnSelect.GetComponent<PS_BtnChangeKey>() != null) {
                            tempKeySetting = btnSelect.GetComponent<PS_BtnChangeKey>().Action;
                            // The mask is given the action that is being rebound.
                            keyMask.maskKey(tempKeySetting);
                        }

                        return;
                    }

					// 方向キー入力判定
					GameMaster.navigateButtonRepeat(inputType, btnSelect, out temp);
                    // No move means no sound and no cursor update this frame.
                    if(temp == btnSelect) {
						return;
					}

					btnSelect =  temp;
                    Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

					// カーソルを動かす
					cursor.GetComponent<RectTransform>().sizeDelta = btnSelect.GetComponent<RectTransform>().sizeDelta;
					cursor.position = btnSelect.transform.position;
                    break;
				}
                
			// キーボードモード
			case E_MENU.E_KEYBOARD: {
                    keyboard.update();
                    break;
                }
        }
	}

    /// <summary>
    /// キー設定のイベント登録など
    /// </summary>
    private void _initKeyBtns()
    {
        // Start calls this once, so each button gets _onChangeKey a single time.
        for(int i = 0; i < btnKeySetting.Length; i++) {
            btnKeySetting[i].init();
            btnKeySetting[i].onChangeKey += _onChangeKey;
            // The button whose Action has underlying value 0 gets onDeselect after init.
            if((int)btnKeySetting[i].Action == 0) {
                btnKeySetting[i].onDeselect();
            }
        }
    }

    /// <summary>
    /// キーアイコンの更新
    /// </summary>
    private void _updateKeySetting()
    {
        for(int i = 0; i < btnKeySetting.Length; i++) {
            btnKeySetting[i].updateIcon();
        }
        keyMask.init();
    }

    /// <summary>
    /// キーの変更後イベント
    /// </summary>
    /// <param name="isReset">リセットされたか</param>
    private void _onChangeKey(bool isReset)
    {
        // リセットされた場合、表示を更新
        if(isReset) {
            // The title text for the confirm window comes from the SETTINGS_CONTROLLER_RESET
            // label.
            Dictionary<string, string> dicArgs = new Dictionary<string, string>();
            string text = Singleton<GameData>.Instance.getLabel("SETTINGS_CONTROLLER_RESET");
            dicArgs.Add(GS_WindowMng.KEY_TITLE, text);

            // The scene is paused before the window opens; _onWindowClick always unpauses it,
            // whichever button was pressed.
            scene.pause();

            // 確認ウィンドウ表示
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_Confirm", dicArgs, _onWindowClick);
            // On reset the icons are not refreshed here; _onWindowClick refreshes them only after
            // the L button confirms.
            return;
        }

        _updateKeySetting();
    }

    /// <summary>
    /// ウィンドウのボタンが押された時
    /// </summary>
    /// <param name="go">ウィンドウ</param>
    /// <param name="eType">押されたボタン</param>
    private void _onWindowClick(GameObject go, int eType)
    {
        // L confirms the reset and R declines it. Other windows or button values skip both
        // branches but still unpause the scene and close the window.
        if(go.name == "Win_Confirm") {
            if((int)GS_WindowMng.E_BTN_TYPE.L == eType) {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                Singleton<GameData>.Instance.SettingData.resetKeySetting();
                _updateKeySetting();
            } else if((int)GS_WindowMng.E_BTN_TYPE.R == eType) {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            }
        }
        scene.unpause();

        Singleton<GS_WindowMng>.Instance.closeWindow(0);
    }

    /// <summary>
    /// メニュー変更
    /// </summary>
    /// <param name="eMenu">変更先のメニュー</param>
    private void _changeMenu(E_MENU eMenu)
    {
        // Hides the current tab and page before switching; together with Awake hiding everything,
        // only the selected menu stays visible.
        goTab[(int)this.eMenu].GetComponent<PS_TabIcon>().setState(false);
        goMenu[(int)this.eMenu].SetActive(false);

        this.eMenu = eMenu;

        goMenu[(int)this.eMenu].SetActive(true);
        goTab[(int)this.eMenu].GetComponent<PS_TabIcon>().setState(true);
    }

    /// <summary>
    /// コントローラー or キーボード タブをクリックした時
    /// </summary>
    /// <param name="go">クリックされたオブジェクト</param>
    public void onClick(GameObject go)
    {
        switch(go.name) {
            case "Tab_Controller":
                _changeMenu(E_MENU.E_CONTROLLER);
                return;

            case "Tab_Keyboard":
                _changeMenu(E_MENU.E_KEYBOARD);
                return;

            // Any object other than the two tabs is treated as a key button click and opens
            // btnSelect, which onEnter has set to the hovered button.
            default:
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                btnSelect.GetComponent<PS_BtnChangeKey>().openSetting();
                scene.CanBackToMainMenu = false;
                if(btnSelect.GetComponent<PS_BtnChangeKey>() != null) {
                    SettingSaveData.E_KEY_ACTION tempKeySetting = btnSelect.GetComponent<PS_BtnChangeKey>().Action;
                    keyMask.maskKey(tempKeySetting);
                }
                return;
        }

    }

    /// <summary>
    /// ボタンにカーソルがあった
    /// </summary>
    /// <param name="go">カーソルが乗ったオブジェクト</param>
    public void onEnter(GameObject go)
    {
        // Unlike the pad path, this plays the cursor sound even when the pointer re-enters the
        // button that is already selected.
        btnSelect = go.GetComponent<Button>();
        btnSelect.Select();
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        cursor.GetComponent<RectTransform>().sizeDelta = btnSelect.GetComponent<RectTransform>().sizeDelta;
        cursor.position = btnSelect.transform.position;
    }
}
