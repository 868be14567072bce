/*
 * How-to page of the Settings scene, showing one of three slide sets at a time. Start closes every
 * set and opens the current one. Once the shared page phases reach DRAW, _updateDraw updates the
 * open set and switches sets with L2/R2. On the first set only, X starts the tutorial through
 * _gotoTutorial. Tab changes from input and from clicks go through _changeTab or _setTab, which
 * close the old set, tell the scene whether to show the tutorial option, and open the new set.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 設定画面 / 操作方法
/// </summary>
public class Settings_HowTo : GS_PageBase
{
    /// <summary>
    /// タブ種別
    /// </summary>
    public enum E_SLIDE_TYPE
    {
        SLIDE_1 = 0,   // スライド1
        SLIDE_2,    // スライド2
        SLIDE_3,    // スライド3

        MAX,
    };

    /// <summary>
    /// スライドショー
    /// </summary>
    [SerializeField]
    private PS_HowToSlides[] items;

    [SerializeField]
    private PS_BtnGuideController btnGuideController;

    // シーン
    private Settings scene;
    // 現在のタブ
    private E_SLIDE_TYPE currentTab;

    /// <summary>
    /// 起動処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        currentTab = E_SLIDE_TYPE.SLIDE_1;
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    protected override void Start()
    {
        base.Start();
        scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>();

        // Every set is initialised and closed before the current one opens, so only one is
        // visible.
        for(E_SLIDE_TYPE i = E_SLIDE_TYPE.SLIDE_1; i < E_SLIDE_TYPE.MAX; i++) {
            items[(int)i].init();
            items[(int)i].close();
        }

        items[(int)currentTab].open();

		btnGuideController.init();

		ePhase = E_PHASE.SETUP;
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        if(!scene.IsPlayPhase) {
            return;
        }

        // ウィンドウを表示しているとき
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow()) {
            return;
        }
        
        switch (ePhase) {
            case E_PHASE.SETUP:
                ePhase = E_PHASE.ACT_IN;
                break;

            case E_PHASE.ACT_IN:
                updateActIn();
                ePhase = E_PHASE.DRAW;
                // The guide animation starts in the same frame the page enters DRAW.
                btnGuideController.IsPlayAnim = true;
                break;

            case E_PHASE.DRAW:
                _updateDraw();
                break;

            case E_PHASE.ACT_OUT:
                updateActOut();
                ePhase = E_PHASE.HIDE;
                break;

            case E_PHASE.HIDE:
                if (isPartsAnimComplete()) {
                    ePhase = E_PHASE.NONE;
                }
                break;
        }
    }

    /// <summary>
    /// 描画処理の更新
    /// </summary>
    private void _updateDraw()
    {
		btnGuideController.update();
		
        // Only the open slide set receives updates.
        items[(int)currentTab].update();

        var inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

		//タブ1の時だけ、Xボタンでチュートリアルに飛ぶ
		if (GameInput.getKeyDown(GS_Input.E_KEY.X, inputType)) {
			// X on other slides is still consumed: the method returns, so L2 and R2 are not read
			// that frame.
			if (currentTab != E_SLIDE_TYPE.SLIDE_1) {
				return;
			}

			Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

			_gotoTutorial();

			return;
		}

		// 入力処理
		if (GameInput.getKeyRepeat(GS_Input.E_KEY.L2, inputType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2)) {
			_changeTab(false);
		} else if (GameInput.getKeyRepeat(GS_Input.E_KEY.R2, inputType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2)) {
			_changeTab(true);
		}
	}

    /// <summary>
    /// タブを左右に移動
    /// </summary>
    /// <param name="isNextPage">次のタブ?</param>
    private void _changeTab(bool isNextPage) 
	{
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        items[(int)currentTab].close();
        // 次のタブ
        if(isNextPage) {
            // 一番右なら左から始める
            currentTab += 1;
        } else {
            // 前のタブ
            // 一番左なら右から始める
            currentTab -= 1;
        }

        // Wraps both ways: stepping back from SLIDE_1 gives -1 and lands on SLIDE_3, and stepping
        // forward from SLIDE_3 gives 3, equal to MAX, and lands on SLIDE_1.
        if((int)currentTab < 0) {
            currentTab = E_SLIDE_TYPE.SLIDE_3;
        }
        if((int)currentTab >= (int)E_SLIDE_TYPE.MAX) {
            currentTab = E_SLIDE_TYPE.SLIDE_1;
        }

        // 操作方法１ページでのみチュートリアルを表示
        bool tempSetActive = currentTab == E_SLIDE_TYPE.SLIDE_1 ? true : false;
        scene.setActiveTutorial(tempSetActive);

        items[(int)currentTab].open();
    }

    /// <summary>
    /// タブを指定して移動
    /// </summary>
    /// <param name="eType">移動したいタブ</param>
	private void _setTab(E_SLIDE_TYPE eType) 
	{
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

		items[(int)currentTab].close();

		// There is no check against the current tab, so clicking the open tab closes and reopens
		// it and plays the cursor sound.
		currentTab = eType;

		// 操作方法１ページでのみチュートリアルを表示
		bool tempSetActive = currentTab == E_SLIDE_TYPE.SLIDE_1 ? true : false;
		scene.setActiveTutorial(tempSetActive);

		items[(int)currentTab].open();
	}

	/// <summary>
	/// Prepares GameData for a tutorial replay, fades the BGM over one second and asks the scene to
	/// switch to PUZZLE; only the X key path on SLIDE_1 calls it.
	/// </summary>
	private void _gotoTutorial()
	{
		btnGuideController.IsPlayAnim = false;
		Singleton<GameData>.Instance.IsRePlayTutorial = true;
		Singleton<GameData>.Instance.LastSelectedStageCharaType = GameDef.E_STAGE.MIKU;
		Singleton<GameData>.Instance.CommonData.setLastPlay("Q0_001");

		Singleton<GS_AudioMng>.Instance.stopBGM(1.0f);

		scene.changeScene(Conf_Game.E_SCENE.PUZZLE);
	}

	/// <summary>
	/// タブボタンを押したかどうか
	/// </summary>
	/// <param name="go">押されたオブジェクト</param>
	public void onClick(GameObject go) 
	{
        switch (go.name) {
            case "TabHowTo_1": _setTab(E_SLIDE_TYPE.SLIDE_1); break;
            case "TabHowTo_2": _setTab(E_SLIDE_TYPE.SLIDE_2); break;
            case "TabHowTo_3": _setTab(E_SLIDE_TYPE.SLIDE_3); break;
            // The arrows turn pages within the open slide set without changing tabs.
            case "Arrow_L": items[(int)currentTab].changePage(false); break;
            case "Arrow_R": items[(int)currentTab].changePage(true); break;
            case "Btn_L2": _changeTab(false); break;
            case "Btn_R2": _changeTab(true); break;
        }

        // After every click, whatever was matched, the EventSystem selection moves off the clicked
        // control onto this page's own object.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
    }
}
