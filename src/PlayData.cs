/*
 * Drives a per-character play-data screen through a phase machine that Update advances once per
 * frame: setup shows the page for the currently selected character, then fade in, interactive
 * play, fade out, and a scene change to the data menu. Awake prepares the canvases, the next
 * scene, the BGM key and the page manager, and Start preloads the "PlayData" label and the BGM
 * clip. The cancel key and the "Back" button start the same fade-out path, which releases the
 * page's data and the preloaded label before switching scenes.
 */
using UnityEngine;

public class PlayData : SceneBase
{
    //--------------------------------

    /// <summary>
    ///ページ情報
    /// </summary>
    private GS_PageMng.PageInfo[] PAGE_NAME = new GS_PageMng.PageInfo[]
    {
        new GS_PageMng.PageInfo(""                                  ,0),
        new GS_PageMng.PageInfo("PlayData_Miku"                     ,0),
        new GS_PageMng.PageInfo("PlayData_Rin"                      ,0),
        new GS_PageMng.PageInfo("PlayData_Len"                      ,0),
        new GS_PageMng.PageInfo("PlayData_Luka"                     ,0),
        new GS_PageMng.PageInfo("PlayData_Meiko"                    ,0),
        new GS_PageMng.PageInfo("PlayData_Kaito"                    ,0),
    };

    enum E_PHASE
    {
        NONE,
        SETUP,                                                      // 初期化
        FADE_IN,                                                    // フェードイン
        PLAY,                                                       // プレイ

        FADE_OUT,                                                   // フェードアウト

        MAX
    }

    [SerializeField] 
    PS_BtnGuideController    btnGuideController;

    private string bgmKey;

    private E_PHASE ePhase;                                 //!< フェーズ
    private Conf_Game.E_SCENE eNextScene;                   //!< 次のシーン．
    private GameDef.E_CHARA ePage;                          //!< 表示ページ．

    //--------------------------------

    void Awake()
    {
        setup();                                                    // 初期設定

        setBgCanvas();                                              // 背景キャンバスの設定

        setUiCanvas();                                              // UIキャンバスの設定

        // Starting in SETUP means the first Update calls _updateSetup, which picks the page and
        // starts the fade in.
        ePhase              = E_PHASE.SETUP;                        // とりあえず初期化から
        eNextScene          = Conf_Game.E_SCENE.DATA_MENU;          // 次はデータメニュー画面

        bgmKey      = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.PLAY_DATA);        // シーンのBGMのキーを取得

        // ページ管理の初期設定
        GS_PageMng.Instance.setup(goLayout);
    }


    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // ページの事前読み込み
        GS_AddressablesMng.Instance.loadLabel("PlayData");
        // The clip is loaded here so that it can be played once the fade in finishes.
        GS_AudioMng.Instance.loadAudioClip(bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME);

        btnGuideController.init();
    }

    
    /// <summary>
    ///  更新
    /// </summary>
    /// 
    void Update()
    {
        // NONE and MAX have no case, so once the scene change is requested, Update does nothing
        // further.
        switch (ePhase)
        {
            case E_PHASE.SETUP:                                     _updateSetup();        break;       // 初期化
            case E_PHASE.FADE_IN:                                   _updateFadeIn();       break;       // フェードイン
            case E_PHASE.PLAY:                                      _updatePlay();         break;       // プレイ
            case E_PHASE.FADE_OUT:                                  _updateFadeOut();      break;       // フェードアウト
        }
    }

    /// <summary>
    ///  更新：初期化
    /// </summary>
    /// 
    void _updateSetup()
    {
        GameDef.E_CHARA eChara = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
        changePage(eChara);

        GS_FadeMng.Instance.startFadeIn();          // フェードイン開始
        ePhase = E_PHASE.FADE_IN;                   // フェードインへ
    }


    /// <summary>
    ///  更新：フェードイン
    /// </summary>
    /// 
    void _updateFadeIn()
    {
        // Returns every frame while the fade runs, so the phase only moves to PLAY after the fade
        // has ended.
        if (GS_FadeMng.Instance.isFade())
        {
            return;
        }

        // BGM再生開始
        if (!GS_AudioMng.Instance.isPlayBgm())
        {
            // Playback starts only when no BGM is playing, so BGM that is already playing is left
            // as it is.
            GS_AudioMng.Instance.playBGM(bgmKey, true, GS_AudioMng.E_BGM_LOOP_MODE.NONE, 1, true);
        }
        // The button guide animates only once input is accepted.
        btnGuideController.IsPlayAnim = true;
        ePhase = E_PHASE.PLAY;
    }


    /// <summary>
    ///  更新：プレイ
    /// </summary>
    /// 
    void _updatePlay()
    {
        btnGuideController.update();

        // キャンセルキーが押されたら
        if (GameInput.getCancelKey())
        {
            GS_AudioMng.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            // The phase is set before the fade starts, so on the next frame _updateFadeOut waits
            // on isFade until the fade out ends.
            ePhase = E_PHASE.FADE_OUT;
            GS_FadeMng.Instance.startFadeOut();                             // フェードアウト開始
            btnGuideController.IsPlayAnim = false;
        }
    }

    /// <summary>
    ///  更新：フェードアウト
    /// </summary>
    /// 
    void _updateFadeOut()
    {
        if (GS_FadeMng.Instance.isFade())
        {
            return;
        }

        // The current page object is expected to carry a PlayData_Data component, and its data is
        // released before the shared label is released.
        GS_PageMng.Instance.goPage.GetComponent<PlayData_Data>().release();
        GS_AddressablesMng.Instance.releaseLabel("PlayData");
        GameMain.Instance.changeScene(eNextScene);         // 次のシーンへ
        // Setting NONE stops Update from requesting the scene change again on later frames.
        ePhase = E_PHASE.NONE;
    }

    /// <summary>
    /// ページ変更
    /// </summary>
    /// <param name="ePage">ページ</param>
    public void changePage(GameDef.E_CHARA ePage)
    {
        this.ePage = ePage;
        // The enum's integer value indexes PAGE_NAME directly, so it must lie in 0 to 6: for
        // example, 0 selects the entry with an empty name and 6 selects "PlayData_Kaito".
        GS_PageMng.Instance.changePage(PAGE_NAME[(int)ePage]);
    }

    /// <summary>
    /// クリック時の処理
    /// </summary>
    /// <param name="go">クリックされたゲームオブジェクト</param>
    public void onClick(GameObject go)
    {
        // Clicks during setup or a fade are ignored, so a second "Back" press cannot restart the
        // fade out.
        if (ePhase != E_PHASE.PLAY)
        {
            return;
        }

        // Buttons are matched by GameObject name, and any name other than "Back" does nothing.
        switch (go.name)
        {
            case "Back":                                    // 戻る
                {
                    GS_AudioMng.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                    ePhase = E_PHASE.FADE_OUT;
                    GS_FadeMng.Instance.startFadeOut();         // フェードアウト開始
                    btnGuideController.IsPlayAnim = false;
                }
                break;
        }
    }
}
