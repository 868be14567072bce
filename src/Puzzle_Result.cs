/*
 * Drives the puzzle result page. Start fills the stage panel, mission icons and rewards from
 * PS_GameMng's current and previous scores, and Update steps through SETUP, ACT_IN, DRAW, ACT_OUT
 * and HIDE while no window is open. During DRAW, segments for missions that were not newly cleared
 * are skipped and the A key can jump the animation forward; once it completes, the chosen button
 * is focused and can be pressed. Confirming opens reward windows one at a time through
 * _checkRewardWindow, each close re-checks by coroutine, and when none remain the page routes
 * onward and saves game data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------
//! @brief		Puzzle_Result
//-----------------------------------------------
public class Puzzle_Result : GS_PageBase, IGetChildEvent
{
    //------------------------------------
    // SerializeField
    //------------------------------------
    [SerializeField] private PS_ResultReward reward;
    [SerializeField] private PS_StageInfo info;
    [SerializeField] private PS_StageListBg idBg;
    [SerializeField] private GameObject goBestTime;
    /// <summary>
    /// Indexed 0 to 2 for the clear, no-hint and mission-miss missions, so at least three entries
    /// are required.
    /// </summary>
    [SerializeField] private Image[] missionNewIcons;
    [SerializeField] private Button nextBtn;
    [SerializeField] private Button tutorialBtn;
    [SerializeField] private ContentSizeFitter[] contentSizeFitters;
    [SerializeField] private PS_BtnGuideController btnGuideController;

    private Puzzle scene;
    /// <summary>
    /// Receives focus and the A key in DRAW; Start points it at the next or tutorial button, and it
    /// becomes null after the first press so later presses do nothing.
    /// </summary>
    private Button selectBtn;
    private Animator animator;
    /// <summary>
    /// True only when the matching mission flag went from 0 to 1 in this play. These flags choose
    /// the icons, which animation segments are skipped, and whether execute plays the clear sound.
    /// </summary>
    private bool isNewClearMission1;
    private bool isNewClearMission2;
    private bool isNewClearMission3;
    /// <summary>
    /// Each reward window is shown at most once per page; a flag is set as soon as its window is
    /// queued.
    /// </summary>
    private bool isCheckedTreasure;
    private bool isCheckedCostume;
    private bool isCheckedFurniture;
    private bool isCheckedMusic;
    private bool isCheckedPageIllust;
    /// <summary>
    /// Set just before a Win_GetItem window is queued, so it holds the reward kind of the window
    /// being opened.
    /// </summary>
    public Win_GetItem.E_REWARD_TYPE RewardType;
    public bool isCompDraw;

    //-----------------------------------
    // 関数
    //-----------------------------------
    protected override void Awake()
    {
        isCheckedTreasure = false;
        isCheckedCostume = false;
        isCheckedFurniture = false;
        isCheckedMusic = false;
        isCheckedPageIllust = false;
        isCompDraw = false;
        GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.DEFAULT_SCENE);
        base.Awake();
    }

    //-----------------------------------
    // 初期化
    //-----------------------------------
    protected override void Start()
    {
        base.Start();
        scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<Puzzle>();
        animator = transform.Find("UIs").GetComponent<Animator>();
        btnGuideController.init();
        // Tutorial runs hide the next button and present every mission as newly cleared; normal
        // runs hide the tutorial button and compare against the previous score.
        if (SingletonMono<PS_GameMng>.Instance.IsTutorial)
        {
            nextBtn.gameObject.SetActive(false);
            selectBtn = tutorialBtn;
            _setupDataTutorial();
            idBg.setBg(GameDef.E_STAGE.MIKU);
        }
        else
        {
            tutorialBtn.gameObject.SetActive(false);
            selectBtn = nextBtn;
            _setupData();
            GameDef.E_STAGE eStage = Singleton<GameData>.Instance.LastSelectedStageCharaType;
            idBg.setBg(eStage);
        }

        ePhase = E_PHASE.SETUP;
    }

    //-----------------------------------
    // 更新
    //-----------------------------------
    private void Update()
    {
        // While any window is open, that window gets this frame's update and the phase machine is
        // paused, which is how reward windows block the button handling below.
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
        {
            Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
        }
        else
        {
            switch (ePhase)
            {
                case E_PHASE.SETUP:
                    {
                        // SETUP and ACT_IN each last a single frame, so DRAW begins two frames
                        // after Start.
                        SingletonMono<PS_GameMng>.Instance.changeStageLastSibling();
                        ePhase = E_PHASE.ACT_IN;
                    }
                    break;
                case E_PHASE.ACT_IN:
                    {
                        updateActIn();
                        ePhase = E_PHASE.DRAW;
                        // Requested every time ACT_IN runs, which in this class happens once per
                        // page, since only Start sets SETUP.
                        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.ROOMITEM_COLLECTOR);

                        //ボタンガイドアニメ開始
                        btnGuideController.IsPlayAnim = true;
                    }
                    break;
                case E_PHASE.DRAW:
                    {
                        btnGuideController.update();

                        // Skipping and the A-key jump run before the completion check, so they act
                        // while the animation is still playing.
                        _skipAlreadyClearMission();
                        _updateSkipInput();
                        // アニメーション中なら抜ける
                        if (isPartsAnimComplete() == false)
                        {
                            break;
                        }

                        // ボタンのフォーカス設定
                        if (isCompDraw == false)
                        {
                            isCompDraw = true;
                            selectBtn.Select();
                        }

                        // Once the animation is done, the A key fires selectBtn's onClick
                        // listeners. The button is then disabled and cleared so a second press
                        // cannot fire it again, and the button guide animation stops.
                        GS_Input.E_TYPE eType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
                        if (GameInput.getKeyDown(GS_Input.E_KEY.A, eType))
                        {
                            if (selectBtn)
                            {
                                // ボタンクリック
                                selectBtn.onClick?.Invoke();
                                selectBtn.interactable = false;
                                selectBtn = null;

                                btnGuideController.IsPlayAnim = false;
                            }
                        }
                        break;
                    }
                case E_PHASE.ACT_OUT:
                    {
                        updateActOut();
                        ePhase = E_PHASE.HIDE;
                    }
                    break;
                case E_PHASE.HIDE:
                    {
                        // Waits until isPartsAnimComplete reports true, then frees the icon labels
                        // and parks at NONE, which the default case ignores.
                        if (isPartsAnimComplete())
                        {
                            //リソースをすぐに解放しておかないと次のシーンでメモリ不足になるので
                            //強制的に解放する
                            SingletonMono<GS_AddressablesMng>.Instance.release("Icon_TownObject");

                            //アイコン解放
                            SingletonMono<GS_AddressablesMng>.Instance.release("Icon_Paint");

                            ePhase = E_PHASE.NONE;
                        }
                    }
                    break;
                default:
                    {

                    }
                    break;
            }
        }
    }

    //-----------------------------------
    // 開始時データセットアップ
    //-----------------------------------
    private void _setupDataTutorial()
    {
        U_STAGE now = SingletonMono<PS_GameMng>.Instance.CurrentScore;
        // The tutorial panel starts with clear and mission flags at 0 and the current best time,
        // so every mission is presented as new.
        U_STAGE stageData = new U_STAGE() { STAGE_ID = now.STAGE_ID, IS_CLEAR = 0, MISSION_MISS = 0, NO_HINT = 0, BEST_TIME = now.BEST_TIME };
        info.initResult(stageData);
        missionNewIcons[0].enabled = true;
        missionNewIcons[1].enabled = true;
        missionNewIcons[2].enabled = true;
        isNewClearMission1 = true;
        isNewClearMission2 = true;
        isNewClearMission3 = true;


        int treasureCount = SingletonMono<PS_GameMng>.Instance.TreasureCount;
        string costumeId = SingletonMono<PS_GameMng>.Instance.CostumeId;
        reward.init(treasureCount, costumeId);

        _setupGoBestTime();
    }
    //-----------------------------------
    // 開始時データセットアップ
    //-----------------------------------
    private void _setupData()
    {
        U_STAGE nowStage = SingletonMono<PS_GameMng>.Instance.CurrentScore;
        U_STAGE prevStage = SingletonMono<PS_GameMng>.Instance.PrevScore;

        // The stage ID and best time come from the new score, but the clear and mission flags come
        // from the previous one, so the panel shows the flags as they were before this play while
        // the new icons mark what changed.
        U_STAGE stageData = new U_STAGE() {
            STAGE_ID = nowStage.STAGE_ID,
            IS_CLEAR = prevStage.IS_CLEAR,
            MISSION_MISS = prevStage.MISSION_MISS,
            NO_HINT = prevStage.NO_HINT,
            BEST_TIME = nowStage.BEST_TIME
        };
        info.initResult(stageData);
        // 初クリア判定
        isNewClearMission1 = (nowStage.IS_CLEAR == 1 && prevStage.IS_CLEAR == 0);
        // Example: previous IS_CLEAR 0 and current 1 gives true and shows icon 0; previous 1 and
        // current 1 gives false, hides the icon and lets _skipAlreadyClearMission jump past that
        // segment.
        missionNewIcons[0].enabled = isNewClearMission1;

        // ノーヒント判定
        isNewClearMission2 = (nowStage.NO_HINT == 1 && prevStage.NO_HINT == 0);
        missionNewIcons[1].enabled = isNewClearMission2;

        // ミッションミス判定
        isNewClearMission3 = (nowStage.MISSION_MISS == 1 && prevStage.MISSION_MISS == 0);
        missionNewIcons[2].enabled = isNewClearMission3;

        int treasureCount = SingletonMono<PS_GameMng>.Instance.TreasureCount;
        string costumeId = SingletonMono<PS_GameMng>.Instance.CostumeId;
        reward.init(treasureCount, costumeId);

        _setupGoBestTime();
    }

    /// <summary>
    /// Queues at most one window per call, in fixed priority: treasure, costume, furniture, music,
    /// then page illustration. It returns true when a window was queued; that window's close calls
    /// this again, so the rewards appear one after another until it returns false.
    /// </summary>
    private bool _checkRewardWindow()
    {
        bool canGetTreasure = SingletonMono<PS_GameMng>.Instance.TreasureCount != 0;
        if (false == isCheckedTreasure && canGetTreasure)
        {
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD,
                "Win_CheckTreasure", null, onWindowClick, onWindowClose);
            isCheckedTreasure = true;
            //当該ステージでとった衣装獲得を先にする
            return true;
        }
        // Costume, furniture, music and illustration share one else-if chain, so only the first
        // pending one is queued per call.
        bool hasGetCostume = !string.IsNullOrEmpty(SingletonMono<PS_GameMng>.Instance.CostumeId);
        bool canGetFurniture = SingletonMono<PS_GameMng>.Instance.CanGetFurniture;
        bool canOpenMusic = SingletonMono<PS_GameMng>.Instance.CanOpenMusic;
        bool isGetCharaIllust = SingletonMono<PS_GameMng>.Instance.IsGetCharaIllust;
        if (false == isCheckedCostume && hasGetCostume)
        {
            RewardType = Win_GetItem.E_REWARD_TYPE.COSTUME;
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD,
                "Win_GetItem", null, onWindowClick, onWindowClose);
            isCheckedCostume = true;
            return true;
        }
        else if (false == isCheckedFurniture && canGetFurniture)
        {
            RewardType = Win_GetItem.E_REWARD_TYPE.FURNITURE;
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD,
                "Win_GetItem", null, onWindowClick, onWindowClose);
            isCheckedFurniture = true;
            return true;
        }
        else if (false == isCheckedMusic && canOpenMusic)
        {
            RewardType = Win_GetItem.E_REWARD_TYPE.MUSIC;
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD,
                "Win_GetItem", null, onWindowClick, onWindowClose);
            isCheckedMusic = true;
            return true;
        }
        else if(false == isCheckedPageIllust && isGetCharaIllust)
        {
            RewardType = Win_GetItem.E_REWARD_TYPE.PAGE_ILLUST;
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD,
                "Win_GetItem", null, onWindowClick, onWindowClose);
            isCheckedPageIllust = true;
            return true;
        }
        return false;
    }

    private void _setupGoBestTime()
    {
        // ベストタイムの更新が成功しているかどうか
        goBestTime.SetActive(SingletonMono<PS_GameMng>.Instance.IsBestTime);
    }

    private void _skipAlreadyClearMission()
    {
        // Layer 0's timeline holds three mission segments: 0.3–0.44, 0.44–0.58 and 0.58–0.72. A
        // segment whose mission is not new is jumped over; for example, time 0.35 with
        // isNewClearMission1 false plays from 0.44. All tests read one sampled time against
        // disjoint strict ranges, so at most one jump happens per frame.
        float time = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

        if (0.3f < time && false == isNewClearMission1 && time < 0.44f)
        {
            animator.Play(0, 0, 0.44f);
        }
        if (0.44f < time && false == isNewClearMission2 && time < 0.58f)
        {
            animator.Play(0, 0, 0.58f);
        }
        if (0.58f < time && false == isNewClearMission3 && time < 0.72f)
        {
            animator.Play(0, 0, 0.72f);
        }
    }

    /// <summary>
    /// A press before 0.5 jumps to 0.5, a press between 0.5 and 0.9 jumps to 0.9, and from 0.9 on
    /// it does nothing; two presses at time 0.2 therefore reach 0.5 and then 0.9.
    /// </summary>
    private void _updateSkipInput()
    {
        GS_Input.E_TYPE eType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, eType))
        {
            // まだ報酬の演出中の時
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f)
            {
                animator.Play(0, 0, 0.5f);
            }
            else if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f)
            {
                animator.Play(0, 0, 0.9f);
            }
        }
    }

    //-----------------------------------
    // ボタン入力
    //-----------------------------------
    public void onBtn(int btnType)
    {
        switch (ePhase)
        {
        case E_PHASE.DRAW:
            {

            }
            break;
        }
    }

    public override void onClickEscape()
    {

    }

    /// <summary>
    /// A click on either known window closes the top window without inspecting eType; other window
    /// names are ignored.
    /// </summary>
    public void onWindowClick(GameObject go, int eType)
    {
        switch (go.name)
        {
            case "Win_CheckTreasure":
                {
                    Singleton<GS_WindowMng>.Instance.closeWindow();
                }
                break;
            case "Win_GetItem":
                {
                    Singleton<GS_WindowMng>.Instance.closeWindow();
                }
                break;
            default:
                break;
        }
    }
    public void onWindowClose(GameObject go)
    {
        // Only the name is captured, and the follow-up is deferred to a coroutine.
        StartCoroutine(waitWindowClose(go.name));
    }

    private IEnumerator waitWindowClose(string name)
    {
        // The coroutine keeps yielding until the closed window has left the window manager.
        yield return new WaitUntil(() => { return !Singleton<GS_WindowMng>.Instance.isDrawWindow(); });
        // Both window names take the same route. If another reward window was queued, yield break
        // ends the coroutine before saveData, leaving the save to the last window's close.
        // Otherwise an SP stage whose illustrations were all completed this time opens the
        // illustration page (break leaves only the switch), another SP stage goes to SP stage
        // select, and any other stage goes to stage select.
        switch (name)
        {
            case "Win_CheckTreasure":
                {
                    if (_checkRewardWindow())
                    {
                        yield break;
                    }
                    else if(Singleton<GameData>.Instance.LastSelectedStageCharaType == GameDef.E_STAGE.SP)
                    {
                        // 今回で全てのイラストがアンロックされた時
                        if (SingletonMono<PS_GameMng>.Instance.IsCompleteIllustThisTime)
                        {
                            SingletonMono<PS_GameMng>.Instance.changePage(Puzzle.E_PAGE.ILLUST);
                            break;
                        }
                        scene.changeScene(Conf_Game.E_SCENE.STAGE_SELECT_SP);
                    }
                    else
                    {
                        scene.changeScene(Conf_Game.E_SCENE.STAGE_SELECT);
                    }
                }
                break;
            case "Win_GetItem":
                {
                    if (_checkRewardWindow())
                    {
                        yield break;
                    }
                    else if (Singleton<GameData>.Instance.LastSelectedStageCharaType == GameDef.E_STAGE.SP)
                    {
                        // 今回で全てのイラストがアンロックされた時
                        if (SingletonMono<PS_GameMng>.Instance.IsCompleteIllustThisTime)
                        {
                            SingletonMono<PS_GameMng>.Instance.changePage(Puzzle.E_PAGE.ILLUST);
                            break;
                        }
                        scene.changeScene(Conf_Game.E_SCENE.STAGE_SELECT_SP);
                    }
                    else
                    {
                        scene.changeScene(Conf_Game.E_SCENE.STAGE_SELECT);
                    }
                }
                break;
            default:
                break;
        }
        // Leaving after the pop-ups saves what they granted, as the direct exit in onClick does.
        Singleton<GameData>.Instance.saveData();
    }

    public void onClick(GameObject go)
    {
        // Ignored outside DRAW and until the page animation completes, matching the A-key path in
        // Update.
        if (ePhase != E_PHASE.DRAW)
        {
            return;
        }
        if (isPartsAnimComplete() == false)
        {
            return;
        }

        switch (go.name)
        {
            case "Btn_Next":
            case "Btn_Tutorial":
            case "Decision":
                {
                    Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                    // When a reward window is queued, no scene change or save happens here, and
                    // the chain continues in waitWindowClose.
                    if (_checkRewardWindow() == false)
                    {
                        // An unfinished tutorial returns to the main menu and a tutorial replay
                        // returns to settings; otherwise the SP and normal stage routing matches
                        // waitWindowClose.
                        if (false == Singleton<GameData>.Instance.CommonData.isEndTutorial())
                        {
                            scene.changeScene(Conf_Game.E_SCENE.MAIN_MENU);
                        }
                        else if (Singleton<GameData>.Instance.IsRePlayTutorial)
                        {
                            scene.changeScene(Conf_Game.E_SCENE.SETTINGS);
                        }
                        else if (Singleton<GameData>.Instance.LastSelectedStageCharaType == GameDef.E_STAGE.SP)
                        {
                            // 今回で全てのイラストがアンロックされた時
                            if (SingletonMono<PS_GameMng>.Instance.IsCompleteIllustThisTime)
                            {
                                SingletonMono<PS_GameMng>.Instance.changePage(Puzzle.E_PAGE.ILLUST);
                            }
                            else
                            {
                                scene.changeScene(Conf_Game.E_SCENE.STAGE_SELECT_SP);
                            }
                        }
                        else
                        {
                            scene.changeScene(Conf_Game.E_SCENE.STAGE_SELECT);
                        }

                        Singleton<GameData>.Instance.saveData();
                    }
                }
                break;
            default:
                break;
        }
    }

    public void execute(string eventName)
    {
        // Each mission event plays the clear sound only for a newly cleared mission, so
        // already-cleared missions stay silent; other event names are ignored.
        switch (eventName)
        {
            case "Mission_1":
                if (isNewClearMission1)
                {
                    Singleton<GS_AudioMng>.Instance.playSE("SE_MissionClear", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                }
                break;
            case "Mission_2":
                if (isNewClearMission2)
                {
                    Singleton<GS_AudioMng>.Instance.playSE("SE_MissionClear", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                }
                break;
            case "Mission_3":
                if (isNewClearMission3)
                {
                    Singleton<GS_AudioMng>.Instance.playSE("SE_MissionClear", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                }
                break;
            default:break;
        }
    }
}
