/*
 * Runs one puzzle session. init reads the last-played stage, builds its size and skin settings,
 * sets up the stage, timer, treasure, hint and window parts, restores any suspended run and hooks
 * the cutin controller's end callbacks. startGame then queues the start cutin, whose callback
 * starts the timer and BGM. update, called each frame, routes to tutorial or normal play and stops
 * early during cutins, while a window is open, or after clear. stageClear and stageClearSp share
 * _commonClearProcess, which scores the run, updates the saved data and queues the clear cutin.
 * suspend stores the run's state before leaving; quitPuzzle and resetPuzzle delete it.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PS_GameMng : SingletonMono<PS_GameMng>
{
    [SerializeField]
    private Conf_Puzzle confPuzzle;

    [SerializeField]
    private PS_Stage stage;

    [SerializeField]
    private PS_TimerView timerView;

    [SerializeField]
    private PS_TreasureSpawner treasureSpawner;

    [SerializeField]
    private PS_PuzzleMission missionIcon;

    [SerializeField]
    private PS_HintUI hintUI;

    [SerializeField]
    private TextMeshProUGUI txtStageTitle;

    [SerializeField]
    private Transform charaPos;

    [SerializeField]
    private PS_ClearAnim clearAnim;

    [SerializeField]
    private PS_PuzzleWindowController winController;

    [SerializeField]
    private PS_SceneBgmController sceneBgm;

    #region 背景スクロール

    /// <summary>
    /// Background scrollers that pause and unpause set paused or running together with the
    /// character animation.
    /// </summary>
    [SerializeField]
    private ImageScroller[] scrollBg;

    #endregion

    [SerializeField]
    private PS_BtnGuideController btnGuideController;

    /// <summary>
    /// Its PS_PuzzleMouseGuide is enabled in init and closePause. It is disabled whenever the pause
    /// or hint window opens and on a normal clear.
    /// </summary>
    [SerializeField]
    private GameObject goMouceGuide;


    /// <summary>
    /// Scene passed to init. It is used for scene and page changes and is handed to the tutorial.
    /// </summary>
    private Puzzle scene;

    /// <summary>
    /// 計測用タイマー
    /// </summary>
    private PS_Timer timer;

    /// <summary>
    /// パズル演出を行うキャラクター
    /// </summary>
    private PS_PuzzleChara chara;

    /// <summary>
    /// ヒント用のキー設定
    /// </summary>
    private GS_Input.E_KEY keyHint;

    /// <summary>
    /// ヒント使用中か
    /// </summary>
    private bool isUsedHint;

    #region ステージ管理用データ

    /// <summary>
    /// ステージの設定
    /// </summary>
    public PS_StageSetting StageSettings { get; private set; } = null;

    /// <summary>
    /// クリア時のスコア
    /// </summary>
    public U_STAGE CurrentScore { get; private set; } = null;

    /// <summary>
    /// プレイ前のスコア
    /// </summary>
    public U_STAGE PrevScore { get; private set; } = null;

    /// <summary>
    /// ステージ初期化済みか
    /// </summary>
    public bool IsInit => stage.IsInitialize;

    /// <summary>
    /// ゲームが開始されているか
    /// </summary>
    public bool IsStartGame { get; private set; } = false;

    /// <summary>
    /// クリア済みか
    /// </summary>
    public bool IsClear { get; private set; } = false;

    /// <summary>
    /// ヒントの残り回数
    /// </summary>
    public int RemainingHints => stage.RemainingHints;

    /// <summary>
    /// 宝箱を出現出来る回数
    /// </summary>
    public int TreasureCount => treasureSpawner.Count;

    /// <summary>
    /// ベストタイム更新してるか
    /// </summary>
    public bool IsBestTime { get; private set; } = false;

    /// <summary>
    /// # 報酬で獲得したコスチュームのID
    /// </summary>
    public string CostumeId { get; private set; }

    /// <summary>
    /// # クリアした際に「家具」を獲得できるか
    /// </summary>
    public bool CanGetFurniture { get; private set; }

    /// <summary>
    /// # クリアした際に「音楽」を解放できるか
    /// </summary>
    public bool CanOpenMusic { get; private set; }

    /// <summary>
    /// 今回のクリアでキャラクターイラストを獲得したか
    /// </summary>
    public bool IsGetCharaIllust { get; private set; }

    /// <summary>
    /// # アシストモードが有効かチェック
    /// </summary>
    public bool IsAssistOn { get; private set; }

    /// <summary>
    /// Set in init only for SP stages, from the SP illustration check; it is false for other
    /// stages. Unlike the other state flags, it has a public setter.
    /// </summary>
    public bool IsCompleteIllustThisTime { get; set; }

    /// <summary>
    /// # 今回のステージで再生されているBGMのID
    /// </summary>
    public int BgmId => sceneBgm.BgmId;

    #endregion

    #region チュートリアル用データ

    [SerializeField]
    private GameObject prefTutorial;

    [SerializeField]
    private GameObject[] goTutorialOff;

    /// <summary>
    /// Created in _initTutorial only when IsTutorial is true. The tutorial-only methods below use
    /// it directly.
    /// </summary>
    public PS_PuzzleTutorial tutorial;
    public bool IsTutorial { get; private set; }

    #endregion


    /// <summary>
    /// Takes the selected character's prefab from the addressables cache, gets an instance from the
    /// object pool, and adds a new PS_PuzzleChara to it. releaseResource later destroys that
    /// component and resets the layer before returning the object to the pool.
    /// </summary>
    private void _generatePuzzleChara()
    {
        var type = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
        var key = GameDef.getCharaPrefabKey(type);
        var data = SingletonMono<GS_AddressablesMng>.Instance.getData(key) as GameObject;
        var go = SingletonMono<GS_ObjectPool>.Instance.getGameObject(data);
        // Passing false keeps the prefab's local position, rotation and scale rather than its
        // world ones, so it sits relative to charaPos.
        go.transform.SetParent(charaPos, false);
        chara = go.AddComponent<PS_PuzzleChara>();
        chara.init(type);

        // パズルの演出はUIレイヤーで描画
        go.SetLayerRecursively(5);
    }
    /// <summary>
    /// # ベストタイムのセット
    /// （クリア済みの場合のみで判定）
    /// </summary>
    private void _setBestTime(U_STAGE stageData)
    {
        // A missing or never-cleared record has no best time, so the label keeps its current text.
        if (stageData == null || stageData.IS_CLEAR == 0) { return; }

        timerView.setBestTime(GS_Utility.formatTime((stageData.BEST_TIME)));
    }
    /// <summary>
    /// Reads the pre-play record. MISSION_MISS is 1 when a clear had three misses or fewer, as set
    /// in _setCurrentScore.
    /// </summary>
    private void _checkMission(U_STAGE stageData)
    {
        bool isClear = stageData.IS_CLEAR == 1;
        bool isNoHint = stageData.NO_HINT == 1;
        bool isNoMiss = stageData.MISSION_MISS == 1;

        missionIcon.init(isClear, isNoHint, isNoMiss);
    }
    /// <summary>
    /// # パズルの中断データが残っているか確認
    /// </summary>
    /// <param name="stageId"> パズルID </param>
    private void _checkSuspendData(string stageId)
    {
        // No entry means a fresh run, and the zero-start timer from init stays in place.
        var suspend = Singleton<GameData>.Instance.SuspendData.getSuspendData(stageId);

        if (suspend == null) { return; }

        stage.restorStage(suspend);
        hintUI.setHintCount(suspend.HINT_COUNT);

        // Replaces init's timer, so the elapsed time resumes from the saved value. For example, a
        // run suspended at 95 keeps counting from 95.
        timer = new PS_Timer(suspend.TIME);

        treasureSpawner.setCount(suspend.TREASURE);
    }
    /// <summary>
    /// Maps the stage type to a skin. Any type not listed falls back to the MIKU skin.
    /// </summary>
    private PS_StageSkin.E_SKIN _convertSkinType(GameDef.E_STAGE stageType)
    {
        switch (stageType)
        {
            case GameDef.E_STAGE.MIKU: return PS_StageSkin.E_SKIN.MIKU;
            case GameDef.E_STAGE.RIN: return PS_StageSkin.E_SKIN.RIN;
            case GameDef.E_STAGE.LEN: return PS_StageSkin.E_SKIN.LEN;
            case GameDef.E_STAGE.LUKA: return PS_StageSkin.E_SKIN.LUKA;
            case GameDef.E_STAGE.MEIKO: return PS_StageSkin.E_SKIN.MEIKO;
            case GameDef.E_STAGE.KAITO: return PS_StageSkin.E_SKIN.KAITO;
            case GameDef.E_STAGE.SP: return PS_StageSkin.E_SKIN.OTHER;
            default: return PS_StageSkin.E_SKIN.MIKU;
        }
    }
    /// <summary>
    /// # 新記録かどうかチェックする
    /// </summary>
    /// <param name="stageId">パズルID</param>
    private void _checkNewRecord(string stageId)
    {
        // This runs before _setCurrentScore writes this clear through updateStageData, so the
        // stored best it reads is the earlier one.
        var prevData = Singleton<GameData>.Instance.StageData.getStageData(stageId);

        // 初クリアの場合は記録更新対象外
        IsBestTime = false;
        // On a first clear IS_CLEAR is 0 and IsBestTime stays false. Otherwise, a stored best of
        // 120 and an elapsed 119.7 give newTime 119, which is a new best; an equal time is not.
        if (prevData.IS_CLEAR != 0)
        {
            int bestTime = prevData.BEST_TIME;
            int newTime = (int)timer.ElapsedTime;

            IsBestTime = newTime < bestTime;
        }
    }
    /// <summary>
    /// # クリア時のスコアを記録
    /// </summary>
    private void _setCurrentScore()
    {
        // Example flag values: 3 misses give MISSION_MISS 1 and 4 give 0. NO_HINT is 1 only while
        // all 3 hints remain, so 2 left gives 0. BEST_TIME is the elapsed time truncated to int.
        var score = new U_STAGE()
        {
            STAGE_ID = Singleton<GameData>.Instance.CommonData.getLastPlay(),
            IS_CLEAR = 1,

            // ミス判定は3回以内かどうかで判定
            MISSION_MISS = (byte)(stage.MissCount > 3 ? 0 : 1),
            NO_HINT = (byte)(stage.RemainingHints == 3 ? 1 : 0),
            BEST_TIME = (int)timer.ElapsedTime
        };

        CurrentScore = score;
        // This only updates the in-memory store. Writing to storage happens in the saveData call
        // of stageClear or stageClearSp, with U_STAGE already in the list.
        Singleton<GameData>.Instance.StageData.updateStageData(CurrentScore);
    }
    /// <summary>
    /// # ステージ報酬を獲得しているかbooleanで返す
    /// </summary>
    /// <param name="stageId"></param>
    /// <returns></returns>
    private bool _hasRewardCotume(string stageId)
    {
        var costumeId = Singleton<GameData>.Instance.StageRewardTable.getCostumeIdFromStageId(stageId);
        var hasCostume = Singleton<GameData>.Instance.CostumeData.hasCostume(costumeId);
        return hasCostume;
    }
    /// <summary>
    /// # ステージ報酬を入手する
    /// </summary>
    /// <param name="stageId"></param>
    private void _getRewardCostume(string stageId)
    {
        // Sets CostumeId only here. On a replay where the costume is already owned, it keeps the
        // empty string set in init.
        CostumeId = Singleton<GameData>.Instance.StageRewardTable.getCostumeIdFromStageId(stageId);

        Singleton<GameData>.Instance.CostumeData.setCostumeData(CostumeId, true);
    }

    /// <summary>
    /// # カットイン/開始演出終了後に行う処理
    /// </summary>
    private void _endGameStartCutin()
    {
        // IsStartGame gates completeLine. The timer starts only here, after the start cutin has
        // finished.
        IsStartGame = true;
        timer.startTimer();

        // bgm再生
        sceneBgm.playBgm();

        // チュートリアルを進行
        if (IsTutorial)
        {
            tutorial.playNextStep();
        }
        else
        {
            // ボタンガイドのアニメ
            btnGuideController.IsPlayAnim = true;
        }
    }
    /// <summary>
    /// # カットイン/終了演出終了後に行う処理
    /// </summary>
    private void _endGameFinishCutin()
    {
        // クリア演出
        clearAnim.playClearAnim();

        // キャラクターのリザルト演出
        int charaRate = 1;
        // charaRate ranges from 1 to 3. For example, no hints and 5 misses give 1 + 1 + 0 = 2.
        // CurrentScore is always set by _setCurrentScore or stageClearTutorial before the clear
        // cutin is queued.
        if (IsTutorial)
        {
            // チュートリアルは強制的に最大にする
            charaRate = 3;
        }
        else
        {
            charaRate += CurrentScore.NO_HINT;
            charaRate += CurrentScore.MISSION_MISS;
        }
        chara.resultAnim(charaRate);

        // ステージコンポーネントの演出
        stage.disableBlockAnim();
    }

    /// <summary>
    /// # ポーズ解除
    /// </summary>
    public void closePause()
    {
        // Reverses _openPause: the button guide animation restarts from reset, the character and
        // backgrounds resume, the window closes and the mouse guide is enabled again.
        btnGuideController.IsPlayAnim = true;
        btnGuideController.reset();
        unpause();
        Singleton<GS_WindowMng>.Instance.closeWindow(0);
        goMouceGuide.GetComponent<PS_PuzzleMouseGuide>().setEnable(true);
    }

    /// <summary>
    /// # パズルの一時停止
    /// </summary>
    public void pause()
    {
        // Freezes only the character animation and the background scroll. The timer stops
        // advancing because update returns before play logic while a window is drawn.
        chara.pauseAnim();

        // 背景演出停止処理を実行
        for (int n = 0; n < scrollBg.Length; n++)
        {
            scrollBg[n].IsPause = true;
        }

    }
    public void unpause()
    {
        chara.unpauseAnim();

        for (int n = 0; n < scrollBg.Length; n++)
        {
            scrollBg[n].IsPause = false;
        }
    }

    /// <summary>
    /// Reloads the puzzle scene and deletes this stage's suspend data, so the restart does not
    /// restore the old board.
    /// </summary>
    public void resetPuzzle()
    {
        scene.changeScene(Conf_Game.E_SCENE.PUZZLE);
        Singleton<GameData>.Instance.SuspendData.deleteSuspendData(Singleton<GameData>.Instance.CommonData.getLastPlay());
    }

    /// <summary>
    /// パズルを中断する
    /// </summary>
    public void suspend()
    {
        // When getSuspendData returns null nothing is saved, but the scene still changes. Elapsed
        // time is truncated to int and the treasure count is stored as a byte.
        var suspendData = stage.getSuspendData();
        if (suspendData != null)
        {
            suspendData.TIME = (int)timer.ElapsedTime;
            suspendData.TREASURE = (byte)TreasureCount;

            Singleton<GameData>.Instance.SuspendData.setSuspendData(suspendData);
        }

        // SP stages return to the SP select scene and all others to the normal one; quitPuzzle
        // uses the same split.
        if (Singleton<GameData>.Instance.LastSelectedStageCharaType == GameDef.E_STAGE.SP)
        {
            scene.changeScene(Conf_Game.E_SCENE.STAGE_SELECT_SP);
        }
        else
        {
            scene.changeScene(Conf_Game.E_SCENE.STAGE_SELECT);
        }
    }
    /// <summary>
    /// Unlike suspend, this deletes the suspend entry, so the next visit starts from scratch.
    /// </summary>
    public void quitPuzzle()
    {
        Singleton<GameData>.Instance.SuspendData.deleteSuspendData(Singleton<GameData>.Instance.CommonData.getLastPlay());

        if (Singleton<GameData>.Instance.LastSelectedStageCharaType == GameDef.E_STAGE.SP)
        {
            scene.changeScene(Conf_Game.E_SCENE.STAGE_SELECT_SP);
        }
        else
        {
            scene.changeScene(Conf_Game.E_SCENE.STAGE_SELECT);
        }
    }

    #region チュートリアル関連の処理

    private void _initTutorial()
    {
        // GameObject.Find needs an active object named Treasure_Canvas in the scene; otherwise it
        // returns null and reading .transform throws.
        var parent = GameObject.Find("Treasure_Canvas").transform;
        tutorial = Instantiate(prefTutorial, parent).GetComponent<PS_PuzzleTutorial>();
        tutorial.init(scene);

        for (int n = 0; n < goTutorialOff.Length; n++)
        {
            goTutorialOff[n].SetActive(false);
        }

        // The button guide animation stays off for the tutorial, since _endGameStartCutin only
        // turns it on outside the tutorial.
        btnGuideController.IsPlayAnim = false;

        // 選択状態を解除しておき、チュートリアルステップに応じて操作させる
        stage.deselectAllLine();
        stage.setActiveCursor(false);

        // ヒント使わせない
        hintUI.GetComponent<Button>().enabled = false;
    }

    /// <summary>
    /// Tutorial counterpart of _updateNormalPlay: stage.updateTutorial, limited to the step's index
    /// range, replaces stage.update, and the pause and hint keys are not polled.
    /// </summary>
    private void _updateTutorial()
    {
        tutorial.update();
        var step = tutorial.getCurrentStep();

        // 文章のみのステップ以外はステージ操作を受け付ける
        if (step != null && step.Type != PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.TEXT_ONLY)
        {
            // TEXT_ONLY steps skip this call, so the board takes no input while only text is
            // shown.
            stage.updateTutorial(step.Type, step.MinIdx, step.MaxIdx);
        }

        chara.update();

        // ノーヒント報酬を判定するのにタイマーの更新はしておく
        timer.update();
        timerView.setTimer(GS_Utility.formatTime(timer.ElapsedTime));
    }
    #endregion

    /// <summary>
    /// # 通常プレイ時のUpdate処理
    /// </summary>
    private void _updateNormalPlay()
    {
        stage.update();
        chara.update();

        timer.update();
        timerView.setTimer(GS_Utility.formatTime(timer.ElapsedTime));

        // ヒント使用中はこれ以降処理しない
        if (isUsedHint) { return; }

        // Input type comes from player slot NO1 only.
        var gameType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        // Pause wins over hint if both keys are pressed in the same frame. An overlay or a lost
        // controller also opens the pause window, which stops the timer as noted above.
        if (
            GameInput.getKeyDown(GS_Input.E_KEY.PAUSE, gameType) ||
            GamePlatform.isOverlay() ||
            GameInput.isLostController(gameType)
        )
        {
            // 一時停止
            _openPause();
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.HINT, gameType))
        {
            _openUseHintWindow();
        }
    }
    private void _openPause()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        btnGuideController.IsPlayAnim = false;

        pause();
        winController.openPauseWindow();
        goMouceGuide.GetComponent<PS_PuzzleMouseGuide>().setEnable(false);
    }
    private void _openUseHintWindow()
    {
        // With no hints left, only the cancel sound plays; no window opens and play continues.
        if (RemainingHints == 0)
        {
            // 残り回数がないのでSEだけ再生
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        }
        else
        {
            btnGuideController.IsPlayAnim = false;
            btnGuideController.reset();
            winController.openHintWindow();
            goMouceGuide.GetComponent<PS_PuzzleMouseGuide>().setEnable(false);

            pause();
        }
    }

    /// <summary>
    /// # ステージの設定（サイズ・スキン）を作成する
    /// </summary>
    /// <param name="stageId">パズルID</param>
    private void _setupStageSettingData(string stageId)
    {
        // StageType from the stage table selects the size preset; init later reads its DropRate
        // and MaxTreasure.
        int stageType = (int)Singleton<GameData>.Instance.StageTable.getStageTablePerKey(stageId)[stageId]["StageType"];
        PS_StageSize size = confPuzzle.getStageSettings(stageType);

        var charaType = Singleton<GameData>.Instance.LastSelectedStageCharaType;
        if (charaType == GameDef.E_STAGE.SP)
        {
            // SP stages take their skin from the last SP tab: tab 0 maps to enum value 1, tab 1 to
            // value 2, and so on. PS_PuzzleBg.init does the same.
            charaType = (GameDef.E_STAGE)(Singleton<GameData>.Instance.CommonData.getLastPlayTabSp() + 1);
        }

        PS_StageSkin skin = confPuzzle.getStageSkin(_convertSkinType(charaType));
        StageSettings = new PS_StageSetting(size, skin);
    }

    #region 外部からアクセスする処理

    public void init(Puzzle scene)
    {
        this.scene = scene;
        // Fresh timer starting at zero; _checkSuspendData may replace it with one that resumes the
        // saved time.
        timer = new PS_Timer(0);

        IsStartGame = false;
        IsClear = false;
        CostumeId = "";
        CanGetFurniture = false;
        CanOpenMusic = false;
        IsGetCharaIllust = false;
        IsAssistOn = Singleton<GameData>.Instance.SettingData.isAssistModeOn();

        keyHint = Singleton<GameData>.Instance.SettingData.KEY_HINT;

        isUsedHint = false;

        var stageId = Singleton<GameData>.Instance.CommonData.getLastPlay();

        // StageSettings must exist before stage.init and treasureSpawner.init read it.
        _setupStageSettingData(stageId);

        stage.init(stageId, StageSettings);
        clearAnim.init(stageId);
        _generatePuzzleChara();

        // カットイン終了後に行うコールバックを登録する
        SingletonMono<PS_CutinController>.Instance.onEndGameStartAction += _endGameStartCutin;
        SingletonMono<PS_CutinController>.Instance.onEndGameFinishAction += _endGameFinishCutin;

        timerView.setTimer(GS_Utility.formatTime(timer.ElapsedTime));
        txtStageTitle.SetText(stageId);

        treasureSpawner.init(StageSettings.Size.DropRate, StageSettings.Size.MaxTreasure);

        hintUI.init();
        winController.init();

        // ボタンガイド
        btnGuideController.init();

        // Pre-play record, taken through Clone before this run writes anything, and read by
        // _setBestTime and _checkMission. _checkSuspendData runs after hintUI.init, so the
        // restored hint count is the one shown.
        PrevScore = Singleton<GameData>.Instance.StageData.getStageData(stageId).Clone();
        _checkSuspendData(stageId);
        _setBestTime(PrevScore);
        _checkMission(PrevScore);

        // チュートリアル を一回でもクリア済みの場合はチュートリアル関連の処理は無し
        IsTutorial = Singleton<GameData>.Instance.CommonData.isEndTutorial();
        // チュートリアルを再実行中の場合はチュートリアル演出を行う
        IsTutorial = !IsTutorial || Singleton<GameData>.Instance.IsRePlayTutorial;

        if (IsTutorial)
        {
            // チュートリアル用の設定に切り替える
            GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.TUTORIAL);
            _initTutorial();
        }
        else
        {
            // シーン用の設定に切り替える
            GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.DEFAULT_SCENE);
        }

        // ステージIDからBGMを参照して再生
        sceneBgm.initBgm();

        // SPパズルが既に達成済みかどうか
        // ※達成後の報酬獲得報告フラグ
        if (Singleton<GameData>.Instance.LastSelectedStageCharaType == GameDef.E_STAGE.SP)
        {
            // The part of the stage ID before the first underscore names the SP group, which is
            // passed together with the full ID.
            IsCompleteIllustThisTime = Singleton<GameData>.Instance.StageData.isCompletedSpIllustThisTime(stageId.Split('_')[0], stageId);
        }
        else
        {
            IsCompleteIllustThisTime = false;
        }

        goMouceGuide.GetComponent<PS_PuzzleMouseGuide>().setEnable(true);

    }

    public void update()
    {
        // BGM updates before every guard, so it keeps running after clear, during cutins and while
        // windows are open.
        sceneBgm.updateBgm();

        if (IsClear) { return; }

        // ゲーム演出中は処理しない
        if (SingletonMono<PS_CutinController>.Instance.IsDuringCutin) { return; }

        // 一時停止中はこれ以降の処理を行わない
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
        {
            // While any window is drawn only that window updates; stage, character, timer and
            // input all stay frozen.
            Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
            return;
        }

        btnGuideController.update();

        if (IsTutorial)
        {
            _updateTutorial();
        }
        else
        {
            _updateNormalPlay();
        }
    }

    /// <summary>
    /// # ゲーム開始時の演出
    /// <para>演出終了後に呼ばれるコールバックでタイマースタートとステージ操作を受け付けるよう設定する</para>
    /// </summary>
    public void startGame()
    {
        // カットインで開始演出を行い、終了時にタイマーの計測開始する
        SingletonMono<PS_CutinController>.Instance.addItem(PS_CutinController.E_TYPE.GAME_START);
    }

    /// <summary>
    /// # パズル操作
    /// <para>１ラインそろった時の処理（演出等）</para>
    /// </summary>
    /// <param name="existMiss"> 直前の操作でミスがあったか</param>
    public void completeLine(bool existMiss)
    {
        // チュートリアルでは処理しない
        if (IsTutorial) { return; }

        // ゲームが始まってない場合は処理しない
        if (!IsStartGame) { return; }

        // ライン完成SE再生
        Singleton<GS_AudioMng>.Instance.playSE("SE_CompleteLine", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, false);

        // 宝箱を抽選
        if (treasureSpawner.lotteryTreasure())
        {
            // 宝箱ドロップ
            treasureSpawner.dropTreasure();
        }
    }

    /// <summary>
    /// # パズル操作
    /// <para>ライン条件を満たさなかった時の処理（ミス演出等）</para>
    /// </summary>
    public void miss()
    {
        chara.playMissAnim();
    }

    /// <summary>
    /// # パズル操作
    /// <para>ヒント演出</para>
    /// </summary>
    public IEnumerator hint()
    {
        // isUsedHint blocks the pause and hint keys and every onClick for the whole coroutine,
        // about one second across both waits. Stage, character and timer still update in
        // _updateNormalPlay.
        isUsedHint = true;
        yield return new WaitForSeconds(0.5f);

        stage.useHint();
        chara.playHintAnim();
        // The count shown is read from the stage after useHint has run.
        hintUI.setHintCount(stage.RemainingHints);

        yield return new WaitForSeconds(0.5f);

        isUsedHint = false;
    }

    /// <summary>
    /// # ライン確定時に呼ばれる
    /// <para>キャラクターの演出を行う</para>
    /// </summary>
    public void completeLineCharaAnim()
    {
        chara.playLineCompAnim();
    }

    /// <summary>
    /// # パズルの操作を受け付けたので タイマーをリセットする
    /// </summary>
    public void resetNotInputTimer()
    {
        chara.resetTimer();
    }

    /// <summary>
    /// # チュートリアルステージをクリアする
    /// </summary>
    public void stageClearTutorial()
    {
        // IsClear is set first, so update and onClick stop handling play. Unlike
        // _commonClearProcess, this leaves the timer running, drops no treasure and saves nothing.
        IsClear = true;

        btnGuideController.IsPlayAnim = false;
        btnGuideController.reset();

        chara.puzzleClearAnim();
        tutorial.hide();

        // スコアは最大扱いだがセーブはしない
        CurrentScore = new U_STAGE()
        {
            STAGE_ID = Singleton<GameData>.Instance.CommonData.getLastPlay(),
            IS_CLEAR = 1,
            MISSION_MISS = 1,
            NO_HINT = 1,
            BEST_TIME = (int)timer.ElapsedTime
        };

        goMouceGuide.GetComponent<PS_PuzzleMouseGuide>().setEnable(false);
        // 終了演出を開始する
        SingletonMono<PS_CutinController>.Instance.addItem(PS_CutinController.E_TYPE.GAME_CLEAR);
    }

    public void stageClear()
    {
        var saveType = new System.Collections.Generic.List<GameData.E_DATA>()
        {
            GameData.E_DATA.U_STAGE
        };

        // クリア前の挿絵取得状態
        var prevCharaIllust = Singleton<GameData>.Instance.StageData.hasCharaIllust(Singleton<GameData>.Instance.LastSelectedStageCharaType);

        // 基本の勝利処理
        _commonClearProcess(ref saveType);

        // ------------------- ここから通常ステージ固有の処理 ----------------------

        // キャラ専用ステージ全クリア報酬
        var charaType = Singleton<GameData>.Instance.LastSelectedStageCharaType;
        var stageId = Singleton<GameData>.Instance.CommonData.getLastPlay();

        _ = int.Parse(stageId.Split('_')[1]);

        // 初回のクリア報酬獲得
        var prev = prevCharaIllust;
        var current = Singleton<GameData>.Instance.StageData.hasCharaIllust(charaType);
        // Only a change from not owned to owned on this clear sets IsGetCharaIllust and adds
        // U_ILLUST to the save list.
        if (!prev && current)
        {
            IsGetCharaIllust = true;

            // セーブ対象に追加
            saveType.Add(GameData.E_DATA.U_ILLUST);
        }

        // The costume is granted only if not already owned, so replays skip U_COSTUME.
        if (!_hasRewardCotume(stageId))
        {
            _getRewardCostume(stageId);
            saveType.Add(GameData.E_DATA.U_COSTUME);
        }

        // 実績解放処理
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.WELCOME);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.COSTUME_COLLECTOR);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.THANKYOU);


        // データをセーブする
        Singleton<GameData>.Instance.saveData(saveType.ToArray());
    }
    public void stageClearSp()
    {
        var saveType = new System.Collections.Generic.List<GameData.E_DATA>()
        {
            GameData.E_DATA.U_STAGE
        };

        // 基本の勝利処理
        _commonClearProcess(ref saveType);

        // ------------------- ここから SPステージ固有の処理 ----------------------
        // SPパズルのイラスト報酬が解放されているか
        var isFirstClearThisSp = Singleton<GameData>.Instance.StageData.isClearSpPuzzle(Singleton<GameData>.Instance.CommonData.getLastPlay().Split('_')[0]);

        // Called after _commonClearProcess has updated the stage record, so this clear counts
        // toward the check.
        if (isFirstClearThisSp)
        {
            saveType.Add(GameData.E_DATA.U_ILLUST);
        }

        // 実績解放処理
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.WELCOME);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.MIKU_HOLIC);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.RIN_HOLIC);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.LEN_HOLIC);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.LUKA_HOLIC);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.MEIKO_HOLIC);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.KAITO_HOLIC);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.YUKINE_LOVE);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.COSTUME_COLLECTOR);
        Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.THANKYOU);

        // データをセーブする
        Singleton<GameData>.Instance.saveData(saveType.ToArray());
    }

    /// <summary>
    /// Shared clear path: it marks the clear, stops the timer, scores the run, works out the unlock
    /// flags, removes suspend data and queues the clear cutin. Callers add their own save types to
    /// the list and save afterwards.
    /// </summary>
    private void _commonClearProcess(ref System.Collections.Generic.List<GameData.E_DATA> saveType)
    {
        IsClear = true;

        btnGuideController.IsPlayAnim = false;
        btnGuideController.reset();

        chara.puzzleClearAnim();

        // A treasure drops on clear only while the spawner is not full.
        if (!treasureSpawner.IsFull)
        {
            treasureSpawner.dropTreasure();
        }

        string stageId = Singleton<GameData>.Instance.CommonData.getLastPlay();
        // Clear count is read before _setCurrentScore and again afterwards as next, so checkNewGet
        // sees any change this clear causes. For example, it gets 4 and 5 when this clear adds
        // one.
        int clearCount = Singleton<GameData>.Instance.StageData.getClearCount(true);
        // Stopping the timer first means _checkNewRecord and _setCurrentScore read the same
        // ElapsedTime.
        timer.stopTimer();
        _checkNewRecord(stageId);
        _setCurrentScore();

        // Read after _setCurrentScore, so this clear's record is included in the star sum.
        int currentStar = Singleton<GameData>.Instance.StageData.getSumStar();
        int currentMusicLv = Singleton<GameData>.Instance.MusicSaveData.MusicLv;
        int maxMusicLv = Singleton<GameData>.Instance.MusicSaveData.MaxMusicLv;
        if (currentMusicLv != maxMusicLv)
        {
            // Music opens once the stars reach the level cost (as in Music), and only while below
            // the max level; the cost is read only then.
            int costMusicLv = Config.music.getCost(currentMusicLv);
            CanOpenMusic = currentStar >= costMusicLv;
        }

        var next = Singleton<GameData>.Instance.StageData.getClearCount(true);
        CanGetFurniture = Config.house.checkNewGet(clearCount, next);

        // 中断データを削除
        if (Singleton<GameData>.Instance.SuspendData.deleteSuspendData(stageId))
        {
            saveType.Add(GameData.E_DATA.U_SUSPEND);
        }

        goMouceGuide.GetComponent<PS_PuzzleMouseGuide>().setEnable(false);
        // BGMのフェードアウト開始
        sceneBgm.stopBgm(1f);
        // 終了演出を開始する
        SingletonMono<PS_CutinController>.Instance.addItem(PS_CutinController.E_TYPE.GAME_CLEAR);
    }

    public void changePage(Puzzle.E_PAGE page)
    {
        // ATT: ↓がないとページ切り替え中にドラックが残る
        if (page == Puzzle.E_PAGE.ILLUST)
        {
            stage.gameObject.SetActive(false);
        }
        scene.changePage(page);

    }
    public void changeStageLastSibling()
    {
        // As the last sibling, the stage draws above the other UI children of its parent.
        stage.transform.SetAsLastSibling();
    }
    /// <summary>
    /// ステージやキャラクターなどのリソースを解放する
    /// </summary>
    public void releaseResource()
    {
        stage.releaseResource();

        chara.release();
        GameObject data = chara.gameObject;
        // Only the PS_PuzzleChara added in _generatePuzzleChara is destroyed. The object goes back
        // to the pool with its layer reset from 5 to Default.
        Destroy(chara);
        data.SetLayerRecursively(LayerMask.NameToLayer("Default"));
        SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(data);

        sceneBgm.releaseBgm();

    }

    /// <summary>
    /// # チュートリアルの演出を次のステップに進める
    /// </summary>
    public void changeTutorialStep()
    {

        var step = tutorial.getCurrentStep();

        // A null step returns before anything changes, leaving cursor and lines as they were.
        if (step == null) { return; }

        if (step.IsPlayAnim)
        {
            chara.changeAnim(step.CharaAnimType);
        }

        // 線の色をリセット
        stage.deselectAllLine();

        // 文章出して消すだけの Stepはカーソルを使用しない
        if (step.Type != PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.TEXT_ONLY)
        {
            stage.setActiveCursor(true);
            // Arguments are given Y first, then X.
            stage.moveCursorPos(step.StartIdxY, step.StartIdxX);

            // X軸移動指定だったかどうか
            bool isXMove = step.CursorMove == PS_PuzzleTutorialStep.E_CURSOR_MOVE.ONLY_X;

            // 確認するラインのインデックス
            int endValue = isXMove ? step.StartIdxY : step.StartIdxX;

            // ONLY_X steps check getLine(true, StartIdxY); the other steps check getLine(false,
            // StartIdxX). For example, ONLY_X with StartIdxY 2 checks getLine(true, 2).
            var line = stage.getLine(isXMove, endValue);
            tutorial.setCheckLine(line);
        }
        else
        {
            stage.setActiveCursor(false);
        }
    }
    public void showTutorialTips()
    {
        tutorial.showTips();
    }

    public PS_PuzzleTutorialStep.E_TUTORIAL_TYPE getCurrentTutorialType()
    {
        // Type is read with no null check, so a current step must exist.
        return tutorial.getCurrentStep().Type;
    }
    #endregion

    /// <summary>
    /// Dispatches on the clicked GameObject's name. Every guard must pass: no hint in progress, not
    /// cleared, no cutin, and IS_PLAY set on the current Puzzle scene. Unknown names are ignored.
    /// </summary>
    public void onClick(GameObject go)
    {
        // ヒント使用中は処理しない
        if (isUsedHint) { return; }

        // クリア済みの場合は処理しない
        if (IsClear) { return; }

        // 演出再生中は処理しない
        if (SingletonMono<PS_CutinController>.Instance.IsDuringCutin) { return; }

        // シーンが再生中ではない
        if (!Singleton<GS_SceneMng>.Instance.getCurrentScene<Puzzle>().IS_PLAY) { return; }

        switch (go.name)
        {
            // ポーズ
            case "Menu":
                // In the tutorial, the menu click goes to the tutorial instead of opening pause.
                if (!IsTutorial)
                {
                    _openPause();
                }
                else
                {
                    tutorial.onClick(go);
                }
                break;
            case "Key_Hint": _openUseHintWindow(); break;
            default: break;
        }
    }
}
