/*
 * Runs the settings menu scene as a phase machine driven from Update. SETUP loads the scene BGM
 * and picks the starting button, FADE_IN waits for the fade and may start the BGM, PLAY handles
 * input, and FADE_OUT waits for the fade before asking GameMain to change to eNextScene. Pad
 * input, pointer events and onClock all act on selectBtn. Highlight moves go through shared tween
 * fields that Update advances every frame. Each onButton method records the chosen page in
 * GameData, sets eNextScene and starts the fade-out.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定メニュー
/// </summary>
public class SettingMenu : SceneBase
{
    /// <summary>
    /// フェーズ
    /// </summary>
    private enum E_PHASE
    {
        /// <summary>
        /// NONE has no case in Update, so once it is set after the scene change request, no phase
        /// handler runs again.
        /// </summary>
        NONE = 0,	// なし
        SETUP,      // 初期化
        FADE_IN,    // フェードイン
        PLAY,       // プレイ
        FADE_OUT,   // フェードアウト
        MAX,
    }

	/// <summary>
	/// _setInitSelectButton maps pages to indices 0 to 5, so the array needs at least six buttons
	/// in that order: sound, window, pad key config, keyboard key config, how-to, credit.
	/// </summary>
	[SerializeField] private Button[] buttons;
	[SerializeField] private PS_BtnGuideController btnGuideController;

	/// <summary>
	/// Currently highlighted button; every input path reads or replaces it. _setInitSelectButton
	/// sets it before the first PLAY frame.
	/// </summary>
	private Button selectBtn = null;
    /// <summary>
    /// Button the pointer is over, set by onEnter and cleared by onExit; onPointerUp uses it to
    /// move the selection after a press ends elsewhere.
    /// </summary>
    private Button pointerEnter = null;

    // BGM
    private string bgmKey = null;

    [SerializeField] private GameObject goCursor;
    /// <summary>
    /// Cursor tween state: while bMove is true, Update interpolates goCursor from vecStartPos to
    /// vecEndPos over 0.1 seconds measured from fAnimStartTime.
    /// </summary>
    private bool bMove = false;
    private float fAnimStartTime = 0.0f;
	private Vector2 vecStartPos;
	private Vector2 vecEndPos;

	// フェーズ
	private E_PHASE ePhase = E_PHASE.SETUP;
    // 次のシーン
    private Conf_Game.E_SCENE eNextScene = Conf_Game.E_SCENE.MAIN_MENU;

    /// <summary>
    /// 起動処理
    /// </summary>
    private void Awake()
    {
        setup();	// セットアップ
        setBgCanvas();	// BGキャンバスセット

        setUiCanvas();	// UIキャンバスセット

        ePhase = E_PHASE.SETUP;
        // Default destination; the cancel key and Back paths leave it unchanged, so they return to
        // the main menu.
        eNextScene = Conf_Game.E_SCENE.MAIN_MENU;
        // Key of this scene's BGM, used to load it in SETUP, play it in FADE_IN and unload it in
        // FADE_OUT.
        bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.SETTINGS);

		btnGuideController.init();
	}

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        // Each phase handler runs once per frame and advances ePhase itself, while the cursor
        // tween below runs in every phase.
        switch (ePhase)
        {
            case E_PHASE.SETUP:
                _updateSetup();
                break;

            case E_PHASE.FADE_IN:
                _updateFadeIn();
                break;

            case E_PHASE.PLAY:
                _updatePlay();
                break;

            case E_PHASE.FADE_OUT:
                _updateFadeOut();
                break;
        }

		// カーソル
		if (bMove) {
            // Fraction of the 0.1 second tween that has elapsed; for example, 0.05 seconds after
            // the start fRate is 0.5 and the cursor sits halfway. Vector2.Lerp clamps the rate to
            // 1, so a late frame lands exactly on vecEndPos before bMove is cleared.
            float fRate = (Time.time - fAnimStartTime) / 0.1f;
			goCursor.transform.localPosition = Vector2.Lerp(vecStartPos, vecEndPos, fRate);
            if(1.0f <= fRate) {
                bMove = false;
            }
		}
	}

    /// <summary>
    /// 準備処理の更新
    /// </summary>
    private void _updateSetup()
    {
        // The clip loaded here is unloaded only when leaving for the main menu.
        Singleton<GS_AudioMng>.Instance.loadAudioClip(bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME);

        // 選択項目を初期レイアウトに設定
        _setInitSelectButton();
        // Snaps the cursor straight onto the starting button without a tween.
        goCursor.transform.localPosition = selectBtn.transform.localPosition;
        SingletonMono<GS_FadeMng>.Instance.startFadeIn();
		ePhase = E_PHASE.FADE_IN;
	}

    /// <summary>
    /// フェードインの更新
    /// </summary>
    private void _updateFadeIn()
    {
        // Waits on the fade manager each frame; input is not read until the fade has finished.
        if(SingletonMono<GS_FadeMng>.Instance.isFade()) {
            return;
        }

        // BGM is started only when arriving from the main menu or credit scene; from any other
        // previous scene nothing is started here.
        bool bDemoReturn = Singleton<GS_SceneMng>.Instance.getPrevSceneName() == Conf_Game.SceneName[(int)Conf_Game.E_SCENE.MAIN_MENU];
        bool bTutorialReturn = Singleton<GS_SceneMng>.Instance.getPrevSceneName() == Conf_Game.SceneName[(int)Conf_Game.E_SCENE.CREDIT];
        if (bDemoReturn || bTutorialReturn) {
            Singleton<GS_AudioMng>.Instance.playBGM(bgmKey);
        }

        // The guide animation runs only during PLAY; every exit path sets it back to false.
        btnGuideController.IsPlayAnim = true;
        ePhase = E_PHASE.PLAY;
	}

    /// <summary>
    /// 操作可能状態の更新
    /// </summary>
    private void _updatePlay()
    {
	    btnGuideController.update();

		GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        // Confirm plays the button's Animator "Click" trigger, so the selected button needs an
        // Animator, then fires its onClick listeners; returning skips cancel and navigation this
        // frame.
        if(GameInput.getKeyDown(GS_Input.E_KEY.A, inputType)) {
            if(selectBtn) {
                selectBtn.GetComponent<Animator>().SetTrigger("Click");
                selectBtn.onClick?.Invoke();
            }
            return;
        }

		// Cancel keeps eNextScene as MAIN_MENU and fades the BGM over one second alongside the
		// screen fade.
		if(GameInput.getCancelKey()) {
		    Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
		    Singleton<GS_AudioMng>.Instance.stopBGM(1.0f);
			ePhase = E_PHASE.FADE_OUT;
			SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
			btnGuideController.IsPlayAnim = false;
            return;
		}

        Button temp;
        // navigateButtonRepeat reports the key used and the button to select; temp equals
        // selectBtn when nothing moved.
        GS_Input.E_KEY navigateKey = GameMaster.navigateButtonRepeat(inputType, selectBtn, out temp);
        if(temp != selectBtn) {
            selectBtn = temp;
            // A change with a NEUTRAL key only updates selectBtn. The sound and tween play only
            // for a real direction input and start from the cursor's current position, even
            // mid-tween.
            if(navigateKey != GS_Input.E_KEY.NEUTRAL) {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                vecStartPos = goCursor.transform.localPosition;
                vecEndPos = selectBtn.transform.localPosition;
                fAnimStartTime = Time.time;
                bMove = true;
            }
        }
    }
    
    /// <summary>
    /// フェードアウトの更新
    /// </summary>
    private void _updateFadeOut()
    {
        if(SingletonMono<GS_FadeMng>.Instance.isFade()) {
            return;
        }

        // The BGM clip is unloaded only when heading back to the main menu; going to a settings
        // page or the credit scene keeps it loaded.
        if(eNextScene == Conf_Game.E_SCENE.MAIN_MENU) {
            // BGMを解除
            Singleton<GS_AudioMng>.Instance.unloadAudioClip(bgmKey, false);
        }

        GameMain gameMain = Singleton<GameMain>.Instance;	// GameMain取得
        gameMain.changeScene(eNextScene);
        // NONE stops the phase switch, so changeScene is requested only once.
        ePhase = E_PHASE.NONE;
	}

    /// <summary>
    /// 初期の選択項目を取得
    /// </summary>
    private void _setInitSelectButton()
    {
        // TransitionPage is the page last chosen by an onButton method, so reopening this menu
        // restores the highlight to that entry; an unlisted page falls back to the first button.
        switch(Singleton<GameData>.Instance.TransitionPage) {
            // サウンド
            case Settings.E_PAGE.SOUND: selectBtn = buttons[0]; break;
            // ウィンドウ
            case Settings.E_PAGE.WINDOW: selectBtn = buttons[1]; break;
            // キーコンフィグ (パッド)
            case Settings.E_PAGE.CONTROLLER: selectBtn = buttons[2]; break;
            // キーコンフィグ (キーボード)
            case Settings.E_PAGE.KEYBOARD: selectBtn = buttons[3]; break;
            // 操作方法
            case Settings.E_PAGE.HOW_TO: selectBtn = buttons[4]; break;
            // クレジット
            case Settings.E_PAGE.CREDIT: selectBtn = buttons[5]; break;
            default: selectBtn = buttons[0]; break;
        }
        selectBtn.Select();
    }

    /// <summary>
    /// 選択状態を変更
    /// </summary>
    public void _moveSelect(Button btn)
	{
		// Re-entering the current button does nothing, so no sound or tween plays.
		if (selectBtn == btn) {
			return;
		}

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        // The tween starts from the cursor's current position, so an interrupted move continues
        // toward the new target without a jump.
        vecStartPos = goCursor.transform.localPosition;
		vecEndPos = btn.transform.localPosition;
        fAnimStartTime = Time.time;
        bMove = true;

        selectBtn = btn;
        // Select keeps the EventSystem selection in step with selectBtn.
        selectBtn.Select();
	}

    /// <summary>
    /// サウンドへ
    /// </summary>
    public void onButtonSound()
	{
		// _setInitSelectButton reads the page stored here when this menu is next set up.
		Singleton<GameData>.Instance.TransitionPage = Settings.E_PAGE.SOUND;
        // Every page except credit goes to the SETTINGS scene; the stored page, not the scene,
        // tells them apart.
        eNextScene = Conf_Game.E_SCENE.SETTINGS;
		ePhase = E_PHASE.FADE_OUT;
		SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
		btnGuideController.IsPlayAnim = false;
	}

    /// <summary>
    /// キーコンフィグ (パッド) へ
    /// </summary>
    public void onButtonKeyconfig_controller() 
	{
		Singleton<GameData>.Instance.TransitionPage = Settings.E_PAGE.CONTROLLER;
        eNextScene = Conf_Game.E_SCENE.SETTINGS;
		ePhase = E_PHASE.FADE_OUT;
		SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
		btnGuideController.IsPlayAnim = false;
	}

    /// <summary>
    /// キーコンフィグ (キーボード) へ
    /// </summary>
    public void onButtonKeyconfig_keyboard() 
	{
		Singleton<GameData>.Instance.TransitionPage = Settings.E_PAGE.KEYBOARD;
        eNextScene = Conf_Game.E_SCENE.SETTINGS;
		ePhase = E_PHASE.FADE_OUT;
		SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
		btnGuideController.IsPlayAnim = false;
	}

    /// <summary>
    /// ウィンドウへ
    /// </summary>
    public void onButtonWindow() 
	{
		Singleton<GameData>.Instance.TransitionPage = Settings.E_PAGE.WINDOW;
        eNextScene = Conf_Game.E_SCENE.SETTINGS;
		ePhase = E_PHASE.FADE_OUT;
		SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
		btnGuideController.IsPlayAnim = false;
	}

    /// <summary>
    /// 操作方法へ
    /// </summary>
    public void onButtonHowTo()
    {
        Singleton<GameData>.Instance.TransitionPage = Settings.E_PAGE.HOW_TO;
        eNextScene = Conf_Game.E_SCENE.SETTINGS;
        ePhase = E_PHASE.FADE_OUT;
        SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
        btnGuideController.IsPlayAnim = false;
    }

    /// <summary>
    /// クレジットへ
    /// </summary>
    public void onButtonCredit() 
	{
        Singleton<GameData>.Instance.TransitionPage = Settings.E_PAGE.CREDIT;
        // Credit is the only page exit that stops the BGM, fading it over one second; FADE_IN
        // restarts it on return from CREDIT.
        Singleton<GS_AudioMng>.Instance.stopBGM(1.0f);
        eNextScene = Conf_Game.E_SCENE.CREDIT;
		ePhase = E_PHASE.FADE_OUT;
		SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
		btnGuideController.IsPlayAnim = false;
	}

    /// <summary>
    /// クリック時
    /// </summary>
    public void onClock(GameObject go)
    {
        // Clicks are ignored outside PLAY, so they cannot interrupt setup or a fade.
        if(E_PHASE.PLAY != ePhase) {
            return;
        }

        // The clicked object is matched by its GameObject name, so renaming an object in the scene
        // disables its case without any error.
        switch(go.name) {
            // サウンドへ
            case "Btn_MenuSound":
                {
                    onButtonSound();
                    Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
					}
                break;

                // キーコンフィグ (パッド) へ
            case "Btn_MenuKeyconfigController":
                {
                    onButtonKeyconfig_controller();
					Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
				}
                break;

            // キーコンフィグ (キーボード) へ
            case "Btn_MenuKeyconfigKeyboard":
                {
                    onButtonKeyconfig_keyboard();
					Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
				}
                break;

            // 操作方法へ
            case "Btn_MenuHowTo":
                {
                    onButtonHowTo();
                    Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                }
                break;

                // クレジットへ
            case "Btn_MenuCredit":
                {
                    onButtonCredit();
					Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
				}
                break;

                // ウィンドウへ
            case "Btn_MenuWindow":
                {
                    onButtonWindow();
					Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
				}
                break;

                // 戻る
            case "Back":
                {
					// Back repeats the cancel-key path from _updatePlay and leaves eNextScene as
					// MAIN_MENU.
					Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
					Singleton<GS_AudioMng>.Instance.stopBGM(1.0f);
					ePhase = E_PHASE.FADE_OUT;
                    SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
                    btnGuideController.IsPlayAnim = false;
                }
                break;

            // 決定
            case "Decision":
                {
                    // Decision forwards to the selected button's onClick without the Click
                    // animation that the A key plays.
                    if(selectBtn) {
                        selectBtn.onClick?.Invoke();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// カーソルの移動
    /// </summary>
    public void onEnter(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Recorded before the checks, so onPointerUp knows the hovered button even when the
        // selection is not moved here.
        pointerEnter = go.GetComponent<Button>();
        // When the event data already has a click target, entering another button clears click
        // eligibility so the release does not click; the selection change is left to onPointerUp.
        if(eventData.pointerClick != null) {
            eventData.eligibleForClick = false;
            return;
        }

        if(go.GetComponent<Button>() == selectBtn) {
            return;
        }

        _moveSelect(go.GetComponent<Button>());
    }

    /// <summary>
    /// 範囲外
    /// </summary>
    public void onExit(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        pointerEnter = null;
    }

    /// <summary>
    /// 押下状態解除
    /// </summary>
    public void onPointerUp(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // A release over empty space, or over the button that was pressed, leaves the selection
        // unchanged; otherwise the hovered button becomes selected.
        if(pointerEnter == null) {
            return;
        }

        if(go == pointerEnter.gameObject) {
            return;
        }

        _moveSelect(pointerEnter);
    }

}
