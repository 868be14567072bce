/*
 * Runs the main menu scene as a per-frame phase machine. Awake prepares the canvases and starts in
 * SETUP. Start spawns the room and picks either the tutorial path or the normal path. Update hands
 * each frame either to an open window or to the current phase's handler. Phases run SETUP,
 * FADE_IN, PLAY, and from PLAY go to HIDE_UI, LEVEL_UP, or a scene change through WAIT_ANIM and
 * FADE_OUT, ending in NONE. Public entry points such as onClick, openRewardMenu, hideUI, checkLvUp
 * and changeScene switch the phase while toggling the UI animator, room, notification and button
 * guide together, with CanInputHideUi and prevLv carrying state between those calls.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.TextCore;
using UnityEngine.UI;
/// <summary>
/// メインメニューシーン
/// </summary>
public class MainMenu : SceneBase, IGetChildEvent
{
    //============================================================
    // インスペクター　SerializeField　宣言
    //============================================================
    //	ハウスコンフィグ
    [SerializeField]
    private Conf_House confHouse;

    //	報酬通知
    [SerializeField]
    private PS_RewardNotification notification;

    //	演出時間
    [SerializeField]
    private float waitAnimTime;

    //	チュートリアル
    [SerializeField]
    private GameObject prefTutorial;

    //	チュートリアルオフ用オブジェクト
    [SerializeField]
    private GameObject[] goTutorialOff;

    //	ボタンガイド
    [SerializeField]
    private PS_BtnGuideController btnGuideController;

    //	報酬メニュー
    [SerializeField]
    public PS_RewardMenu rewardMenu;

    //	サウンドコントローラー
    [SerializeField]
    private PS_SceneBgmController sceneBgm;

    //	UIアニメーター
    [SerializeField]
    private Animator animUI;


    //============================================================
    // 変数
    //============================================================
    //	部屋　プレハブ参照
    private PS_Room room;

    //	Lvアップ演出　前回のLv
    private int prevLv;

    //	フェーズ
    private E_PHASE ePhase;

    //	シーン ジャンプアニメーション
    private readonly static int IS_SHOW = Animator.StringToHash("IsShow");

    //	次のシーン
    private Conf_Game.E_SCENE eNextScene;

    //	チュートリアル
    private PS_MainMenuTutorial tutorial;

    //	チュートリアルフラグ
    private bool isTutorial;


    //============================================================
    // プロパティ
    //============================================================
    public Conf_House ConfHouse => confHouse; 

    //	UIを隠した状態からの復帰を許可
    public bool CanInputHideUi { get; private set; }

    //	状態プレイ判定
    public bool IS_PLAY => ePhase == E_PHASE.PLAY;


    //============================================================
    // 関数
    //============================================================
    //============================================================
    //	初期化
    //============================================================
    private void Awake()
    {
        //	文章表示等の前処理
        setup();

        //	背景canvasの準備
        setBgCanvas();

        //	uicanvasの準備
        setUiCanvas();

        //	不要データのアンロード
        Resources.UnloadUnusedAssets();
        // Forces a managed collection straight after asking Unity to unload unused assets, so both
        // cleanups happen here during scene setup.
        System.GC.Collect();

        //	フェーズ
        ePhase = E_PHASE.SETUP;
        // Only a default, because changeScene always assigns eNextScene before it moves into
        // WAIT_ANIM or FADE_OUT.
        eNextScene = Conf_Game.E_SCENE.PUZZLE;

        // Starts as true so hiding the UI and opening the reward menu are allowed from the first
        // PLAY frame; hideUI and _updateHideUI clear it, and execute sets it again.
        CanInputHideUi = true;

        //	着せ替え情報:正式なキャラクターに戻す
        Singleton<GameData>.Instance.ChangeCosChara = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
    }


    //	初期化開始
    private void Start()
    {
        //	部屋
        GameObject go = SingletonMono<GS_AddressablesMng>.Instance.getData("Room_Base")as GameObject;
        // The room must exist before the first Update, because _updateFadeIn calls room.startScene
        // and most other phases call into the room.
        room = Instantiate(go).GetComponent<PS_Room>();

        //	リリース
        SingletonMono<GS_AddressablesMng>.Instance.release("Icon_Head");
        SingletonMono<GS_AddressablesMng>.Instance.release("Icon_Body");

        //	音楽
        sceneBgm.initBgm();

        //	ボタンガイド
        btnGuideController.init();

        //	プレイ時間
        Singleton<GameData>.Instance.CommonData.setPlayTime();

        //	報酬メニュー
        rewardMenu.init(this);

        //	Lvアップ演出
        prevLv = Singleton<GameData>.Instance.CommonData.getHouseLv();

        //	チュートリアル
        isTutorial = !Singleton<GameData>.Instance.CommonData.isEndTutorial();

        //	初期キー設定
        if (isTutorial)
        {
            // In the tutorial, _setupTutorial calls room.initTutorial in place of room.init, so
            // only one of the two room initialisers runs.
            GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.TUTORIAL);
            _setupTutorial();
        }
        else
        {
            GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.DEFAULT_SCENE);
            room.init(this);
        }
    }

    //============================================================
    //	更新
    //============================================================
    private void Update()
    {
        //	音楽
        sceneBgm.updateBgm();

        //	クイックウィンドウ
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow() == true)
        {
            // While any window is drawn, only that window is updated and the phase machine is
            // frozen, including the waitAnimTime countdown.
            Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
            return;
        }

        // NONE, which is set after the scene change is requested, falls to default, so nothing
        // more runs for this scene.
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

            case E_PHASE.LEVEL_UP:
                _updateLevelUp();
                break;

            case E_PHASE.HIDE_UI:
                _updateHideUI();
                break;

            case E_PHASE.WAIT_ANIM:
                _updateWaitAnim();
                break;

            case E_PHASE.FADE_OUT:
                _updateFadeOut();
                break;

            default:
                break;
        }
    }

    //	フェード設定
    private void _updateSetup()
    {	
        //	チュートリアル中は
        if (isTutorial == true) 
        {
            //	通知を隠す
            notification.gameObject.SetActive(false);
        }

        //	フェードイン開始
        SingletonMono<GS_FadeMng>.Instance.startFadeIn();
        // SETUP lasts exactly one frame: it starts the fade-in and moves on immediately.
        ePhase = E_PHASE.FADE_IN;
    }

    //	フェードイン更新
    private void _updateFadeIn()
    {
        //	フェード
        if (SingletonMono<GS_FadeMng>.Instance.isFade()) { return; }

        //	アニメーション開始
        room.startScene();

        //	ボタンガイドが出ない為、スキップに憑き付ける
        if (!isTutorial) 
        {
            // The guide animation is turned on here only outside the tutorial; the all-clear
            // branch below can turn it back off on the same frame.
            btnGuideController.IsPlayAnim = true;
        }

        //	始めの音声を流す
        sceneBgm.playBgm();

        //	オールクリア認定演出
        if (Singleton<GameData>.Instance.CommonData.getAllClearState() 
            == CommonSaveData.E_ALL_CLEAR_STATE.READY_MSG)
        {
            // Stays off until the all-clear window is confirmed in _onWindowClick, which turns the
            // guide back on and restarts the character animation.
            btnGuideController.IsPlayAnim = false;

            //	認定通知
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(
                GS_WindowMng.E_ADD_MODE.ADD, "Win_AllClearMsg", null, _onWindowClick
            );

            //	腕章着用
            Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.PUZZLE_MASTER);

            //	キャラクターのアニメーションを止める
            room.pauseCharaAnim();
        }

        //	通知
        int lv = Singleton<GameData>.Instance.CommonData.getHouseLv();
        // The cost for the current house level is passed to the notification; _showUI and
        // closeRewardMenu repeat the same three steps whenever the UI comes back.
        int cost = ConfHouse.getLvUpCost(lv);
        notification.checkLvUp(cost);

        //	フェーズをプレイに
        ePhase = E_PHASE.PLAY;        
    }

    //	通常プレイ
    private void _updatePlay()
    {
        //	ボタンガイド
        btnGuideController.update();

        //	チュートリアル
        if (isTutorial) 
        {
            // During the tutorial, the tutorial object takes over PLAY, so the reward menu and
            // room updates below never run.
            tutorial.update();
            return;
        }

        //	報酬メニュー
        if (rewardMenu.IsOpen) 
        {
            // The reward menu and the main menu are exclusive, so the room is not updated while
            // the reward menu is open.
            _updateRewardMenu();
        }
        else 
        {
            _updateMainMenu();
        }
    }

    //	LvUp
    private void _updateLevelUp()
    {
        //	部屋
        room.update();
    }

    //	UI隠蔽
    private void _updateHideUI()
    {
        //	開始前は、キー入力を許可しない
        if (CanInputHideUi == false) { return; }

        //	UIを表示する
        if (GameInput.getAnyKeyDown(GameInput.getInputType(GS_Input.E_TYPE.NO1))) 
        {
            // Cleared before _showUI so that hideUI and openRewardMenu are refused until execute
            // sets the flag again.
            CanInputHideUi = false;
            // _showUI sets the phase back to PLAY, so this branch runs at most once per hide.
            _showUI();
        }

        //	キャラ
        room.updateChara();
    }

    //	シーン変更:演出待ち
    private void _updateWaitAnim()
    {
        //	キャラ
        room.updateChara();

        //	フェードアウト開始
        waitAnimTime -= Time.deltaTime;
        // The serialized value is used up as it counts down. For example, 1.5 at about 60 frames
        // per second reaches zero after roughly 90 frames. The phase then changes, so the fade-out
        // starts only once.
        if (waitAnimTime <= 0f)
        {
            //	音楽　フェードアウト
            sceneBgm.stopBgm(1f);

            //	フェーズ
            ePhase = E_PHASE.FADE_OUT;

            //	フェードアウト開始
            SingletonMono<GS_FadeMng>.Instance.startFadeOut();
        }
    }

    //	シーン変更:フェードアウト
    private void _updateFadeOut()
    {
        //	キャラ
        room.updateChara();

        //	フェード
        if (SingletonMono<GS_FadeMng>.Instance.isFade()) { return; }

        //	チュートリアル
        if (isTutorial) 
        {
            // The tutorial object exists only when isTutorial is set, which is why this call is
            // guarded.
            tutorial.endScene();
        }

        //	部屋
        room.release();

        //	音楽解放
        sceneBgm.releaseBgm();

        //	シーン変更
        Singleton<GameMain>.Instance.changeScene(eNextScene);
        // Setting NONE stops the switch in Update from doing anything further while the scene
        // change takes effect.
        ePhase = E_PHASE.NONE;
    }

    //	メインメニュー
    private void _updateMainMenu()
    {
        //	部屋
        room.update();

        //	キャラ
        room.updateChara();
    }

    //	報酬メニュー
    private void _updateRewardMenu()
    {
        // While the reward menu is open, it drives its own per-frame update.
        rewardMenu.update();
    }


    //============================================================
    // ウィンドウ
    //============================================================
    //	クリックイベント
    private void _onWindowClick(GameObject go, int eType)
    {   
        // The window is identified by its GameObject name, so renaming the prefab instance would
        // make this handler ignore it.
        if(go.name == "Win_AllClearMsg") 
        {
            switch (eType)
            {
                // Only event value 3 is handled; any other value leaves the window open and the
                // state unchanged.
                case 3:
                    //	認定開始フラグを立てる
                    Singleton<GS_AudioMng>.Instance.playSE(
                        "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE,true
                    );

                    // Moving the state from READY_MSG to ALL_CLEAR and saving it stops
                    // _updateFadeIn from showing this message on later visits.
                    Singleton<GameData>.Instance.CommonData.setAllClearState(
                        CommonSaveData.E_ALL_CLEAR_STATE.ALL_CLEAR
                    );
                    // Only the common save block is written, since that is the only data changed
                    // here.
                    Singleton<GameData>.Instance.saveData(new GameData.E_DATA[]
                    {
                        GameData.E_DATA.U_COMMON
                    });

                    //	ボタンガイドを表示
                    btnGuideController.IsPlayAnim = true;

                    //	キャラアニメーションを再開
                    room.restartCharaAnim();

                    //	ウィンドウ削除
                    Singleton<GS_WindowMng>.Instance
                        .closeWindow(0);

                    break;
            }
            
        }
    }


    //============================================================
    // チュートリアル
    //============================================================
    //	チュートリアルの準備
    private void _setupTutorial()
    {
        // The tutorial is created under this object and then moved under the UI canvas. SetParent
        // with false keeps its local values, and its scale is then forced to one.
        tutorial = Instantiate(prefTutorial, transform)
            .GetComponent<PS_MainMenuTutorial>();

        //	親を変更
        tutorial.transform.SetParent(goCanvasUI.transform, false);
        tutorial.transform.localScale = Vector3.one;

        //	非アクティブ化する場所
        for (int i = 0; i < goTutorialOff.Length; ++i)
        {   
            // Every entry in goTutorialOff must be assigned, because each one is deactivated
            // without a null check.
            goTutorialOff[i].SetActive(false);
        }

        //	初期化
        tutorial.init(this);

        //	部屋
        room.initTutorial(this);

        //	メニュー表示用テキストとキャラクター
        room.setEnable(false);
    }


    //============================================================
    // UI
    //============================================================
    private void _showUI()
    {
        //	ボタンガイド
        btnGuideController.IsPlayAnim = true;

        //	音声
        Singleton<GS_AudioMng>.Instance.playSE(
            "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE,true
        );

        //	プレイ状態
        ePhase = E_PHASE.PLAY;

        //	アニメーション
        animUI.SetBool(IS_SHOW, true);

        //	報酬メニュー表示用テキストとキャラクター
        room.setActiveMenuGuide(true, true);
        // This undoes the room.setEnable(false) call made by hideUI.
        room.setEnable(true);

        //	通知
        int lv = Singleton<GameData>.Instance.CommonData.getHouseLv();
        // The level-up notification is re-checked here because hideUI hid it.
        int cost = ConfHouse.getLvUpCost(lv);
        notification.checkLvUp(cost);
    }

    //	ウィンドウ閉じる
    private void _onWindowClose(GameObject go)
    {
    }


    //============================================================
    // メニュー
    //============================================================
    //	報酬メニューを開く
    public void openRewardMenu()
    {   
        //	UI表示中以外は、認めない
        if (CanInputHideUi == false) { return; }

        //	ボタンガイドを削除
        btnGuideController.IsPlayAnim = false;

        //	通知を隠す
        notification.hideFast();

        //	音声
        Singleton<GS_AudioMng>.Instance.playSE(
            "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE,true
        );

        //	選択中のオブジェクトを解除(他メニューへ反映するため)
        EventSystem.current.SetSelectedGameObject(null);

        //	報酬メニューを開く
        rewardMenu.open();

        //	アニメーション
        animUI.SetBool(IS_SHOW, false);

        //	キャラを非表示にする
        room.setActiveChara(false);

        //	メニューガイドを見えなく
        room.setActiveMenuGuide(false, false);
        // Later in this method, prevLv is taken while the menu opens, so checkLvUp can compare
        // against it once the menu closes.
        room.setEnable(false);

        //	レベルアップ演出用
        prevLv = Singleton<GameData>.Instance.CommonData.getHouseLv();
    }

    //	報酬メニューを閉じる
    public void closeRewardMenu()
    {
        //	ボタンガイドを表示
        btnGuideController.IsPlayAnim = true;

        //	通知
        int lv = Singleton<GameData>.Instance.CommonData.getHouseLv();
        // This refreshes the notification that openRewardMenu hid with hideFast.
        int cost = ConfHouse.getLvUpCost(lv);
        notification.checkLvUp(cost);

        //	アニメーション
        animUI.SetBool(IS_SHOW, true);

        //	キャラを見えるようにする
        room.setActiveChara(true);

        //	メニューガイドを見えるように
        room.setActiveMenuGuide(true, false);
        // This undoes the room.setEnable(false) call made by openRewardMenu.
        room.setEnable(true);
    }

    //	UIを隠す
    public void hideUI()
    {
        //	開始前は、キー入力を受け付けない
        if (CanInputHideUi == false) { return; }

        // Cleared first so that a second call returns early; the flag only comes back through
        // execute once the UI is shown again.
        CanInputHideUi = false;

        //	ボタンガイドを削除
        btnGuideController.IsPlayAnim = false;

        //	音声
        Singleton<GS_AudioMng>.Instance.playSE(
            "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE,true
        );

        //	フェーズ変更
        ePhase = E_PHASE.HIDE_UI;

        //	アニメーション
        animUI.SetBool(IS_SHOW, false);

        //	選択中のオブジェクトを解除(他メニューへ反映するため)
        EventSystem.current.SetSelectedGameObject(null);

        //	メニュー表示用テキストとキャラクター
        room.setActiveMenuGuide(false, true);
        room.setEnable(false);

        //	報酬通知
        notification.hide();
    }


    //	報酬Lvが増加したかのチェック:報酬メニューを閉じた時
    public void checkLvUp()
    {
        //	前回より増加していたらLvUp演出
        if (Singleton<GameData>.Instance.CommonData.getHouseLv() - prevLv > 0) 
        {
            // A level-up fires only when the house level has risen since prevLv was taken. For
            // example, with prevLv 3 and a current level of 4, the difference is 1 and the
            // level-up runs; an equal level does nothing.
            EventSystem.current.SetSelectedGameObject(null);
            // LEVEL_UP only updates the room. endLevelUp returns to PLAY and reopens the reward
            // menu.
            ePhase = E_PHASE.LEVEL_UP;
            room.levelUp();

            //	アニメーション
            animUI.SetBool(IS_SHOW, false);

            //	通知を隠す
            notification.hide();
        }
    }

    //	イベント終了通知
    public void endLevelUp()
    {
        //	報酬メニューを開く
        rewardMenu.open();

        //	フェーズ
        ePhase = E_PHASE.PLAY;
    }


    //============================================================
    //	シーン遷移
    //============================================================
    //	次のシーンで遷移開始
    public void changeScene(Conf_Game.E_SCENE nextScene, bool isSkipTutorial = false)
    {
        //	次のシーン
        eNextScene = nextScene;

        //	通常プレイ以外は暗転遷移
        switch (nextScene)
        {
            // These four scenes skip the room's exit animation and WAIT_ANIM and fade out straight
            // away.
            case Conf_Game.E_SCENE.TITLE:
            case Conf_Game.E_SCENE.SETTING_MENU:
            case Conf_Game.E_SCENE.SETTING_MENU_STEAM:
            case Conf_Game.E_SCENE.SETTING_MENU_STEAMDECK:
                //	遷移開始
                ePhase = E_PHASE.FADE_OUT;
                SingletonMono<GS_FadeMng>.Instance.startFadeOut();
                break;

            // Every other scene first plays the room's own transition, then waits waitAnimTime
            // seconds in WAIT_ANIM before fading out.
            default:
                room.changeScene();
                ePhase = E_PHASE.WAIT_ANIM;
                break;
        }

        //	チュートリアル
        btnGuideController.IsPlayAnim = false;
        // changeScene does not check the current phase itself; onClick is what limits button input
        // to PLAY.
        if (isTutorial)
        {
            // On the first tutorial pass, IsFinishMainMenuTutorial is false, so it is only set to
            // true and the tutorial carries on. On a later pass it is already true, so the
            // tutorial is marked ended and saved unless isSkipTutorial is set.
            tutorial.changeScene();

            //	前回のシーンがメインメニューなら、
            if (Singleton<GameData>.Instance.IsFinishMainMenuTutorial == true)
            {
                //	メインメニューチュートリアル判定を止める
                if (isSkipTutorial == false)
                {
                    // Saving the end flag makes the next Start read isEndTutorial as true and take
                    // the normal path.
                    Singleton<GameData>.Instance.CommonData.setEndTutorial(true);
                    Singleton<GameData>.Instance.saveData(new GameData.E_DATA[]
                    {
                        GameData.E_DATA.U_COMMON
                    });

                    GS_AudioMng audioMng = Singleton<GS_AudioMng>.Instance;
                    // The SE_Talk clip is released only once the tutorial is recorded as finished.
                    audioMng.unloadAudioClip("SE_Talk");
                }
            }
            else
            {
                //	チュートリアルのまま行くので、次のメインメニューチュートリアルを止める
                Singleton<GameData>.Instance.IsFinishMainMenuTutorial = true;
            }
        }
    }


    //============================================================
    //	アニメーションイベント
    //============================================================
    public void execute(string eventName)
    {
        //	UI解放許可
        CanInputHideUi = true;
    }


    //============================================================
    // ボタンクリック
    //============================================================
    public void onClick(GameObject go)
    {
        //	メインメニュー状態じゃなければ、入力なし扱い
        //	(無限ループ避け)
        if (ePhase != E_PHASE.PLAY) { return; }

        //	名前から判別
        switch (go.name)
        {
            // Buttons are matched by GameObject name, so the names in the scene must match these
            // strings exactly.
            case "HideUI":
                hideUI();
                break;

            case "Option":
                room.onClick(go);
                break;

            // The Mission and Notification buttons both lead to openRewardMenu, which still
            // refuses while CanInputHideUi is false.
            case "Mission":
            case "Notification":
                //	報酬メニューを開く
                openRewardMenu();
                break;

            // The Skip button is forwarded to the tutorial object that _setupTutorial created.
            case "Skip":
                tutorial.onClick(go);
                break;

            case "Decision":
                room.decision();
                break;

            default:
                break;
        }
    }

    //============================================================
    //	列挙
    //============================================================
    //	フェーズ
    private enum E_PHASE
    {
        /// <summary>
        /// NONE is the terminal phase after _updateFadeOut requests the scene change.
        /// </summary>
        NONE = 0,

        //	設定
        SETUP,

        //	フェードイン
        FADE_IN,

        //	MOD別プレイ
        PLAY,

        //	演出:LvUp
        LEVEL_UP,

        //	演出:UI隠し
        HIDE_UI,

        //	演出待ち
        WAIT_ANIM,

        //	フェードアウト
        FADE_OUT,

        MAX
    }
}
