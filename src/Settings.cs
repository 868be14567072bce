/*
 * Runs the settings scene: Awake builds the background and UI canvases, picks the platform's
 * settings-menu scene as the default exit target and prepares the page manager. Update then drives
 * the phases SETUP, FADE_IN, PLAY and FADE_OUT, but only while no window is drawn; an open window
 * gets the update instead, so the phases pause. SETUP opens a page, PLAY waits for cancel, and
 * FADE_OUT releases assets, saves and changes scene. Button input through onClick is accepted only
 * while btnGuideController.IsPlayAnim is true, which this class sets when fade-in ends and clears
 * whenever a fade-out starts.
 */
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// 設定画面.
/// </summary>
public class Settings : SceneBase
{
	/// <summary>
	/// フェーズ.
	/// </summary>
	private enum E_PHASE
	{
		NONE,
		SETUP,      // セットアップ
		FADE_IN,    // フェードイン
		PLAY,       // ゲームメイン
		FADE_OUT,   // フェードアウト（終了）
		MAX         // 要素数
	}

	/// <summary>
	/// 表示ページ名.
	/// </summary>
	private GS_PageMng.PageInfo[] PAGE_NAME = new GS_PageMng.PageInfo[]
	{
		new GS_PageMng.PageInfo("", 0),
		new GS_PageMng.PageInfo("Settings_Sound", 0),
		new GS_PageMng.PageInfo("Settings_Window", 0),
		new GS_PageMng.PageInfo("Settings_Puzzle", 1),
		new GS_PageMng.PageInfo("Settings_ConfigController", 2),
		new GS_PageMng.PageInfo("Settings_ConfigKeyboard", 2),
		new GS_PageMng.PageInfo("Settings_HowTo", 3),
		new GS_PageMng.PageInfo("Settings_Credit", 4),
	};

	/// <summary>
	/// Each value is used as an index into PAGE_NAME, so the order here must match that array:
	/// SOUND = 1 selects "Settings_Sound" and CREDIT = 7 selects "Settings_Credit". A new page
	/// needs an entry at the same position in both.
	/// </summary>
	public enum E_PAGE
	{
		NONE = 0,
		SOUND,      // サウンド設定
		WINDOW,     // ウィンドウ設定
		PUZZLE,     // ゲーム操作設定
		CONTROLLER, // コントローラ設定
		KEYBOARD,   // キーボード設定
		HOW_TO,     // ゲーム操作説明
		CREDIT      // クレジット
	};

    [SerializeField]
    PS_BtnGuideController btnGuideController;

    /// <summary>
    /// チュートリアルボタンオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject goTutorial;

    /// <summary>
    /// 決定ボタンアイコン
    /// </summary>
    [SerializeField]
    private GameObject goBtnEnterIcon;

    /// <summary>
    /// 背景スクロール動作リスト.
    /// </summary>
    [SerializeField]
    private ImageScroller[] scrollBg;

    /// <summary>
    /// モード.
    /// </summary>
    private E_PHASE ePhase;

    /// <summary>
    /// 真の遷移先シーン.
    /// </summary>
    private Conf_Game.E_SCENE eNextScene;

    /// <summary>
    /// ページ.
    /// </summary>
    private E_PAGE ePage;

    /// <summary>
    /// メインメニューへ戻れるか
    /// </summary>
    public bool CanBackToMainMenu { get; set; }

    /// <summary>
    /// ゲーム中か(個別設定以外からの変更を受け付けるか)
    /// </summary>
    public bool IsPlayPhase => ePhase == E_PHASE.PLAY;

    /// <summary>
    /// プレイボタンアニメをプレイしているかどうか
    /// </summary>
    public bool IsPlayBtnAnim
    {
        // This forwards to the guide controller's flag, and the same flag gates onClick, so
        // setting it from outside also turns button handling on or off.
        get => btnGuideController.IsPlayAnim;
        set=>btnGuideController.IsPlayAnim = value;
    }

    /// <summary>
    /// 設定の中でBGMを変更したかを返すフラグ
    /// </summary>
    public bool IS_CHANGE_BGM { get; set; }

    /// <summary>
    /// 設定
    /// </summary>
    private void Awake()
    {
        // 生成
        setup();

        // ページ用レイアウトを作成
        setBgCanvas();
        setUiCanvas();

        // メインメニューへ戻れるようにする
        CanBackToMainMenu = true;

        // フェーズ遷移
        ePhase = E_PHASE.SETUP;

        // PciTest用遷移
        if (GamePlatform.isConsumer())
        {
            // This is only the default exit target, used by the cancel key and the Back button;
            // changeScene overwrites it.
            eNextScene = Conf_Game.E_SCENE.SETTING_MENU;
        }
        else if (GamePlatform.isSteamDeck())
        {
            eNextScene = Conf_Game.E_SCENE.SETTING_MENU_STEAMDECK;
        }
        else
        {
            eNextScene = Conf_Game.E_SCENE.SETTING_MENU_STEAM;
        }

        // BGML変更フラグ
        IS_CHANGE_BGM = false;

        // GS_PageMngを任意変更して開始
        Singleton<GS_PageMng>.Instance.setup(goLayout);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // シーンで使うデータをロードしておく
        SingletonMono<GS_AddressablesMng>.Instance.loadLabel("Setting");

        btnGuideController.init();
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // ウインドウを操作中か?
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
        {
            // ウインドウが描画中なら(操作可能になるまでは)処理をしない
            Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
        }
        else
        {
            // This is reached only when no window is drawn.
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

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// セットアップ待ち
    /// </summary>
    private void _updateSetup()
    {
        //説明画面からの遷移の場合は説明画面を開ける
        if (Singleton<GameData>.Instance.IsRePlayTutorial)
        {
            // Tutorial-replay entry: the settings BGM, stopped by the Tutorial button before the
            // puzzle scene, is loaded and played again. The flag is cleared so the next visit
            // opens GameData.TransitionPage instead of HOW_TO.
            string resourceKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.SETTINGS);
            Singleton<GS_AudioMng>.Instance.loadAudioClip(resourceKey, GS_AudioMng.E_LOAD_TYPE.GAME);
            Singleton<GS_AudioMng>.Instance.playBGM(resourceKey);
            Singleton<GameData>.Instance.IsRePlayTutorial = false;
            changePage(E_PAGE.HOW_TO);
        }
        else
        {
            //遷移前ページを設定する
            changePage(Singleton<GameData>.Instance.TransitionPage);
        }

        // フェードイン開始
        SingletonMono<GS_FadeMng>.Instance.startFadeIn();
        // SETUP lasts a single frame: the page is chosen and the fade is started together.
        ePhase = E_PHASE.FADE_IN;
    }

    /// <summary>
    /// フェードイン待ち
    /// </summary>
    private void _updateFadeIn()
    {
        // The fade manager's isFade reports true while the fade-in runs, so this phase repeats
        // each frame until it finishes.
        if (SingletonMono<GS_FadeMng>.Instance.isFade())
        {
            return;
        }
        // Turning the animation on here also lets onClick accept buttons from this point.
        btnGuideController.IsPlayAnim = true;

        ePhase = E_PHASE.PLAY;
    }

    /// <summary>
    /// ゲーム
    /// </summary>
    private void _updatePlay()
    {
        // While this is false, neither the button guide nor the cancel key is processed, so
        // outside code can keep the player on the screen.
        if (!CanBackToMainMenu)
        {
            //メインメニューへ戻れないとき処理を受け付けない
            return;
        }
        btnGuideController.update();

        // キー・ボタン入力
        int nInputNo = (int)GameInput.getInputType(GS_Input.E_TYPE.NO1);

        // nNext stays 0, so this fade-out gets the same argument as the Back button and
        // changeScene.
        int nNext = 0;
        if (GameInput.getCancelKey())
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            ePhase = E_PHASE.FADE_OUT;
            // The scene changes to eNextScene only after this fade completes in _updateFadeOut.
            SingletonMono<GS_FadeMng>.Instance.startFadeOut(nNext);
            btnGuideController.IsPlayAnim = false;
        }
    }

    /// <summary>
    /// フェードアウト待ち
    /// </summary>
    private void _updateFadeOut()
    {
        if (SingletonMono<GS_FadeMng>.Instance.isFade())
        {
            return;
        }
        else
        {
            //設定ファイルの保存などのタイミング
            //終了時にサウンドシステムのアンロードをすると読み込んだaddressableが解除できない為ここでアンロード
            SingletonMono<GS_AddressablesMng>.Instance.releaseLabel("Setting");
            // The early return while fading means this cleanup runs exactly once, on the first
            // frame after the fade ends.
            Singleton<GameData>.Instance.unloadAllBGM();
            // default(GameData.E_DATA) is the enum's zero value.
            Singleton<GameData>.Instance.saveData(default(GameData.E_DATA));
            if(IS_CHANGE_BGM)
            {
                // IS_CHANGE_BGM starts false in Awake, so the achievement depends only on whether
                // a BGM change was flagged during this visit.
                Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.FAVORITE_SONG);
            }
            Singleton<GameMain>.Instance.changeScene(eNextScene);
        }

        // With NONE, Update no longer matches any case, so the scene does nothing more after
        // requesting the change.
        ePhase = E_PHASE.NONE;
    }

    /// <summary>
    /// 次に遷移するシーンをセット
    /// </summary>
    /// <param name="nextScene"></param>
    public void changeScene(Conf_Game.E_SCENE nextScene)
    {
        // The phase is not checked, so a call during any phase starts a new fade-out toward
        // nextScene.
        eNextScene = nextScene;
        ePhase = E_PHASE.FADE_OUT;
        SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
        btnGuideController.IsPlayAnim = false;
    }

    /// <summary>
    /// ページ変更.
    /// </summary>
    /// <param name="ePage"></param>
    public void changePage(E_PAGE ePage)
    {
        this.ePage = ePage;
        // An out-of-range value would throw here. NONE selects the entry with the empty name.
        Singleton<GS_PageMng>.Instance.changePage(PAGE_NAME[((int)ePage)], null);

        //説明画面はチュートリアルを起動できるように
        if(ePage == E_PAGE.HOW_TO)
        {
            // HOW_TO hides the enter icon and shows the tutorial button; the other pages only hide
            // the tutorial button.
            goBtnEnterIcon.SetActive(false);
            setActiveTutorial(true);
        }
        else
        {
            setActiveTutorial(false);
        }
    }

    /// <summary>
    /// 一時停止
    /// </summary>
    public void pause()
    {
        // Each ImageScroller in scrollBg gets IsPause set; unpause clears it the same way.
        for (int i = 0; i < scrollBg.Length; i++)
        {
            scrollBg[i].IsPause = true;
        }
    }

    /// <summary>
    /// 再開
    /// </summary>
    public void unpause()
    {
        for (int i = 0; i < scrollBg.Length; i++)
        {
            scrollBg[i].IsPause = false;
        }
    }

    /// <summary>
    /// 説明画面のチュートリアルボタン表示/非表示
    /// </summary>
    /// <param name="isActive"></param>
    public void setActiveTutorial(bool isActive)
    {
        goTutorial.SetActive(isActive);
    }

    /// <summary>
    /// ボタン押下
    /// </summary>
    /// <param name="go"></param>
    public void onClick(GameObject go)
    {
        // This blocks clicks during fades and while the button guide animation is off.
        if(!btnGuideController.IsPlayAnim)
        {
            return;
        }

        string name = go.name;
        switch (name)
        {
            case "Tutorial":
                // The flag set next is read by _updateSetup when the settings scene loads again,
                // so that it opens HOW_TO and restores the BGM.
                btnGuideController.IsPlayAnim = false;
                Singleton<GameData>.Instance.IsRePlayTutorial = true;
                Singleton<GameData>.Instance.LastSelectedStageCharaType = GameDef.E_STAGE.MIKU;
                Singleton<GameData>.Instance.CommonData.setLastPlay("Q0_001");
                Singleton<GS_AudioMng>.Instance.stopBGM(1);
                changeScene(Conf_Game.E_SCENE.PUZZLE);
                break;
            case "Back":
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                // Same steps as the cancel key in _updatePlay, except that CanBackToMainMenu is
                // not checked here.
                ePhase = E_PHASE.FADE_OUT;
                SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
                btnGuideController.IsPlayAnim = false;
                break;
            case "Decision":
                GameObject goCurPage = Singleton<GS_PageMng>.Instance.getCurrentPage();
                // Unity's bool conversion treats both a null and a destroyed GameObject as false,
                // so Decision does nothing without a live page.
                if (goCurPage)
                {
                    switch (ePage)
                    {
                        // PUZZLE, HOW_TO and CREDIT ignore Decision. CONTROLLER and KEYBOARD both
                        // call the Settings_Keyconfig component on their own page.
                        case E_PAGE.PUZZLE:
                            break;
                        case E_PAGE.SOUND:
                            goCurPage.GetComponent<Settings_Sound>().decision();
                            break;
                        case E_PAGE.WINDOW:
                            goCurPage.GetComponent<Settings_Window>().decision();
                            break;
                        case E_PAGE.CONTROLLER:
                            goCurPage.GetComponent<Settings_Keyconfig>().decision();
                            break;
                        case E_PAGE.KEYBOARD:
                            goCurPage.GetComponent<Settings_Keyconfig>().decision();
                            break;
                        case E_PAGE.HOW_TO:
                            break;
                        case E_PAGE.CREDIT:
                            break;
                    }
                }
                break;
        }
    }
}
