/*
 * Runs the credits scene as a phase machine: SETUP starts the fade-in at once, FADE_IN starts the
 * BGM, PLAY scrolls the credits while up or down is held and handles going back, and FADE_OUT
 * unloads the BGM and changes scene. The return scene is picked in Awake from the platform checks,
 * and the special-thanks block shows the platform user name only in the all-clear state. Back
 * comes from the cancel key or a clicked button named Back, and both take the same path.
 */
using UnityEngine;

/// <summary>
/// クレジット.
/// </summary>
public class Credit : SceneBase {

    /// <summary>
    /// フェーズ.
    /// </summary>
    private enum E_PHASE {
        NONE,
        SETUP,
        FADE_IN,
        PLAY,
        FADE_OUT,
        MAX
    }

    [SerializeField]
    private GameObject      goSpecialThanks     = null;
    /// <summary>
    /// Scroll rate in scrollbar value units per second; at 10 the whole 0-to-1 range passes in a
    /// tenth of a second.
    /// </summary>
    [SerializeField]
    private float scrollSpeed           = 10.0f;
    [SerializeField]
    private UnityEngine.UI.Scrollbar scrollbar          = null;

    [SerializeField]
    private PS_BtnGuideController btnGuideController    = null;

    private string      bgmKey          = null;

    /// <summary>
    /// フェーズ.
    /// </summary>
    private E_PHASE     ePhase;

    /// <summary>
    /// 次のシーン.
    /// </summary>
    private Conf_Game.E_SCENE   eNextScene;

    //=========================================================================
    // MonoBehaviourメソッド.
    //=========================================================================
    /// <summary>
    /// このスクリプトがアタッチされているゲームオブジェクト初期化時に初めて呼ばれる処理.
    /// </summary>
    void Awake(){
        setup();
        // キャンバス変更.
        setBgCanvas();
        setUiCanvas();

        ePhase      = E_PHASE.SETUP;
        // Consumer is checked first, then the deck, and any other platform returns to the
        // remaining setting menu scene.
        if( GamePlatform.isConsumer() ) {
            eNextScene  = Conf_Game.E_SCENE.SETTING_MENU;
        } else if( GamePlatform.isSteamDeck() ) {
            eNextScene = Conf_Game.E_SCENE.SETTING_MENU_STEAMDECK;
        } else {
            eNextScene = Conf_Game.E_SCENE.SETTING_MENU_STEAM;
        }

        bgmKey      = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.CREDIT);
    }

    //----------------------------------------.

    /// <summary>
    /// このスクリプトがアタッチされているゲームオブジェクトが
    /// アクティブになったときに呼ばれる処理.
    /// </summary>
    void Start() {
        Singleton<GS_AudioMng>.Instance.loadAudioClip(this.bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME);

        this.btnGuideController.init();

        // スペシャルサンクス（ユーザー名）.
        if( Singleton<GameData>.Instance.CommonData.getAllClearState() == CommonSaveData.E_ALL_CLEAR_STATE.ALL_CLEAR ) {
            // The special-thanks block is filled only in the ALL_CLEAR state; otherwise it is
            // hidden.
            this._addUserName();
        }else{
            this.goSpecialThanks.SetActive( false );
        }
    }
    
    /// <summary>
    /// Update時に呼ばれる処理.
    /// </summary>
    void Update() {
        switch(ePhase) {
        case E_PHASE.SETUP:
            this._updateSetup();
            break;
        case E_PHASE.FADE_IN:
            this._updateFadeIn();
            break;
        case E_PHASE.PLAY:
            this._updatePlay();
            break;
        case E_PHASE.FADE_OUT:
            this._updateFadeOut();
            break;

        }
    }

    //----------------------------------------.

    /// <summary>
    /// セットアップフェーズ更新.
    /// </summary>
    void _updateSetup() {

        // フェードイン開始.
        SingletonMono<GS_FadeMng>.Instance.startFadeIn();
        // Nothing is awaited, so the fade-in starts on the first Update.
        ePhase = E_PHASE.FADE_IN;
    }
    
    //----------------------------------------.

    /// <summary>
    /// フェードインフェーズ更新.
    /// </summary>
    void _updateFadeIn() {
        // フェードイン中.
        if(SingletonMono<GS_FadeMng>.Instance.isFade()) {
            return;
        }

        // BGM is played without checking whether a track is already running.
        Singleton<GS_AudioMng>.Instance.playBGM(this.bgmKey);

        this.btnGuideController.IsPlayAnim = true;

        ePhase = E_PHASE.PLAY;
    }

    //----------------------------------------.

    /// <summary>
    /// プレイフェーズ更新.
    /// </summary>
    void _updatePlay() {
        // Windows are checked only in the play phase; during fades they are not updated.
        if( Singleton<GS_WindowMng>.Instance.isDrawWindow() ) {
            Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
            return;
        }
        
        this.btnGuideController.update();

        //-----.
        // 終了.
        if(GameInput.getCancelKey()) {
            // Cancel is checked before any scroll input.
            this._backToSettingMenu();
            return;
        }

        GS_Input.E_TYPE eType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        
        //-----.
        // 捲る.
        if(GameInput.getKeyPress(GS_Input.E_KEY.DOWN, eType)) {
            // getKeyPress is polled every frame while held, giving continuous scrolling; down wins
            // when both keys are held.
            this._scrollDown();
            return;
        }
        //-----.
        // 戻す.
        if(GameInput.getKeyPress(GS_Input.E_KEY.UP, eType)) {
            this._scrollUp();
            return;
        }
    }

    //----------------------------------------.

    /// <summary>
    /// フェードアウトフェーズ更新.
    /// </summary>
    void _updateFadeOut() {
        // フェードアウト中.
        if(SingletonMono<GS_FadeMng>.Instance.isFade()) {
            return;
        }

        // BGMをアンロード.
        Singleton<GS_AudioMng>.Instance.unloadAudioClip(this.bgmKey);

        // フェードアウト完了.
        Singleton<GameMain>.Instance.changeScene(eNextScene);
        // NONE stops all further phase work after the scene change request.
        ePhase = E_PHASE.NONE;
    }

    /// <summary>
    /// ユーザー名追加.
    /// </summary>
    private void _addUserName() {
        this.goSpecialThanks.SetActive( true );
        // A child named Name with a CP_LanguageText component must exist under goSpecialThanks.
        this.goSpecialThanks.transform.Find( "Name" ).GetComponent<CP_LanguageText>().updateText( GamePlatform.getUserName() );
    }

    // イベント時処理

    /// <summary>
    /// 設定メニューに戻る.
    /// </summary>
    private void _backToSettingMenu() {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        // BGM is stopped with a 1.0f argument before the fade-out; the clip is unloaded only after
        // the fade completes.
        Singleton<GS_AudioMng>.Instance.stopBGM(1.0f);

        this.btnGuideController.IsPlayAnim = false;
        
        ePhase = E_PHASE.FADE_OUT;

        SingletonMono<GS_FadeMng>.Instance.startFadeOut();
    }

    //----------------------------------------.

    /// <summary>
    /// 下にスクロール.
    /// </summary>
    private void _scrollDown() {
        float fAddValue = this.scrollSpeed * Time.deltaTime;
        // Down subtracts from the value. Example: speed 10 and deltaTime 0.02 give 0.2 per frame,
        // so from 0.1 the result clamps to 0.
        this.scrollbar.value = Mathf.Clamp01( this.scrollbar.value - fAddValue );
    }

    //----------------------------------------.

    /// <summary>
    /// 上にスクロール.
    /// </summary>
    private void _scrollUp() {
        float fAddValue = this.scrollSpeed * Time.deltaTime;
        // Mirror of _scrollDown; clamped so the value never exceeds 1.
        this.scrollbar.value = Mathf.Clamp01( this.scrollbar.value + fAddValue );
    }

    /// <summary>
    /// Clickイベント.
    /// </summary>
    /// <param name="go"></param>
    public void onClick(GameObject go){
        // Only the Back button is handled; other names are ignored.
        if(go.name == "Back") {
            this._backToSettingMenu();
        }
    }
}
