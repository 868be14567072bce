/*
 * Runs the house preview scene as a phase machine driven by Update. SETUP starts a fade-in,
 * FADE_IN waits for it, starts BGM and opens the position menu, PLAY sends input to the active
 * menu, and FADE_OUT saves house and furniture data, releases assets and changes scene. During
 * PLAY, `menu` switches between choosing a room slot (posMenu) and choosing a furniture type
 * (typeMenu). The menus call back into selectFurniture, onChangeSelectType and onChangeType, which
 * update the room and fire the matching animator trigger. A favorite menu can overlay the position
 * menu, pausing the scrolling backgrounds and hiding the footer until it closes, and onClick
 * mirrors the key-driven paths for on-screen buttons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シーン：プレビュー
/// </summary>
public class PreviewHouse : SceneBase
{
    //=============================================================================
    // 定数
    //=============================================================================
    private static readonly int SELECT_POS = Animator.StringToHash("SelectPos");
    private static readonly int SELECT_TYPE = Animator.StringToHash("SelectType");

    /// <summary>
    /// メニュー
    /// </summary>
    public enum E_MENU
    {
        POS_SELECT,     // 置く場所
        TYPE_SELECT,    // 置くもの
    }

    /// <summary>
    /// フェイズ
    /// </summary>
    private enum E_PHASE
    {
        NONE,       // なし
        SETUP,      // セットアップ
        FADE_IN,    // フェードイン
        PLAY,       // 再生
        FADE_OUT,   // フェードアウト
        MAX
    }

    //=============================================================================
    // 変数
    //=============================================================================
    [SerializeField]
    private Conf_House conf = null;
    [SerializeField]
    private Transform roomParent = null;

    [SerializeField]
    public PS_FurniturePosMenu posMenu = null; // 家全体
    [SerializeField]
    public PS_FurnitureTypeMenu typeMenu = null; // 家具の種類

    [SerializeField]
    private PS_FavoriteFurnitureMenu menuFavorite = null;

    [SerializeField]
    private Animator animPreview = null;
    // ボタンガイド
    [SerializeField]
    private PS_BtnGuideController btnGuideController = null;
    // フッターコントローラー
    [SerializeField]
    private PS_FooterController footerController = null;
    // スクロール背景
    [SerializeField]
    private ImageScroller[] scrollBg = null;

    // 家
    private PS_Room room = null;     // 家
    /// <summary>
    /// Zero is POS_SELECT; Awake also sets it explicitly.
    /// </summary>
    private E_MENU menu = 0;
    // BGM
    private string bgmKey = null;

    // フェイズ
    private E_PHASE ePhase = 0;
    // 次のシーン
    private Conf_Game.E_SCENE eNextScene = 0;
    // 家具選んだか
    private bool bChange = false;

    /// <summary>
    /// True while the slot menu is active, false while the type menu is active.
    /// </summary>
    public bool IS_MENU_POS { get { return menu == E_MENU.POS_SELECT; } }


    ///////////////////////////////////////////////////////////////////
    // 標準メソッド
    ///////////////////////////////////////////////////////////////////
    /// <summary>
    /// 生成
    /// </summary>
    private void Awake()
    {
        // Canvas and base setup run before any phase state is set.
        setup();
        setBgCanvas();
        setUiCanvas();

        ePhase = E_PHASE.SETUP;
        // The only destination set in this class, read when FADE_OUT finishes.
        eNextScene = Conf_Game.E_SCENE.ITEM_MENU;
        menu = E_MENU.POS_SELECT;
        // Fetched here so Start can preload the clip before FADE_IN plays it.
        bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.PREVIEW_HOUSE);
        bChange = false;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // Furniture icons stay loaded for the whole scene and are released in _updateFadeOut.
        SingletonMono<GS_AddressablesMng>.Instance.load("Icon_Furniture");
        Singleton<GS_AudioMng>.Instance.loadAudioClip(bgmKey);
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_ChangeFurniture");

        // 家
        {
            // The room is built from the "Room_Base" prefab held by the addressables manager.
            GameObject roomPrefab = SingletonMono<GS_AddressablesMng>.Instance.getData("Room_Base") as GameObject;
            room = GameObject.Instantiate(roomPrefab as GameObject).GetComponent<PS_Room>();
            room.initPreview(roomParent);

            // Disabling the raycaster stops graphics on the room's own canvas from receiving
            // pointer events, so selection goes through the menus.
            room.transform.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;
            room.setEnable(false);
        }
        // The room must exist before this call because posMenu reads its Lv.
        posMenu.init(this, room.Lv);
        typeMenu.init(this);
        menuFavorite.init();
        btnGuideController.init();
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // NONE and MAX match no case, so once the scene change is issued this object stops
        // updating.
        switch (ePhase)
        {
            case E_PHASE.SETUP: _updateSetup(); break;
            case E_PHASE.FADE_IN: _updateFadeIn(); break;
            case E_PHASE.PLAY: _updatePlay(); break;
            case E_PHASE.FADE_OUT: _updateFadeOut(); break;
        }
    }

    /// <summary>
    /// 更新：セットアップ
    /// </summary>
    private void _updateSetup()
    {
        // SETUP lasts a single frame and only starts the fade.
        SingletonMono<GS_FadeMng>.Instance.startFadeIn();
        ePhase = E_PHASE.FADE_IN;
    }

    /// <summary>
    /// 更新：フェードイン
    /// </summary>
    private void _updateFadeIn()
    {
        // Each frame returns here until the fade manager reports the fade is done.
        if (SingletonMono<GS_FadeMng>.Instance.isFade())
        {
            return;
        }
        // If any BGM is already playing, it is left running instead of being restarted with
        // bgmKey.
        if (!Singleton<GS_AudioMng>.Instance.isPlayBgm())
        {
            Singleton<GS_AudioMng>.Instance.playBGM(bgmKey, true, GS_AudioMng.E_BGM_LOOP_MODE.NONE, 1f, true);
        }

        // Opening the position menu last makes it the first menu that receives input.
        posMenu.openMenu();
        btnGuideController.IsPlayAnim = true;
        ePhase = E_PHASE.PLAY;
    }

    ///////////////////////////////////////////////////////////////////
    // privateメソッド
    ///////////////////////////////////////////////////////////////////
    /// <summary>
    /// 更新：プレイ
    /// </summary>
    private void _updatePlay()
    {
        // An open window takes all input, so the menus are frozen until it closes.
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
        {
            Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
            return;
        }
        // When neither menu is open, for example between closing one and opening the other, input
        // is ignored.
        if (!posMenu.IsOpen && !typeMenu.IsOpen)
        {
            return;
        }
        switch (menu)
        {
            case E_MENU.POS_SELECT: _updatePosMenu(); break;
            case E_MENU.TYPE_SELECT: _updateTypeMenu(); break;
        }
    }

    /// <summary>
    /// 更新：フェードアウト
    /// </summary>
    private void _updateFadeOut()
    {
        // フェード中
        if (SingletonMono<GS_FadeMng>.Instance.isFade()) { return; }
        // セーブ
        Singleton<GameData>.Instance.saveData(new GameData.E_DATA[] { GameData.E_DATA.U_HOUSE, GameData.E_DATA.U_FURNITURE });
        // The save runs first, then the favorite menu, icons and the change sound effect are
        // released.
        menuFavorite.release();
        SingletonMono<GS_AddressablesMng>.Instance.release("Icon_Furniture");
        Singleton<GS_AudioMng>.Instance.unloadAudioClip("SE_ChangeFurniture");

        // bChange is set only by onChangeType, so the achievement needs at least one confirmed
        // furniture change.
        if (bChange)
        {
            Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.DECORATION);
        }
        // シーン変更
        Singleton<GameMain>.Instance.changeScene(eNextScene);
        // NONE stops Update from calling this again after changeScene.
        ePhase = E_PHASE.NONE;
        return;
    }

    /// <summary>
    /// 置く場所メニューの更新
    /// </summary>
    private void _updatePosMenu()
    {
        // Guards against the menu flag and posMenu's open state disagreeing.
        if (!posMenu.IsOpen)
        {
            return;
        }
        btnGuideController.update();

        // Player one's input type, used below for the START key.
        GS_Input.E_TYPE eInputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        // お気に入りメニューが開いているときの挙動
        if (menuFavorite.IsOpen)
        {
            // While the favorite menu is open, posMenu gets no update, and cancel closes the
            // favorite menu instead of leaving the scene.
            menuFavorite.update();
            if (GameInput.getCancelKey())
            {
                closeFavoriteMenu();
            }
            return;
        }

        // posMenu handles its own cursor and selection before the global keys are checked.
        posMenu.update();

        // 戻る
        if (GameInput.getCancelKey())
        {
            // Returning here keeps a START press in the same frame from opening favorites after
            // the fade-out has begun.
            _backToItemMenu();
            return;
        }

        // お気に入り
        if (GameInput.getKeyDown(GS_Input.E_KEY.START, eInputType))
        {
            // START opens favorites only from the slot menu, because this method runs only for
            // POS_SELECT.
            _openFavoriteMenu();
        }
    }

    /// <summary>
    ///  種類を選択する
    /// </summary>
    private void _updateTypeMenu()
    {
        if (!typeMenu.IsOpen)
        {
            return;
        }
        btnGuideController.update();

        // typeMenu moves its cursor and may call onChangeSelectType or onChangeType back into this
        // class.
        typeMenu.update();

        // 戻る
        if (GameInput.getCancelKey())
        {
            // Cancel discards the previewed type by restoring the saved one, then returns to the
            // slot menu; the "Back" button in onClick runs the same steps.
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            // リセット
            room.setSelectFurnitureSaveDataType();
            room.changeSelectAnim(true);
            typeMenu.closeMenu();
            posMenu.openMenu();
            menu = E_MENU.POS_SELECT;
            animPreview.SetTrigger(SELECT_POS);
        }
    }

    /// <summary>
    /// お気に入りメニューを開く
    /// </summary>
    private void _openFavoriteMenu()
    {
        // The footer is hidden and every scrolling background is paused while favorites are shown;
        // closeFavoriteMenu undoes both.
        menuFavorite.open();
        _hideFooter();
        for (int i = 0; i < scrollBg.Length; i++)
        {
            scrollBg[i].IsPause = true;
        }
    }

    /// <summary>
    /// お気に入りメニューを閉じる
    /// </summary>
    public void closeFavoriteMenu()
    {
        menuFavorite.close();
        // House 0 is re-read from the stored data so the room colors and slot icons match it once
        // the favorite menu closes.
        U_HOUSE saveData = Singleton<GameData>.Instance.HouseData.getHouseData(0);
        room.checkColor(saveData);
        posMenu.updateBtnIcons();
        _showFooter();
        for (int i = 0; i < scrollBg.Length; i++)
        {
            scrollBg[i].IsPause = false;
        }
    }

    /// <summary>
    /// The button-guide animation and the footer are toggled together here and in _showFooter.
    /// </summary>
    private void _hideFooter()
    {
        btnGuideController.IsPlayAnim = false;
        footerController.switchingDisplay(false);
    }

    private void _showFooter()
    {
        btnGuideController.IsPlayAnim = true;
        footerController.switchingDisplay(true);
    }

    /// <summary>
    /// アイテムメニューに戻る
    /// </summary>
    private void _backToItemMenu()
    {
        // Sets FADE_OUT before starting the fade, so _updateFadeOut waits on this fade and then
        // saves and leaves.
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        ePhase = E_PHASE.FADE_OUT;
        SingletonMono<GS_FadeMng>.Instance.startFadeOut();
        btnGuideController.IsPlayAnim = false;
    }

    /// <summary>
    /// 置く場所を変える
    /// </summary>
    /// <param name="parts"></param>
    /// <param name="isGet"></param>
    public void changeSelectFurniturePos(PS_RoomParts.E_PARTS parts, bool isGet)
    {
        // The part value is shifted down by one, so an E_PARTS value of 1 selects room index 0.
        room.changeSelect((int)parts - 1, isGet);
    }

    /// <summary>
    /// 家具選択時
    /// </summary>
    /// <param name="parts"></param>
    public void selectFurniture(PS_RoomParts.E_PARTS parts)
    {
        // Stopping the selection animation runs even when the phase check below rejects the call.
        room.changeSelectAnim(false);

        // Outside PLAY, the menus stay as they are.
        if (ePhase != E_PHASE.PLAY)
        {
            return;
        }
        posMenu.closeMenu();
        typeMenu.openMenu();
        typeMenu.changeParts(parts);
        menu = E_MENU.TYPE_SELECT;
        animPreview.SetTrigger(SELECT_TYPE);

        // Key preset and cursor filter are reset whenever the active menu changes; onChangeType
        // does the same.
        GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.NONE);
        GameInput.forceCursorFilter(true);
    }

    /// <summary>
    /// 家具タイプ選択時
    /// </summary>
    /// <param name="type"></param>
    public void onChangeSelectType(int type)
    {
        // Only previews the type on the room; nothing is committed until onChangeType calls
        // room.setData.
        if (ePhase != E_PHASE.PLAY)
        {
            return;
        }

        room.setSelectFurniturePreviewType(type);
    }

    /// <summary>
    /// 家具タイプ変更時
    /// </summary>
    /// <param name="type"></param>
    public void onChangeType(int type)
    {
        // Commits the chosen type to the type menu and the room, then returns to the slot menu
        // with the selection animation running again.
        typeMenu.changeSettingUp(type);
        room.setData(type);
        room.changeSelectAnim(true);
        typeMenu.closeMenu();
        posMenu.openMenu();

        // Marks that a change was made so the decoration achievement is unlocked on exit.
        bChange = true;
        animPreview.SetTrigger(SELECT_POS);
        menu = E_MENU.POS_SELECT;
        GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.NONE);
        GameInput.forceCursorFilter(true);
    }

    /// <summary>
    /// ボタン押下
    /// </summary>
    /// <param name="go"></param>
    public void onClick(GameObject go)
    {
        // Buttons are told apart by GameObject name, and names other than these three do nothing.
        switch (go.name)
        {
            // Opening favorites here does not check `menu`, unlike the START key path, which runs
            // only in POS_SELECT.
            case "Favorite":
                // お気に入りが開いてる時は何もしない
                if (menuFavorite.IsOpen)
                {
                    return;
                }
                _openFavoriteMenu();
                break;

            case "Back":
                switch (menu)
                {
                    case E_MENU.POS_SELECT:
                        // When favorites are open, Back closes them instead of leaving the scene.
                        if (menuFavorite.IsOpen)
                        {
                            closeFavoriteMenu();
                            break;
                        }
                        _backToItemMenu();
                        break;

                    case E_MENU.TYPE_SELECT:
                        // Same reset as a cancel in _updateTypeMenu: restore the saved type and go
                        // back to the slot menu.
                        Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                        // リセット
                        room.setSelectFurnitureSaveDataType();
                        room.changeSelectAnim(true);
                        typeMenu.closeMenu();
                        posMenu.openMenu();
                        menu = E_MENU.POS_SELECT;
                        animPreview.SetTrigger(SELECT_POS);
                        break;
                }
                break;

            case "Decision":
                switch (menu)
                {
                    case E_MENU.POS_SELECT:
                        // Confirms in whichever menu is active; the menus call back into
                        // selectFurniture or onChangeType.
                        posMenu.decision();
                        break;

                    case E_MENU.TYPE_SELECT:
                        typeMenu.decision();
                        break;
                }
                break;
        }
    }
}
