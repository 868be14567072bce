/*
 * Runs the puzzle scene as a phase machine stepped from Update. Awake binds the canvases to the
 * cameras and gives the page manager its layout. Start requests the scene's assets and initialises
 * PS_GameMng, and the phases then wait for that initialisation, fade in, and forward each frame to
 * PS_GameMng. changePage records the current page, which pauses that forwarding while results are
 * shown. changeScene starts a fade-out, after which resources are released and GameMain loads the
 * stored next scene.
 */
using UnityEngine;

//-----------------------------------------------
//! @brief		Puzzle
//-----------------------------------------------
public class Puzzle : SceneBase
{
    //------------------------------------
    // SerializeField
    //------------------------------------
    [SerializeField] private PS_PuzzleBg bg;
    public enum E_PAGE
    {
        NONE,
        DEFAULT,
        RESULT,
        ILLUST,
    }
    /// <summary>
    /// Indexed by (int)E_PAGE, so its order must follow the enum; NONE maps to the entry with an
    /// empty name.
    /// </summary>
    private GS_PageMng.PageInfo[] PAGE_NAME =
    {
        new GS_PageMng.PageInfo("", 0),
        new GS_PageMng.PageInfo("Puzzle_Default", 0),
        new GS_PageMng.PageInfo("Puzzle_Result", 1),
        new GS_PageMng.PageInfo("Puzzle_Illust", 2),
    };

    /// <summary>
    /// The phase goes SETUP, FADE_IN, PLAY, then FADE_OUT when changeScene is called, and ends at
    /// NONE; MAX is never assigned in this class.
    /// </summary>
    private enum E_PHASE
    {
        NONE,
        SETUP,
        FADE_IN,
        PLAY,
        FADE_OUT,
        MAX,
    }
    private E_PHASE ePhase;
    private Conf_Game.E_SCENE eNextScene;

    private E_PAGE ePage;
    /// <summary>
    /// False on the result page even during PLAY, which is the same case in which _updatePlay skips
    /// the game update.
    /// </summary>
    public bool IS_PLAY => ePhase == E_PHASE.PLAY && ePage != E_PAGE.RESULT;

    //-----------------------------------
    // 初期化
    //-----------------------------------
    private void Awake()
    {
        setup();
        setBgCanvas();
        setUiCanvas();

        ePhase = E_PHASE.SETUP;
        eNextScene = Conf_Game.E_SCENE.MAIN_MENU;


        if (null != GameObject.Find("UI_Camera"))
        {
            var treasureCanvas = transform.Find("Treasure_Canvas").GetComponent<Canvas>();
            treasureCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            treasureCanvas.worldCamera = GameObject.Find("UI_Camera").GetComponent<Camera>();
            treasureCanvas.planeDistance = 10;
            treasureCanvas.sortingLayerName = "BG_Front";
            treasureCanvas.sortingOrder = 2;
        }

        // Needs setup() to have run first, since that call finds goLayout; without
        // UI_Canvas/Layout the value passed here is null.
        Singleton<GS_PageMng>.Instance.setup(goLayout);
    }

    //-----------------------------------
    // 開始
    //-----------------------------------
    private void Start()
    {
        SingletonMono<GS_AddressablesMng>.Instance.loadLabel("Puzzle");

        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_Paint", GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_Check", GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_Miss", GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_Mark", GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_CompleteLine", GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_Treasure", GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_Puzzle_Start", GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_Puzzle_Finish", GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_Result", GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_MissionClear", GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.loadAudioClip(Config.music.ResultBGM, GS_AudioMng.E_LOAD_TYPE.GAME);

        // Initialisation follows the asset requests, and _updateSetup polls IsInit before the
        // default page and the fade-in start.
        SingletonMono<PS_GameMng>.Instance.init(this);

        bg.init(Singleton<GameData>.Instance.LastSelectedStageCharaType);
    }

    //-----------------------------------
    // 解放
    //-----------------------------------
    private void OnDestroy()
    {

    }

    //-----------------------------------
    // 更新
    //-----------------------------------
    private void Update()
    {
        // NONE and MAX fall to default, so nothing runs after _updateFadeOut has requested the
        // next scene.
        switch (ePhase)
        {
            default:
                break;
            case E_PHASE.SETUP:
                {
                    _updateSetup();
                }
                break;
            case E_PHASE.FADE_IN:
                {
                    _updateFadeIn();
                }
                break;
            case E_PHASE.PLAY:
                {
                    _updatePlay();
                }
                break;
            case E_PHASE.FADE_OUT:
                {
                    _updateFadeOut();
                }
                break;
        }
    }

    private void _updateSetup()
    {
        // ゲームモードの初期化処理が全て終わった
        if (false == SingletonMono<PS_GameMng>.Instance.IsInit)
        {
            return;
        }

        changePage(E_PAGE.DEFAULT);

        SingletonMono<GS_FadeMng>.Instance.startFadeIn();
        ePhase = E_PHASE.FADE_IN;
    }

    private void _updateFadeIn()
    {
        // フェード中は抜ける
        if (SingletonMono<GS_FadeMng>.Instance.isFade())
        {
            return;
        }

        // ゲームスタート
        SingletonMono<PS_GameMng>.Instance.startGame();
        ePhase = E_PHASE.PLAY;
    }

    private void _updatePlay()
    {
        // リザルトをしている間は更新しない
        if (ePage == E_PAGE.RESULT)
        {
            return;
        }
        // PS_GameMng is updated only from here, so its logic is frozen outside PLAY and on the
        // result page; the illustration page keeps it running.
        SingletonMono<PS_GameMng>.Instance.update();
    }

    private void _updateFadeOut()
    {
        // ウィンドウ作成中は抜ける
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
        {
            return;
        }

        // フェード中は抜ける
        if (SingletonMono<GS_FadeMng>.Instance.isFade())
        {
            return;
        }

        // シーン中で使ったリソースを解放
        bg.releaseData();
        SingletonMono<GS_AddressablesMng>.Instance.release("Icon_Furniture");
        SingletonMono<PS_GameMng>.Instance.releaseResource();

        // 次のシーンへ
        Singleton<GameMain>.Instance.changeScene(eNextScene);
        ePhase = E_PHASE.NONE;
    }

    public void changePage(E_PAGE ePage)
    {
        this.ePage = ePage;
        if (this.ePage == E_PAGE.ILLUST)
        {
            // The background is hidden for the illustration page, and this method never re-enables
            // it for other pages.
            bg.gameObject.SetActive(false);
        }
        Singleton<GS_PageMng>.Instance.changePage(PAGE_NAME[(int)ePage]);
    }

    //-----------------------------------
    // シーン移動
    //-----------------------------------
    public void changeScene(Conf_Game.E_SCENE nextScene)
    {
        eNextScene = nextScene;

        // From the next Update, _updateFadeOut takes over whatever phase was running and waits for
        // the fade started here.
        ePhase = E_PHASE.FADE_OUT;

        SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
        Singleton<GS_AudioMng>.Instance.stopBGM(1f);
    }
}
