/*
 * Runs the window settings page. A cursor over three rows (screen mode, window size, apply) edits
 * a pending mode and size, which reach the real screen only when Btn_Apply calls
 * GameMaster.setFullScreen. Awake counts how many Config.game.WindowSize entries fit the monitor
 * and loads the saved mode and size. The toggle and step methods write each change to SettingData
 * at once and refresh the labels through _updateValue. In DRAW, Update handles keys and tweens
 * goCursor to the button chosen by _moveSelect; hover (onEnter) and clicks (onClick) reach the
 * same methods.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// ウインドウ設定画面スクリプト.
/// </summary>
public class Settings_Window : GS_PageBase
{
    //-------------------------------------------------
    // enum宣言
    //-------------------------------------------------
    enum E_SETTING
    {
        /// <summary>
        /// Row order for UP/DOWN, cycled modulo MAX (3).
        /// </summary>
        FULLSCREEN = 0, // ウィンドウモード
        SIZE,           // サイズ
        APPLY,          // 適応

        MAX
    }

    //-------------------------------------------------
    // メンバ変数
    //-------------------------------------------------
    [SerializeField]
    Transform goCursor;

    [SerializeField]
    Button btnSelect;
    [SerializeField]
    GameObject goSize;
    [SerializeField]
    GameObject goFullScreen;
    E_SETTING eSetting;             // 設定項目
    /// <summary>
    /// Highest Config.game.WindowSize index that size stepping reaches; stepping wraps between 1
    /// and this value.
    /// </summary>
    int nWindowMax;                 // 一番大きいウィンドウサイズ（自分のモニターに対して）
    Vector2Int windowSize;              // 現在のウィンドウサイズ
    bool isFullScreen;              // フルスクリーンか
    public bool bMove;              // カーソル移動中か
    float fAnimStartTime;           // カーソル移動開始時間

    // カーソル移動
    Vector2 vecStartPos;
    Vector2 vecEndPos;
    Vector2 vecStartSize;
    Vector2 vecEndSize;

    Settings scene;                 // シーン

    //-------------------------------------------------
    // メソッド
    //-------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // メンバ初期化
        eSetting = E_SETTING.FULLSCREEN;

        // 一番大きいウィンドウサイズ
        nWindowMax = 1;
        // Takes the last entry of Screen.resolutions as the monitor size, so at least one
        // resolution must be reported.
        int numMaxResolution = Screen.resolutions.Length;
        int monitor_width = Screen.resolutions[numMaxResolution - 1].width;
        int monitor_height = Screen.resolutions[numMaxResolution - 1].height;

        // Index 0 is never tested, and nWindowMax stays at least 1. The scan stops at the first
        // size wider or taller than the monitor: a 1920x1080 monitor with 1280x720, 1920x1080 and
        // 2560x1440 at indices 1 to 3 ends with nWindowMax = 2.
        for (int i = 1; i < Config.game.WindowSize.Length; ++i)
        {
            if (monitor_width < Config.game.WindowSize[i].x ||
                monitor_height < Config.game.WindowSize[i].y)
            {
                break;
            }
            nWindowMax = i;
        }

        // フルスクリーンかどうか
        isFullScreen = (Singleton<GameData>.Instance.SettingData.getData().FULLSCREEN == 1);

        // ウィンドウサイズ
        int size = Singleton<GameData>.Instance.SettingData.getData().WINDOW_SIZE;
        windowSize = Vector2Int.zero;
        windowSize.x = Config.game.WindowSize[size].x;
        windowSize.y = Config.game.WindowSize[size].y;

        // 選択アイコンを変える
        _moveSelect(btnSelect);

        // 値区
        _updateValue();
    }
    protected override void Start()
    {
        base.Start();

        scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>();

        // 設定
        ePhase = E_PHASE.SETUP;
    }
    private void Update()
    {
        // Playフェーズではないならスキップ
        if (!scene.IsPlayPhase)
        {
            return;
        }

        // 画面がかぶっているなら
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
        {
            return;
        }


        // フェーズ毎の処理
        switch (ePhase)
        {
            default:
                break;
            case E_PHASE.SETUP:
                ePhase = E_PHASE.ACT_IN;
                break;
            case E_PHASE.ACT_IN:
                updateActIn();
                ePhase = E_PHASE.DRAW;

                break;
            case E_PHASE.DRAW:
                _updateDraw();

                // 移動中のとき
                if (goCursor &&
                    bMove)
                {
                    // The tween lasts 0.1 s, so 0.05 s after _moveSelect t is 0.5 and the cursor
                    // is halfway. Lerp clamps t at 1, so the cursor lands exactly on the target
                    // before bMove clears, and the Vector2 endpoints become positions with z = 0.
                    float t = (Time.time - fAnimStartTime) / 0.1f;

                    // 座標移動
                    goCursor.transform.localPosition = Vector3.Lerp(vecStartPos, vecEndPos, t);

                    // サイズ変更
                    goCursor.GetComponent<RectTransform>().sizeDelta = Vector3.Lerp(vecStartSize, vecEndSize, t);

                    // 移動終了
                    if (t >= 1.0f)
                    {
                        bMove = false;
                    }
                }
                break;
            case E_PHASE.ACT_OUT:
                updateActOut();
                ePhase = E_PHASE.HIDE;
                break;
            case E_PHASE.HIDE:

                // パーツアニメが終わったら
                if (isPartsAnimComplete())
                {
                    // 終了
                    ePhase = E_PHASE.NONE;
                }
                break;
        }
    }

    private void _updateDraw()
    {
        GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        // 戻る
        scene.CanBackToMainMenu = true;
        // Reset to true every frame and cleared only on the frame A triggers the selected button,
        // so the scene sees false for that press.
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, inputType))
        {
            btnSelect.onClick.Invoke();
            scene.CanBackToMainMenu = false;
            return;
        }

        // 上下キー入力
        Button button;
        // The returned key picks the action, and button is the target handed to _moveSelect when
        // the row changes.
        GS_Input.E_KEY eKeyInput = GameMaster.navigateButtonRepeat(inputType, btnSelect, out button);

        // 状態変更
        E_SETTING eState = eSetting;
        // eState starts as eSetting, so LEFT, RIGHT or no input keep the row and skip the cursor
        // move below.
        switch (eKeyInput)
        {
            case GS_Input.E_KEY.UP:
                {
                    // Adding MAX keeps the value non-negative: UP from FULLSCREEN (0) gives (3 + 0
                    // - 1) % 3 = 2, APPLY, and DOWN from APPLY gives (3 + 2 + 1) % 3 = 0.
                    eState = (E_SETTING)(((int)(E_SETTING.MAX) + (int)(eSetting) - 1) % (int)(E_SETTING.MAX));
                }
                break;
            case GS_Input.E_KEY.DOWN:
                {
                    eState = (E_SETTING)(((int)(E_SETTING.MAX) + (int)(eSetting) + 1) % (int)(E_SETTING.MAX));
                }
                break;
            // On the FULLSCREEN row LEFT and RIGHT both toggle; on SIZE they step down or up; on
            // APPLY they do nothing.
            case GS_Input.E_KEY.LEFT:
                {
                    switch (eSetting)
                    {
                        case E_SETTING.FULLSCREEN:
                            {
                                _changeWindowMode();
                                break;
                            }
                        case E_SETTING.SIZE:
                            {
                                _decreaseWindowSizeStep();
                                break;
                            }
                    }
                }
                break;
            case GS_Input.E_KEY.RIGHT:
                {
                    switch (eSetting)
                    {
                        case E_SETTING.FULLSCREEN:
                            {
                                _changeWindowMode();
                                break;
                            }
                        case E_SETTING.SIZE:
                            {
                                _increaseWindowSizeStep();
                                break;
                            }
                    }
                }
                break;
            default:
                break;
        }

        if (eState != eSetting)
        {
            eSetting = eState;
            _moveSelect(button);
        }
    }

    /// <summary>
    /// ウィンドウモード変更.
    /// </summary>
    private void _changeWindowMode()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        // フルスクリーン反転
        isFullScreen = !isFullScreen;
        // Saved as 1 or 0 straight away, but the screen itself changes only through Btn_Apply.
        Singleton<GameData>.Instance.SettingData.getData().FULLSCREEN = isFullScreen ? (byte)(1) : (byte)(0);

        _updateValue();
    }

    /// <summary>
    /// ウィンドウサイズ変更.
    /// </summary>
    private void _increaseWindowSizeStep()
    {
        // Steps forward and wraps past nWindowMax to 1; with nWindowMax = 2 the order is 1, 2, 1.
        // The new value then indexes windowSize.
        Singleton<GameData>.Instance.SettingData.getData().WINDOW_SIZE++;
        if (Singleton<GameData>.Instance.SettingData.getData().WINDOW_SIZE > (byte)(nWindowMax))
        {
            Singleton<GameData>.Instance.SettingData.getData().WINDOW_SIZE = 1;
        }

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        int nSetting = Singleton<GameData>.Instance.SettingData.getData().WINDOW_SIZE;
        windowSize.x = Config.game.WindowSize[nSetting].x;
        windowSize.y = Config.game.WindowSize[nSetting].y;

        _updateValue();
    }

    /// <summary>
    /// ウィンドウサイズ変更.
    /// </summary>
    private void _decreaseWindowSizeStep()
    {
        // Steps back and wraps 0 to nWindowMax; with nWindowMax = 2, 1 becomes 0 and then 2.
        Singleton<GameData>.Instance.SettingData.getData().WINDOW_SIZE--;
        if (Singleton<GameData>.Instance.SettingData.getData().WINDOW_SIZE <= 0)
        {
            Singleton<GameData>.Instance.SettingData.getData().WINDOW_SIZE = (byte)nWindowMax;
        }
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        int nSetting = Singleton<GameData>.Instance.SettingData.getData().WINDOW_SIZE;
        windowSize.x = Config.game.WindowSize[nSetting].x;
        windowSize.y = Config.game.WindowSize[nSetting].y;

        _updateValue();
    }

    /// <summary>
    /// ボタン.
    /// </summary>
    /// <param name="btn"></param>
    public void _moveSelect(Button btn)
    {
        // 同じオブジェクトは判定しない
        if (btnSelect == btn)
        {
            return;
        }

        // Sound and tween start only for a different button, so Awake's call with btnSelect itself
        // does nothing.
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        // 現在の座標を取得
        vecStartPos = goCursor.transform.localPosition;
        vecEndPos = btn.transform.localPosition;

        // 現在のサイズを取得
        vecStartSize = goCursor.GetComponent<RectTransform>().sizeDelta;
        vecEndSize = btn.GetComponent<RectTransform>().sizeDelta;

        // The start time and bMove hand the tween to the DRAW branch of Update.
        fAnimStartTime = Time.time;
        bMove = true;

        btnSelect = btn;
        btnSelect.Select();
    }

    /// <summary>
    /// 値更新.
    /// </summary>
    private void _updateValue()
    {
        // フルスクリーン
        string str = isFullScreen ? Singleton<GameData>.Instance.getLabel("Label_FullScreen") : Singleton<GameData>.Instance.getLabel("Label_Window");
        // Off and On variants get the same text, so the value is correct whichever one is showing.
        goFullScreen.transform.Find("Off/Value").GetComponent<CP_LanguageText>().updateText(str);
        goFullScreen.transform.Find("On/Value").GetComponent<CP_LanguageText>().updateText(str);

        // ウィンドウサイズ
        string strSize = string.Format("{0} x {1}", windowSize.x, windowSize.y);
        goSize.transform.Find("Off/Value").GetComponent<TextMeshProUGUI>().SetText(strSize);
        goSize.transform.Find("On/Value").GetComponent<TextMeshProUGUI>().SetText(strSize);
    }
    /// <summary>
    /// Dispatches on the selected button's name: Btn_Apply runs its onClick listeners, the mode row
    /// toggles and the size row steps up with wrap.
    /// </summary>
    public void decision()
    {
        // ボタン
        if(btnSelect)
        {
            switch (btnSelect.name)
            {
                case "Btn_Apply":
                {
                    btnSelect.onClick.Invoke();
                    break;
                }
                case "ItemFullScreen":
                {
                    _changeWindowMode();
                    break;
                }
                case "ItemWindowSize":
                {
                    _increaseWindowSizeStep();
                    break;
                }

            }
        }
    }

    #region ゲームオブジェクトコールバック関数
    /// <summary>
    /// ボタン.
    /// </summary>
    /// <param name="go"></param>
    public void onClick(GameObject go)
    {
        string objectName = go.name;
        switch (objectName)
        {
            case "Btn_Apply":
            {
                // Only call in this class that changes the real screen, using the pending size and
                // mode.
                GameMaster.setFullScreen(windowSize.x, windowSize.y, isFullScreen);
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                break;
            }

            // Both arrows toggle, since the mode has only two values.
            case "ArrowL_Screen":
            {
                _changeWindowMode();
                break;
            }

            case "ArrowR_Screen":
            {
                _changeWindowMode();
                break;
            }

            case "ArrowL_Window":
            {
                _decreaseWindowSizeStep();
                break;
            }

            case "ArrowR_Window":
            {
                _increaseWindowSizeStep();
                break;
            }
        }
    }

    /// <summary>
    /// Hover moves the cursor to the hovered button and syncs eSetting by name, so key navigation
    /// continues from that row.
    /// </summary>
    public void onEnter(GameObject go)
    {
        _moveSelect(go.GetComponent<Button>());

        var name =go.name;
        switch(name)
        {
            case "ItemFullScreen":
                {
                    eSetting = E_SETTING.FULLSCREEN;
                    break;
                }
            case "ItemWindowSize":
                {
                    eSetting = E_SETTING.SIZE;
                    break;
                }
            case "Btn_Apply":
                {
                    eSetting = E_SETTING.APPLY;
                    break;
                }
        }
    }
    #endregion
}
