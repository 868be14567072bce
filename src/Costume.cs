/*
 * Runs the costume scene as a phase machine driven from Update: SETUP waits until both costume
 * menus finish setup, FADE_IN starts BGM and icon loading, PLAY routes input to the active tab's
 * menu or to the favorite menu, and FADE_OUT saves character and costume data before going to the
 * character menu. The body, head and favorite menus all receive this scene and the shared preview
 * in Start, and call back into the public methods at the end of the class. The character being
 * edited lives in GameData.ChangeCosChara, so each handler reads it fresh. An open window takes
 * over Update entirely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// コスチュームシーン.
/// </summary>
public class Costume : SceneBase {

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

    /// <summary>
    /// タブフェーズ.
    /// </summary>
    private enum E_TAB {
        /// <summary>
        /// NONE and MAX act as sentinels one below BODY and one above HEAD; _changeTab wraps them
        /// to HEAD and BODY so stepping through tabs cycles.
        /// </summary>
        NONE,
        BODY,
        HEAD,
        MAX
    }

    // 1P用コスチュームメニュー.
    [SerializeField]
    private PS_CostumeMenu menuBody = null;

    /// <summary>
    /// Head costume menu; paired with menuBody, and only one of the two is active at a time, chosen
    /// by currentTab.
    /// </summary>
    [SerializeField]
    private PS_CostumeMenu menuHead = null;

    /// <summary>
    /// お気に入りメニュー.
    /// </summary>
    [SerializeField]
    private PS_FavoriteMenu menuFavorite = null;

    /// <summary>
    /// コスチューム表示
    /// </summary>
    [SerializeField]
    private PS_CostumePreview preview = null;

    /// <summary>
    /// タブ操作.
    /// </summary>
    [SerializeField]
    private PS_TabController tabController = null;

    /// <summary>
    /// キャラ変更用アイコン制御.
    /// </summary>
    [SerializeField]
    private PS_ChangeCharaIcon changeCharaIcon = null;

    /// <summary>
    /// お気に入り用コスチューム1p.
    /// </summary>
    [SerializeField]
    private PS_IconCostume iconSetBody = null;

    /// <summary>
    /// お気に入り用コスチューム.
    /// </summary>
    [SerializeField]
    private PS_IconCostume iconSetHead = null;

    /// <summary>
    /// ボタンガイド.
    /// </summary>
    [SerializeField]
    private PS_BtnGuideController btnGuideController;

    /// <summary>
    /// フッターコントローラー.
    /// </summary>
    [SerializeField]
    private PS_FooterController footerController;

    /// <summary>
    /// コスチュームデータに変更を加えたかのフィルター
    /// </summary>
    public bool IS_CHANGE_COS { get; set; }

    /// <summary>
    /// 現在のタブ.
    /// </summary>
    private E_TAB currentTab;

    /// <summary>
    /// BGM名キー.
    /// </summary>
    private string bgmKey = null;

    /// <summary>
    /// フェーズ.
    /// </summary>
    private E_PHASE ePhase;

    /// <summary>
    /// 次のシーン.
    /// </summary>
    private Conf_Game.E_SCENE eNextScene;

    //=========================================================================
    // MonoBehaviourメソッド.
    //=========================================================================
    /// <summary>
    /// このスクリプトがアタッチされているゲームオブジェクト初期化時に初めて呼ばれる処理.
    /// </summary>
    void Awake()
    {
        setup();
        // キャンバス変更.
        setBgCanvas();
        setUiCanvas();

        // Starting on BODY means the first _changeTab call in _updateSetup shows the body menu;
        // leaving the scene always goes to the character menu.
        ePhase = E_PHASE.SETUP;
        eNextScene = Conf_Game.E_SCENE.CHARA_MENU;
        currentTab = E_TAB.BODY;

        // The key is resolved here so Start can load the clip and _updateFadeIn can play it.
        bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.COSTUME);
    }

    //----------------------------------------.

    /// <summary>
    /// このスクリプトがアタッチされているゲームオブジェクトが
    /// アクティブになったときに呼ばれる処理.
    /// </summary>
    void Start()
    {
        // The clip is loaded before the fade-in begins; playback starts only in _updateFadeIn.
        Singleton<GS_AudioMng>.Instance.loadAudioClip(this.bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME);

        // The preview is initialised before it is pointed at the character currently being edited.
        this.preview.init();
        this.preview.changePreviewChara( Singleton<GameData>.Instance.ChangeCosChara );

        //--------------------.
        // アイコン表示位置調整.
        //--------------------.
        changeCharaIcon.changeIcon(Singleton<GameData>.Instance.ChangeCosChara);

        //--------------------.
        // コスチュームメニュー初期化.
        //--------------------.
        menuBody.init(this, preview);
        // Both menus get this scene and the shared preview; _updateSetup waits on their IsEndSetup
        // flags before fading in.
        menuHead.init(this, preview);

        //--------------------.
        // お気に入りメニュー初期化.
        //--------------------.
        menuFavorite.init(this, preview);
        // closeFavariteMenu turns back on the guide, footer and preview image that
        // _openFavoriteMenu switched off.
        menuFavorite.OnCloseMenu += closeFavariteMenu;        

        btnGuideController.init();
    }
    
    /// <summary>
    /// Update時に呼ばれる処理.
    /// </summary>
    void Update()
    {
        // While a window such as the all-change confirmation is shown, only that window updates
        // and the phase machine is frozen, so no scene input is handled.
        if(Singleton<GS_WindowMng>.Instance.isDrawWindow() == true) {
            Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
            return;
        }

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
        // NONE, set after the scene change, and MAX land here and do nothing.
        default:
            break;
        }
    }
    
    //=========================================================================
    // プライベートメソッド.
    //=========================================================================
    /// <summary>
    /// セットアップフェーズ更新.
    /// </summary>
    void _updateSetup()
    {
        // アイコン準備完了済.
        if(menuBody.IsEndSetup == false) {
            return;
        }
        // Both menus must report their setup finished before anything is shown; until then this
        // phase repeats every frame without starting a fade.
        if(menuHead.IsEndSetup == false) {
            return;
        }

        // currentTab is BODY here, so this activates the body menu and syncs the tab header before
        // the fade-in reveals the screen.
        this._changeTab();

        // フェードイン開始.
        SingletonMono<GS_FadeMng>.Instance.startFadeIn();
        ePhase = E_PHASE.FADE_IN;
    }
    
    //----------------------------------------.

    /// <summary>
    /// フェードインフェーズ更新.
    /// </summary>
    void _updateFadeIn()
    {
        // フェードイン中.
        if(SingletonMono<GS_FadeMng>.Instance.isFade()) {
            return;
        }

        // BGM is started only if nothing is already playing, so a track still running when the
        // scene opens is not restarted.
        if(!Singleton<GS_AudioMng>.Instance.isPlayBgm()) {
            Singleton<GS_AudioMng>.Instance.playBGM(this.bgmKey);
        }

        // Icon setup starts only after the fade-in finishes and keeps running across frames while
        // PLAY is already active.
        StartCoroutine(_coSetupIcon());

        this.preview.playStartSceneAnim();

        this.btnGuideController.IsPlayAnim = true;
        ePhase = E_PHASE.PLAY;
    }

    //----------------------------------------.

    /// <summary>
    /// プレイフェーズ更新.
    /// </summary>
    void _updatePlay()
    {
        // The button guide updates every frame of PLAY, even while the favorite menu owns input.
        btnGuideController.update();

        // お気に入りメニュー開いてる.
        if(menuFavorite.IsOpen == true) {
            // An open favorite menu receives all updates; tab, character and menu input are
            // skipped until it closes.
            menuFavorite.update();
            return;
        }

        // Input is handled before the menu update in the same frame; a return inside _updateInput
        // does not stop _updateMenu from running.
        this._updateInput();
        this._updateMenu();
    }

    //----------------------------------------.

    /// <summary>
    /// フェードアウトフェーズ更新.
    /// </summary>
    void _updateFadeOut()
    {
        // フェードアウト中.
        if(SingletonMono<GS_FadeMng>.Instance.isFade()) {
            return;
        }

        // Cleanup runs only once the fade-out has finished.
        this.preview.release();

        Singleton<GameData>.Instance.saveData(new GameData.E_DATA[] {
            GameData.E_DATA.U_CHARA,        // キャラ解禁によって変化するため.
            GameData.E_DATA.U_COSTUME
        });

        // The achievement is granted on exit only when IS_CHANGE_COS was set during the scene.
        if(IS_CHANGE_COS) {
            Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.DRESS_UP);
        }

        // フェードアウト完了.
        Singleton<GameMain>.Instance.changeScene(eNextScene);
        // NONE makes Update fall through to its default case, so this phase never runs twice.
        ePhase = E_PHASE.NONE;
    }

    //=========================================================================
    // コルーチン

    private IEnumerator _coSetupIcon() {
        // Yielding a nested enumerator waits for it to finish, so head icons start only after all
        // body icons are set up.
        yield return menuBody.coSetupCosIcon();
        yield return menuHead.coSetupCosIcon();
    }

    //=========================================================================
    // プライベートメソッド.

    /// <summary>
    /// お気に入りメニューを閉じる.
    /// </summary>
    private void closeFavariteMenu()
    {
        // Reverses _openFavoriteMenu: guide animation, footer and preview image come back on.
        this.btnGuideController.IsPlayAnim = true;
        this.footerController.switchingDisplay(true);
        this.preview.setEnabledPreviewImage(true);
    }

    //----------------------------------------.

    /// <summary>
    /// コスチュームタブ切り替え.
    /// </summary>
    private void _changeTab()
    {
        // NONE and MAX appear only when _changePrevTab or _changeNextTab step past the ends, and
        // are wrapped by recursing with a real tab. Example: on HEAD, ++ gives MAX, which becomes
        // BODY; on BODY, -- gives NONE, which becomes HEAD.
        switch(this.currentTab) {

        case E_TAB.NONE:
            this.currentTab = E_TAB.HEAD;
            this._changeTab();
            break;

        case E_TAB.BODY:
            this.menuBody.gameObject.SetActive(true);
            this.menuHead.gameObject.SetActive(false);
            this.menuBody.activePage();
            break;

        case E_TAB.HEAD:
            this.menuBody.gameObject.SetActive(false);
            this.menuHead.gameObject.SetActive(true);
            this.menuHead.activePage();
            break;

        case E_TAB.MAX:
            this.currentTab = E_TAB.BODY;
            this._changeTab();
            break;

        }
        // The header receives the enum's integer value (BODY 1, HEAD 2). After a wrap it is called
        // twice, by the recursive call and here, with the same value.
        this.tabController.changeTab((int) this.currentTab);
    }

    //----------------------------------------.
    // 入力制御.
    //----------------------------------------.

    /// <summary>
    /// 入力制御.
    /// </summary>
    private void _updateInput()
    {
        // Only player one's input type is queried; the cancel check does not use it.
        GS_Input.E_TYPE eType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        //-----.
        // 終了.
        if(GameInput.getCancelKey()) {
            // Checks run in priority order with cancel first, and at most one action fires per
            // frame.
            this._backCharaMenu();
            return;
        }
        
        //-----.
        // 全キャラ着替え.
        if(GameInput.getKeyDown(GS_Input.E_KEY.X, eType)) {
            this._openCheckAllChangeWindow();
            return;
        }

        //-----.
        // キャラ選択.
        if(GameInput.getKeyDown(GS_Input.E_KEY.Y, eType)) {
            this._changeCharacter();
            return;
        }

        //-----.
        // お気に入り.
        if(GameInput.getKeyDown(GS_Input.E_KEY.START, eType)) {
            this._openFavoriteMenu();
            return;
        }

        //-----.
        // 前タブ.
        if(GameInput.getKeyDown(GS_Input.E_KEY.L2, eType)) {
            // L2 and R2 step through tabs; wrap-around is handled by _changeTab.
            this._changePrevTab();
            return;
        }

        //-----.
        // 次タブ.
        if(GameInput.getKeyDown(GS_Input.E_KEY.R2, eType)) {
            this._changeNextTab();
            return;
        }
    }

    //----------------------------------------.

    /// <summary>
    /// メニュー更新.
    /// </summary>
    private void _updateMenu()
    {
        // Only the visible tab's menu is updated; currentTab is not left at NONE or MAX because
        // _changeTab normalises it.
        switch(this.currentTab) {
        case E_TAB.BODY:
            this.menuBody.update();
            break;

        case E_TAB.HEAD:
            this.menuHead.update();
            break;

        }
    }

    //----------------------------------------.

    /// <summary>
    /// 全キャラに着替え.
    /// </summary>
    private void _changeAllCharaCostume()
    {
        // コスチュームセット.
        U_CHARA charaData = Singleton<GameData>.Instance.CharaData.getCharaData(Singleton<GameData>.Instance.ChangeCosChara);

        // Default IDs differ per character, so a default costume is translated to each character's
        // own default instead of being copied.
        bool isDefaultBody  = GameDef.isDefaultCos(charaData.BODY_ID);
        bool isDefaultHead  = GameDef.isDefaultCos(charaData.HEAD_ID);
        // Iterates the character enum upward from MIKU while its integer value is below 7; the
        // edited character is included and is rewritten with its own IDs or its own default.
        for(GameDef.E_CHARA chara = GameDef.E_CHARA.MIKU; (int)chara < 7; ++chara) {
            U_CHARA setUpData = Singleton<GameData>.Instance.CharaData.getCharaData(chara);

            if(isDefaultBody == true) {
                setUpData.BODY_ID = GameDef.getDefaultBodyId(chara);
            }  else {
                setUpData.BODY_ID = charaData.BODY_ID;
            }

            if(isDefaultHead == true) {
                setUpData.HEAD_ID   = GameDef.getDefaultHeadId(chara);
            } else {
                setUpData.HEAD_ID   = charaData.HEAD_ID;
            }

            // Each record is written back through setCharaData; saving to storage happens later in
            // _updateFadeOut.
            Singleton<GameData>.Instance.CharaData.setCharaData(setUpData);
        }
    }

    //----------------------------------------.
    // イベント発生処理.

    /// <summary>
    /// キャラ選択に戻る.
    /// </summary>
    private void _backCharaMenu()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        this.btnGuideController.IsPlayAnim = false;

        // The phase switches together with the fade so _updateFadeOut waits for it to end before
        // saving and changing scene.
        SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
        ePhase = E_PHASE.FADE_OUT;
    }

    //----------------------------------------.

    /// <summary>
    /// 全キャラ着替え確認を開く.
    /// </summary>
    private void _openCheckAllChangeWindow()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        // Guide animation and footer are switched off while the confirm window is open;
        // _onWindowClick turns them back on.
        this.btnGuideController.IsPlayAnim = false;

        this.footerController.switchingDisplay(false);

        Dictionary<string, string> dicParam     = new Dictionary<string, string>();
        string strMessage   = Singleton<GameData>.Instance.getLabel("COS_CHECK_ALL_CHANGE");

        dicParam.Add(GS_WindowMng.KEY_TITLE, strMessage);
        // The window is added by prefab name and reports button presses to _onWindowClick, which
        // filters on that same name.
        Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_Confirm", dicParam, _onWindowClick);
    }

    //----------------------------------------.

    /// <summary>
    /// キャラクター変更イベント.
    /// </summary>
    private void _changeCharacter()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        // 切り替え前の情報を収集.
        U_CHARA prevChara   = Singleton<GameData>.Instance.CharaData.getCharaData(Singleton<GameData>.Instance.ChangeCosChara);

        // The previous character's record was captured before advancing so the menus can move
        // their equipped marker from the old IDs to the new ones; MAX wraps to MIKU, cycling
        // through every character.
        ++Singleton<GameData>.Instance.ChangeCosChara;
        if(Singleton<GameData>.Instance.ChangeCosChara == GameDef.E_CHARA.MAX) {
            Singleton<GameData>.Instance.ChangeCosChara = GameDef.E_CHARA.MIKU;
        }

        // アイコン更新

        this.changeCharaIcon.changeIcon( Singleton<GameData>.Instance.ChangeCosChara );

        //--------------------.
        // プレビュー表示更新.
        //--------------------.
        this.preview.changePreviewChara( Singleton<GameData>.Instance.ChangeCosChara );

        //--------------------.
        // お気に入りで使用するコスアイコンを更新いたします。
        //--------------------.
        this.setCurrentCosIcon();

        //--------------------.
        // アイコン状態反映.
        //--------------------.
        this._updateIcons();

        //--------------------.
        // 現在選択してるキャラの装備をデフォルトに変更.
        //--------------------.
        U_CHARA afterChara   = Singleton<GameData>.Instance.CharaData.getCharaData(Singleton<GameData>.Instance.ChangeCosChara);
        // Each menu gets the old and new ID for its own slot, e.g. moving the marker from the
        // previous character's body ID to the new character's.
        this.menuBody.changeSettingUpBtn(prevChara.BODY_ID, afterChara.BODY_ID);
        this.menuHead.changeSettingUpBtn(prevChara.HEAD_ID, afterChara.HEAD_ID);
    }

    //----------------------------------------.

    /// <summary>
    /// お気に入りメニューを開く.
    /// </summary>
    private void _openFavoriteMenu()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        this.menuFavorite.open();

        this.btnGuideController.IsPlayAnim = false;
        
        this.footerController.switchingDisplay(false);

        this.preview.setEnabledPreviewImage(false);
    }

    //----------------------------------------.

    /// <summary>
    /// 次のタブに変更.
    /// </summary>
    private void _changeNextTab()
    {
        // ++ may land on MAX; _changeTab wraps it to BODY.
        Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeTab", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        ++this.currentTab;
        this._changeTab();
    }

    //----------------------------------------.

    /// <summary>
    /// 前のタブに変更.
    /// </summary>
    private void _changePrevTab()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeTab", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        // -- may land on NONE; _changeTab wraps it to HEAD.
        --this.currentTab;
        this._changeTab();
    }

    //----------------------------------------.

    /// <summary>
    /// 指定のタブに変更.
    /// </summary>
    private void _setTab(E_TAB eTab)
    {
        // Selecting the tab already shown does nothing, not even the sound.
        if(currentTab == eTab) {
            return;
        }

        Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeTab", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        this.currentTab = eTab;
        this._changeTab();
    }

    //----------------------------------------.

    /// <summary>
    /// アイコン状態更新.
    /// </summary>
    private void _updateIcons()
    {
        // Called after a character switch so both menus and the favorite list reflect the new
        // character's data.
        this.menuBody.updateDefaultIcon();
        this.menuHead.updateDefaultIcon();
        this.menuFavorite.updateIcon();
    }

    //=========================================================================
    // コールバック

    /// <summary>
    /// ウィンドウ操作イベント.
    /// </summary>
    private void _onWindowClick(GameObject go, int eType)
    {
        // Callbacks from any other window are ignored.
        if(go.name != "Win_Confirm") {
            return;
        }

        // 決定ボタン.
        if(eType == (int)GS_WindowMng.E_BTN_TYPE.L) {
            // Only the L button applies the costume to every character; R just plays the cancel
            // sound.
            Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeCostume", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            _changeAllCharaCostume();
        } else if(eType == (int)GS_WindowMng.E_BTN_TYPE.R) {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        }

        // Any button that reaches here, whether L, R or another type, restores the guide and
        // footer and closes the window.
        this.btnGuideController.IsPlayAnim = true;

        this.footerController.switchingDisplay(true);

        Singleton<GS_WindowMng>.Instance.closeWindow();
    }

    //============================================================
    // 派生クラス向け処理
    //============================================================

    /// <summary>
    /// お気に入り処理で使用するコス画像を更新いたします。
    /// </summary>
    public void setCurrentCosIcon(){
        // Reads the current character's saved IDs, so it must run after ChangeCosChara or the
        // record has been updated.
        U_CHARA     charaData   = Singleton<GameData>.Instance.CharaData.getCharaData(Singleton<GameData>.Instance.ChangeCosChara);

        // Each slot is handled independently: default IDs go through setDefaultCostume, others
        // through setCostumeIcon.
        if( GameDef.isDefaultCos( charaData.BODY_ID ) ){
            this.iconSetBody.setDefaultCostume(charaData.BODY_ID);
        } else {
            this.iconSetBody.setCostumeIcon(charaData.BODY_ID);
        }

        if( GameDef.isDefaultCos( charaData.HEAD_ID ) ){
            this.iconSetHead.setDefaultCostume(charaData.HEAD_ID);
        } else {
            this.iconSetHead.setCostumeIcon(charaData.HEAD_ID);
        }

    }

    /// <summary>
    /// Used when a favorite is loaded: prevCos holds the IDs before loading and loadedCos the
    /// applied ones, so both menus move their equipped marker and the favorite icons refresh.
    /// </summary>
    public void loadFavoriteCos( U_CHARA prevCos, U_CHARA loadedCos ){
        this.menuBody.changeSettingUpBtn(prevCos.BODY_ID, loadedCos.BODY_ID);
        this.menuHead.changeSettingUpBtn(prevCos.HEAD_ID, loadedCos.HEAD_ID);

        this.setCurrentCosIcon();
    }

    public void onClick(GameObject go){
        // Maps clicked button names to the same actions as the pad input, so both paths share one
        // implementation.
        switch(go.name){
        case "Body":
            this._setTab(E_TAB.BODY);
            break;
        case "Head":
            this._setTab(E_TAB.HEAD);
            break;
        case "Favorite":
            this._openFavoriteMenu();
            break;
        case "ChangeAll":
            this._openCheckAllChangeWindow();
            break;
        case "Icon_Change":
            this._changeCharacter();
            break;
        case "Back":
            this._backCharaMenu();
            break;
        case "Decision":
            // Decision goes to the active tab's menu; NONE and MAX do nothing.
            switch(currentTab){
            case E_TAB.BODY:
                this.menuBody.decision();
                break;
            case E_TAB.HEAD:
                this.menuHead.decision();
                break;
            case E_TAB.MAX:
                break;
            case E_TAB.NONE:
            default:
                break;
            }
            break;
        case "Btn_L2":
            this._changePrevTab();
            break;
        case "Btn_R2":
            this._changeNextTab();
            break;
        default:
            break;
        }
    }
}
