/*
 * Runs the sound settings page: a volume menu and a BGM menu sit under two tabs, and one is shown
 * and updated at a time. Start initialises both menus and the button guide. Update steps through
 * the GS_PageBase phases only while the Settings scene is in play and no window is drawn. In DRAW,
 * the guide and the active menu update first. Then L2/R2 with key repeat, or the tab and arrow
 * buttons, move currentTab with wraparound, and _changeMenu animates the tab, plays the cursor
 * sound and swaps the visible menu.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// サウンド設定画面スクリプト.
/// </summary>
public class Settings_Sound : GS_PageBase
{
    //-------------------------------------------------
    // enum宣言
    //-------------------------------------------------
    private enum E_MENU
    {
        /// <summary>
        /// NONE and MAX are sentinels around the two real tabs: stepping below E_VOLUME lands on
        /// NONE, stepping past E_BGM lands on MAX, and both are caught and wrapped.
        /// </summary>
        NONE = 0,   // 未選択

        E_VOLUME,       // ボリューム
        E_BGM,          // BGM

        MAX
    }

    //-------------------------------------------------
    // メンバ変数
    //-------------------------------------------------
    [SerializeField]
    PS_TabController tab;
    [SerializeField]
    PS_VolumeMenu volMenu;
    [SerializeField]
    PS_BgmSettingMenu bgmMenu;
    [SerializeField]
    PS_BtnGuideController btnGuideController;
    Settings scene;                 // シーン
    /// <summary>
    /// Holds E_VOLUME or E_BGM after wrapping; its integer value, 1 or 2, is what tab.changeTab
    /// receives.
    /// </summary>
    E_MENU currentTab;              // 現在のタブ

    //-------------------------------------------------
    // メソッド
    //-------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // Set in Awake so the tab is valid before Start and the first Update use it.
        currentTab = E_MENU.E_VOLUME;
    }
    protected override void Start()
    {
        base.Start();

        scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>();

        // Both menus are initialised before ePhase becomes SETUP, so the SETUP branch can show and
        // hide them.
        volMenu.init();
        bgmMenu.init();

        btnGuideController.init();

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
            case E_PHASE.SETUP:

                // Volume is the starting tab, matching currentTab from Awake.
                volMenu.show();
                bgmMenu.hide();

                ePhase = E_PHASE.ACT_IN;

                break;
            case E_PHASE.ACT_IN:
                volMenu.show();
                // Starts the button guide animation together with the page's entry animation.
                btnGuideController.IsPlayAnim = true;
                updateActIn();
                ePhase = E_PHASE.DRAW;
                break;
            case E_PHASE.DRAW:
                _updateDraw();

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
            default:
                break;
        }
    }

    private void _updateDraw()
    {
        // Menus update before the list check, so an open BGM list keeps updating while tab
        // switching is blocked.
        _updateMenu();

        // リスト開いていたら抜ける
        if (bgmMenu.IsOpenList)
        {
            return;
        }

        GS_Input.E_TYPE InputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        // カーソルを左
        if (GameInput.getKeyRepeat(GS_Input.E_KEY.L2, InputType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2))
        {
            // From E_VOLUME (1), subtracting 1 gives NONE (0), which wraps to E_BGM.
            currentTab -= 1;
            if (E_MENU.NONE == currentTab)
            {
                currentTab = E_MENU.E_BGM;
            }
            _changeMenu();
        }
        // カーソルを右
        else if (GameInput.getKeyRepeat(GS_Input.E_KEY.R2, InputType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2))
        {
            // From E_BGM (2), adding 1 gives MAX (3), which wraps to E_VOLUME.
            currentTab += 1;
            if (E_MENU.MAX == currentTab)
            {
                currentTab = E_MENU.E_VOLUME;
            }
            _changeMenu();
        }
    }
    /// <summary>
    /// Every tab change ends here, so each plays the cursor sound once, and the show/hide pair
    /// leaves only the chosen menu visible.
    /// </summary>
    private void _changeMenu()
    {
        // タブ変更アニメーション
        tab.changeTab((int)currentTab);

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        switch(currentTab)
        {
            case E_MENU.E_VOLUME:
            {
                volMenu.show();
                bgmMenu.hide();
                break;
            }
            case E_MENU.E_BGM:
            {
                volMenu.hide();
                bgmMenu.show();
                break;
            }
        }
    }
    private void _updateMenu()
    {
        // The button guide updates every DRAW frame, whichever tab is active.
        btnGuideController.update();

        switch (currentTab)
        {
            case E_MENU.E_VOLUME:
                {
                    volMenu.update();
                    break;
                }
            case E_MENU.E_BGM:
                {
                    bgmMenu.update();
                    break;
                }
        }
    }
    /// <summary>
    /// Sends the decide action to the menu of the current tab.
    /// </summary>
    public void decision()
    {
        switch (currentTab)
        {
            case E_MENU.E_VOLUME:
                {
                    volMenu.decision();
                    break;
                }
            case E_MENU.E_BGM:
                {
                    bgmMenu.decision();
                    break;
                }
        }
    }

    #region ゲームオブジェクトコールバック関数
    /// <summary>
    /// Routes UI clicks by GameObject name. Btn_L2 and Btn_R2 use the same wrap as the keys but are
    /// not blocked while the BGM list is open.
    /// </summary>
    public void onClock(GameObject go)
    {
        string objectName = go.name;
        switch (objectName)
        {
            case "Tab_Volume":
            {
                // The show/hide here is repeated by _changeMenu, which also plays the sound and
                // animates the tab.
                currentTab = E_MENU.E_VOLUME;
                volMenu.show();
                bgmMenu.hide();

                _changeMenu();
                break;
            }
            case "Tab_Bgm":
            {
                currentTab = E_MENU.E_BGM;
                volMenu.hide();
                bgmMenu.show();
                _changeMenu();

                break;
            }

            case "Btn_L2":
            {
                currentTab -= 1;
                if (E_MENU.NONE == currentTab)
                {
                    currentTab = E_MENU.E_BGM;
                }
                _changeMenu();
                break;
            }

            case "Btn_R2":
            {
                currentTab += 1;
                if (E_MENU.MAX == currentTab)
                {
                    currentTab = E_MENU.E_VOLUME;
                }
                _changeMenu();
                break;
            }
        }
    }
    #endregion
}
