/*
 * Runs the key configuration page: two PS_Keyconfig panels, BASIC and PUZZLE, sit behind tabs, and
 * one is shown at a time. Awake hides every tab and panel and then opens BASIC. Update steps
 * through the GS_PageBase phases SETUP, ACT_IN, DRAW, then ACT_OUT, HIDE and NONE, but only while
 * the Settings scene is in its play phase and no window is drawn. In DRAW, L2/R2 cycle the tabs
 * and the active panel is updated each frame. decision, cancel and clicks go to whichever panel
 * eMenu selects, and every tab switch passes through _changeMenu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キーコンフィグ画面スクリプト.
/// </summary>
public class Settings_Keyconfig : GS_PageBase
{
    //-------------------------------------------------
    // enum宣言
    //-------------------------------------------------
	public enum E_MENU
	{
        /// <summary>
        /// Values are indices into goTab and goMenu, so element 0 of each array is BASIC and
        /// element 1 is PUZZLE.
        /// </summary>
        E_BASIC = 0,        // BASIC
		E_PUZZLE,           // PUZZLE

        /// <summary>
        /// MAX is the tab count and the modulus for L2/R2 cycling, so E_OTHER, past it, is never
        /// reached that way.
        /// </summary>
        MAX,
        E_OTHER
	};

    public enum E_TYPE
    {
        E_CONTROLLER = 0,  // コントローラ
        E_KEYBOARD,        // キーボード

        MAX
    };

    //-------------------------------------------------
    // メンバ変数
    //-------------------------------------------------
    [SerializeField]
    Button btnSelect;
    /// <summary>
    /// goTab and goMenu are indexed in parallel by E_MENU, and Awake walks both using goTab.Length,
    /// so goMenu needs at least as many entries.
    /// </summary>
    [SerializeField]
    private GameObject[] goTab;                                 // タブ
    [SerializeField]
    private GameObject[] goMenu;                                // メニュー
    [SerializeField]
    private PS_Keyconfig basic;         // BASIC
    [SerializeField]
    private PS_Keyconfig puzzle;        // PUZZLE

    private E_MENU eMenu;       // メニュー
    private Settings scene;

    //-------------------------------------------------
    // メソッド
    //-------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // Turns everything off first, so only the tab that _changeMenu switches on is visible.
        for (int i = 0; i < goTab.Length; ++i)
        {
            goTab[i].GetComponent<PS_TabIcon>().setState(false);
            goMenu[i].SetActive(false);
        }
        // eMenu still holds its default E_BASIC here, so _changeMenu hides and reshows index 0 and
        // runs basic.initView.
        _changeMenu(E_MENU.E_BASIC);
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
            // SETUP and ACT_IN each last one frame; ACT_IN starts the entry animation and moves
            // straight to DRAW.
            case E_PHASE.SETUP:
                ePhase = E_PHASE.ACT_IN;

                break;
            case E_PHASE.ACT_IN:
                updateActIn();
                ePhase = E_PHASE.DRAW;
                break;
            case E_PHASE.DRAW:
                _updateDraw();

                break;
            // Once ePhase is set to ACT_OUT, the exit animation starts, and HIDE waits for the
            // parts animation before ending in NONE.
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
            default:
                break;
        }
    }
    private void _updateDraw()
    {
        GS_Input.E_TYPE InputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        // L2/R2 change tabs only while both panels report IS_SELECT; otherwise only the active
        // panel's update runs.
        if (basic.IS_SELECT && puzzle.IS_SELECT)
        {
            if (GameInput.getKeyDown(GS_Input.E_KEY.L2, InputType))
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                // Adding MAX keeps the dividend non-negative: from E_BASIC (0), (2 + 0 - 1) % 2 =
                // 1 gives E_PUZZLE rather than -1. R2 from E_PUZZLE gives (2 + 1 + 1) % 2 = 0.
                _changeMenu((E_MENU)(((int)(E_MENU.MAX) + (int)(this.eMenu) - 1) % (int)(E_MENU.MAX)));
            }
            else if (GameInput.getKeyDown(GS_Input.E_KEY.R2, InputType))
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                _changeMenu((E_MENU)(((int)(E_MENU.MAX) + (int)(this.eMenu) + 1) % (int)(E_MENU.MAX)));
            }
        }

        // 各メニュー
        switch (eMenu)
        {
            case E_MENU.E_BASIC:
                basic.update();

                break;
            case E_MENU.E_PUZZLE:
                puzzle.update();
                break;
        }
    }

    /// <summary>
    /// Window callback. On Win_Confirm, the L button resets the saved key settings and the R button
    /// only plays the cancel sound; for any window or button, the scene is then unpaused and window
    /// 0 is closed.
    /// </summary>
    private void _onWindowClick(GameObject go, int eType)
    {
        if (go.name == "Win_Confirm")
        {
            if ((int)GS_WindowMng.E_BTN_TYPE.L == eType)
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                Singleton<GameData>.Instance.SettingData.resetKeySetting();
            }
            else if ((int)GS_WindowMng.E_BTN_TYPE.R == eType)
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
            }
        }

        scene.unpause();
        Singleton<GS_WindowMng>.Instance.closeWindow(0);
    }
    /// <summary>
    /// The parameter shadows the field, so this.eMenu is the tab being left until the assignment.
    /// Picking the current tab again hides it, reshows it and reruns initView.
    /// </summary>
    private void _changeMenu(E_MENU eMenu)
    {
        // 現状のタブを消す
        goTab[(int)(this.eMenu)].GetComponent<PS_TabIcon>().setState(false);
        goMenu[(int)(this.eMenu)].SetActive(false);

        // 変更
        this.eMenu = eMenu;

        // 変更後のタブを描画
        goMenu[(int)(this.eMenu)].SetActive(true);
        goTab[(int)(this.eMenu)].GetComponent<PS_TabIcon>().setState(true);

        switch (this.eMenu)
        {
            case E_MENU.E_BASIC:
                {
                    basic.initView();
                }
                break;
            case E_MENU.E_PUZZLE:
                {
                    puzzle.initView();
                }
                break;
        }
    }
    /// <summary>
    /// Sends the decide action to the panel of the current tab; cancel below routes the same way.
    /// </summary>
    public void decision()
    {
        // 各メニュー
        switch (eMenu)
        {
            case E_MENU.E_BASIC:
                basic.decision();

                break;
            case E_MENU.E_PUZZLE:
                puzzle.decision();

                break;
        }
    }

    public void cancel()
    {
        // 各メニュー
        switch (eMenu)
        {
            case E_MENU.E_BASIC:
                basic.cancel();

                break;
            case E_MENU.E_PUZZLE:
                puzzle.cancel();

                break;
        }
    }
    #region ゲームオブジェクトコールバック関数
    /// <summary>
    /// Routes UI clicks by GameObject name and ignores other names. Unlike the L2/R2 keys, Btn_L2
    /// and Btn_R2 switch tabs without checking IS_SELECT.
    /// </summary>
    public void onClick(GameObject go)
    {
        string objectName = go.name;
        switch (objectName)
        {
            case "Tab_Basic":
            {
                _changeMenu(E_MENU.E_BASIC);
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                break;
            }
            case "Tab_Puzzle":
            {
                _changeMenu(E_MENU.E_PUZZLE);
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                break;
            }
            case "Btn_L2":
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                _changeMenu((E_MENU)(((int)(E_MENU.MAX) + (int)(this.eMenu) - 1) % (int)(E_MENU.MAX)));
                break;
            }

            case "Btn_R2":
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                _changeMenu((E_MENU)(((int)(E_MENU.MAX) + (int)(this.eMenu) + 1) % (int)(E_MENU.MAX)));
                break;
            }
        }
    }
    #endregion
}
