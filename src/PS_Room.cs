/*
 * Runs the room shown behind the main menu: it builds the furniture parts for the saved house
 * level, moves and confirms the menu cursor from controller and pointer input, and plays the
 * reveal when the house levels up. One of init, initTutorial or initPreview must run first to set
 * the mode, the owning MainMenu scene and the parts. After that, the owner calls update each
 * frame, which hands control to main-menu input handling or level-up progress depending on the
 * mode. selectBtn and timer are shared by keyboard navigation, pointer callbacks and the guide
 * text. init and initTutorial clear currentLv after applying colours, so the part-selection
 * methods work only after initPreview or levelUp have set it again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//---------------------------------------------
/// <summary>クラス定義</summary>
//---------------------------------------------
public class PS_Room : MonoBehaviour
{
    /// <summary>
    /// House level read from the save data, used directly as an index into upgradeSteps, so it must
    /// stay inside that array's range.
    /// </summary>
    [field: SerializeField] public int Lv { get; private set; }
    //扉を開かれるまで表示するパーツ
    [System.Serializable]
    public class HouseLevel
    {
        /// <summary>
        /// Parts belonging to one house level; checkLv initialises each one, and levelUp treats the
        /// last entry as the newly opened part.
        /// </summary>
        public PS_RoomParts[] parts;
    }

    /// <summary>
    /// One entry per house level, indexed by Lv.
    /// </summary>
    [SerializeField] HouseLevel[] upgradeSteps;
    /// <summary>
    /// init searches these by TransitionScene, checkColor refreshes their outlines, and release
    /// releases each one.
    /// </summary>
    [SerializeField] PS_MainMenuBtn[] menuBtns;
    [SerializeField] PS_RoomCharaArrangement charaArrangement;
    [SerializeField] PS_MainMenuPoster poster;
    [SerializeField] PS_ButtonGuide guide;
    [SerializeField] PS_MaskOpenFurniture maskOpenFurniture;
    /// <summary>
    /// Shown by changeSelect when the chosen part is not obtained, and hidden by every init method.
    /// </summary>
    [SerializeField] GameObject notPosMsg;
    
    MainMenu scene;
    HouseLevel currentLv;
    /// <summary>
    /// Button the cursor is on; Update re-selects it every frame while input is allowed, and
    /// Unity's bool conversion treats a missing button as false.
    /// </summary>
    Button selectBtn;
    /// <summary>
    /// Set only while in LEVEL_UP; _updateLevelUp polls it until its opening has finished.
    /// </summary>
    PS_RoomParts currentOpenParts;
    /// <summary>
    /// Button the pointer is currently over; onExit clears it and onUp moves the cursor to it.
    /// </summary>
    Button pointerEnter;
    /// <summary>
    /// Seconds since the cursor last moved; once it reaches 0.25 the guide plays its change
    /// animation.
    /// </summary>
    float timer;

    /// <summary>
    /// update dispatches only MAIN_MENU and LEVEL_UP, and startScene, changeScene, updateChara,
    /// release and the character pause methods act only in MAIN_MENU, so PREVIEW and TUTORIAL get
    /// no per-frame work here.
    /// </summary>
    public enum E_MODE
    {
        NONE,
        MAIN_MENU,              //モード-メインメニュー
        PREVIEW,                //モード-衣装変更プレビュー
        TUTORIAL,               //モード-チュートリアル
        LEVEL_UP,               //モード-建物強化演出
    }
    
    /// <summary>
    /// Index into currentLv.parts for the part picked in preview; changeSelect keeps it unchanged
    /// when an unobtained part is chosen.
    /// </summary>
    private int selectPartsIdx = 0;
    E_MODE mode;
    
    //---------------------------------------------
    /// <summary>メニューを開いている間更新</summary>
    //---------------------------------------------
    void Update()
    {
        // Re-selecting each frame keeps the UI selection on selectBtn while no window or reward
        // menu is open and the Room_Back raycaster is on; setEnable(false) therefore also stops
        // this.
        bool canInput = selectBtn
            && !Singleton<GS_WindowMng>.Instance.isDrawWindow()
            && !scene.rewardMenu.IsOpen
            && transform.Find("Canvas/MenuBtns/Room_Back").GetComponent<GraphicRaycaster>().enabled;

        if (canInput)
        {
            selectBtn.Select();
        }
    }

    //---------------------------------------------
    /// <summary>メインメニューを開いている間更新</summary>
    //---------------------------------------------
    void _updateMainMenu()
    {
        if (!scene.CanInputHideUi)
        {
            return;
        }

        // Most checks use the current input type, but B and the right mouse button are checked on
        // NO1 explicitly.
        GS_Input.E_TYPE input = GameInput.getInputType();

        // The else-if chain handles at most one action per frame, in this priority order, and
        // cursor movement runs only when no action key was pressed.
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, input))
        {
            // The Click trigger plays the button's press animation, then the selected button's
            // onClick runs.
            selectBtn.GetComponent<Animator>().SetTrigger("Click");
            _changeSelectScene();
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.B, GS_Input.E_TYPE.NO1)
            || GameInput.getMouseDown(GS_Input.E_MOUSE.RIGHT, GS_Input.E_TYPE.NO1))
        {
            _backToTitle();
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.X, input))
        {
            scene.openRewardMenu();
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.START, input))
        {
            _gotoSettings();
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.SELECT, input))
        {
            scene.hideUI();
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.ESC, input) && !GamePlatform.isConsumer())
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_AppShutdown", null);
        }
        else
        {
            Button nextBtn;
            // nextBtn comes back equal to selectBtn when navigation did not move the cursor.
            GameMaster.navigateButtonRepeat(input, selectBtn, out nextBtn);

            // The timer keeps growing while the cursor stays still; the clamp keeps it from going
            // negative.
            timer = Mathf.Clamp(timer + Time.deltaTime, 0f, float.MaxValue);

            if (nextBtn != selectBtn)
            {
                selectBtn = nextBtn;

                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

                Conf_Game.E_SCENE selectMenu = selectBtn.GetComponent<PS_MainMenuBtn>().TransitionScene;

                guide.setText(selectMenu);

                timer = 0f;
            }
            else if (0.25f <= timer)
            {
                guide.playChangeMenu();
            }
        }
    }


    //---------------------------------------------
    /// <summary>現在選んでいるメニューのシーンを開く</summary>
    //---------------------------------------------
    void _changeSelectScene()
    {
        if (selectBtn)
        {
            // Storing the scene first lets init re-select this same button when the menu opens
            // again.
            Singleton<GameData>.Instance.LastSelectedMainMenuBtn = selectBtn.GetComponent<PS_MainMenuBtn>().TransitionScene;

            // Invoking onClick runs the button's listeners exactly as a pointer click would.
            selectBtn.onClick?.Invoke();
        }
    }


    //---------------------------------------------
    /// <summary>シーンをタイトルに戻す</summary>
    //---------------------------------------------
    void _backToTitle()
    {
    }


    //---------------------------------------------
    /// <summary>設定画面を開く</summary>
    //---------------------------------------------
    void _gotoSettings()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        // After settings, init will pick the button whose TransitionScene is STAGE_SELECT.
        Singleton<GameData>.Instance.LastSelectedMainMenuBtn = Conf_Game.E_SCENE.STAGE_SELECT;

        // The settings scene is chosen by platform: consumer, then Steam Deck, otherwise the Steam
        // variant.
        if (GamePlatform.isConsumer())
        {
            scene.changeScene(Conf_Game.E_SCENE.SETTING_MENU, false);
        }
        else if (GamePlatform.isSteamDeck())
        {
            scene.changeScene(Conf_Game.E_SCENE.SETTING_MENU_STEAMDECK, false);
        }
        else
        {
            scene.changeScene(Conf_Game.E_SCENE.SETTING_MENU_STEAM, false);
        }
    }


    //---------------------------------------------
    /// <summary>建物強化演出中更新</summary>
    //---------------------------------------------
    void _updateLevelUp()
    {
        // The mask animates each frame; once the part stops opening, the room returns to
        // MAIN_MENU, the scene is told the level-up has ended, characters reappear and the mask is
        // hidden.
        maskOpenFurniture.update();
        if (!currentOpenParts.IsDuringOpen)
        {
            currentOpenParts = null;
            mode = E_MODE.MAIN_MENU;
            scene.endLevelUp();
            charaArrangement.setActiveCharacter(true);
            maskOpenFurniture.hiddenMask();
        }

    }

 
    //---------------------------------------------
    /// <summary>扉が開き終わるまでキャラクターを表示しない</summary>
    //---------------------------------------------
    public void _displayChara()
    {
        // setActiveChara calls this through Invoke by its string name, so renaming it breaks the
        // delayed show.
        charaArrangement.setActiveCharacter(true);
    }

    //---------------------------------------------
    /// <summary>メニュー選択を移動する</summary>
    //---------------------------------------------
    void _moveSelect(Button btn)
    {
        // Mirrors the movement branch of _updateMainMenu for pointer input, but uses a strict 0.25
        // comparison; it does not advance timer itself and relies on _updateMainMenu to do so.
        if (selectBtn != btn)
        {
            selectBtn = btn;

            Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

            Conf_Game.E_SCENE selectMenu = selectBtn.GetComponent<PS_MainMenuBtn>().TransitionScene;

            guide.setText(selectMenu);

            timer = 0f;
        }
        else if (0.25f < timer)
        {
            guide.playChangeMenu();
        }
    }



    //---------------------------------------------
    /// <summary>部屋準備</summary>
    //---------------------------------------------
    public void init(MainMenu scene)
    {
        mode = E_MODE.MAIN_MENU;
        this.scene = scene;
        timer = 0f;
        currentOpenParts = null;
        notPosMsg.SetActive(false);

        Conf_Game.E_SCENE lastSelected = Singleton<GameData>.Instance.LastSelectedMainMenuBtn;
        // A menu button whose TransitionScene equals the saved value must exist, since the result
        // is used without a null check.
        PS_MainMenuBtn last = menuBtns.Where(x => x.TransitionScene == lastSelected).FirstOrDefault();
        selectBtn = last.GetComponent<Button>();
        selectBtn.Select();

        // The room always reads house data slot 0.
        U_HOUSE userHouse = Singleton<GameData>.Instance.HouseData.getHouseData(0);

        // checkLv must run before checkColor because checkColor reads the currentLv that checkLv
        // sets.
        checkLv();
        checkColor(userHouse);
        maskOpenFurniture.hiddenMask();

        charaArrangement.init();
        // Cleared after the parts are set up, so main-menu mode holds no current level.
        currentLv = null;
        poster.init();
        guide.init();
    }

    //---------------------------------------------
    /// <summary>チュートリアル準備</summary>
    //---------------------------------------------
    public void initTutorial(MainMenu scene)
    {
        mode = E_MODE.TUTORIAL;
        this.scene = scene;

        // Lv and currentLv are set here and then set again from the same save value inside
        // checkLv.
        Lv = Singleton<GameData>.Instance.CommonData.getHouseLv();
        currentLv = upgradeSteps[Lv];

        notPosMsg.SetActive(false);

        U_HOUSE userHouse = Singleton<GameData>.Instance.HouseData.getHouseData(0);

        checkLv();
        checkColor(userHouse);
        maskOpenFurniture.hiddenMask();

        currentLv = null;
        poster.init();
        // With isAnimPlay true, the guide is hidden through its hide animation rather than by
        // deactivating it.
        setActiveMenuGuide(false, true);
    }

    //---------------------------------------------
    /// <summary>衣装変更準備</summary>
    //---------------------------------------------
    public void initPreview(Transform parent)
    {
        mode = E_MODE.PREVIEW;
        notPosMsg.SetActive(false);

        // The room is reparented under the preview parent, centred and shrunk to 0.7 scale.
        transform.SetParent(parent);

        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one * 0.7f;

        Lv = Singleton<GameData>.Instance.CommonData.getHouseLv();
        currentLv = upgradeSteps[Lv];

        U_HOUSE userHouse = Singleton<GameData>.Instance.HouseData.getHouseData(0);
        checkLv();
        checkColor(userHouse);
        // When selectPartsIdx is still 0, no deselect happens and part 0 is selected; otherwise
        // the old part is deselected first.
        changeSelect(0, true);
        maskOpenFurniture.hiddenMask();
        poster.init();
        guide.gameObject.SetActive(false);
    }

    //---------------------------------------------
    /// <summary>シーンシーケンス</summary>
    //---------------------------------------------
    public void update()
    {
        switch (mode)
        {
            case E_MODE.MAIN_MENU:  _updateMainMenu();      break;
            case E_MODE.LEVEL_UP:   _updateLevelUp();       break;
        }
    }

    //---------------------------------------------
    /// <summary>シーンシーケンス初回処理</summary>
    //---------------------------------------------
    public void startScene()
    {
        // Only the main menu starts characters and sets the guide text.
        if (mode != E_MODE.MAIN_MENU) return;

        charaArrangement.startScene();

        Conf_Game.E_SCENE selectMenu = selectBtn.GetComponent<PS_MainMenuBtn>().TransitionScene;
        Conf_Game.E_SCENE last = Singleton<GameData>.Instance.LastSelectedMainMenuBtn;
        // Matches when init found the saved button, since init selected that button.
        if (selectMenu == last)
        {
            guide.setText(last);
        }
                
    }

    //---------------------------------------------
    /// <summary>キャラクターを切り替える(ローテーション中)</summary>
    //---------------------------------------------
    public void changeScene()
    {
        if (mode != E_MODE.MAIN_MENU)  return;
        charaArrangement.changeScene();
    }

    //---------------------------------------------
    /// <summary>キャラクターを更新する</summary>
    //---------------------------------------------
    public void updateChara()
    {
        if (mode != E_MODE.MAIN_MENU) return;
        charaArrangement.update();
    }
    
    //---------------------------------------------
    /// <summary>メニュー選択を移動する</summary>
    //---------------------------------------------
    public void changeSelect(int target,bool isGet)
    {
        //解放されているかを表示
        notPosMsg.SetActive(!isGet);
        //プレビュー中の場合、選択されていたパーツを未選択状態に戻す
        if (target != selectPartsIdx)
        {
            // Example: with selectPartsIdx 2, changeSelect(4,false) deselects part 2, shows the
            // message and keeps the index at 2; changeSelect(4,true) deselects 2, then selects
            // part 4 and stores 4.
            currentLv.parts[selectPartsIdx].onDeselect();

            //解放されていない場合は選択状態にしない。
            if (!isGet) return;
        }

        selectPartsIdx = target;
        // When target equals the current index, the same part is selected again even if isGet is
        // false.
        currentLv.parts[selectPartsIdx].onSelect();
    }

    //---------------------------------------------
    /// <summary>建物強化状態を確認</summary>
    //---------------------------------------------
    public void checkLv()
    {
        // Every part of the current level is initialised with true before any colour is applied.
        Lv = Singleton<GameData>.Instance.CommonData.getHouseLv();
        currentLv = upgradeSteps[Lv];
        for (int i = 0; i < currentLv.parts.Length; i++)
        {
            currentLv.parts[i].init(true);
        }
    }

    //---------------------------------------------
    /// <summary>セーブデータからパーツの色変更</summary>
    //---------------------------------------------
    public void checkColor(U_HOUSE houseData)
    {
        for (int i = 0; i < currentLv.parts.Length; i++)
        {
            PS_RoomParts.E_PARTS checkType = currentLv.parts[i].Parts;
            int type = houseData.getType(checkType);
            // A saved type of 0 leaves the part as init left it.
            if (type != 0)
            {
                // The saved-data path passes false to setType, while the preview path passes true.
                currentLv.parts[i].setType(type,false);
            }
        }

        for (int i = 0; i < menuBtns.Length; i++)
        {
            // Menu button outlines are refreshed after the parts' types are set.
            menuBtns[i].setUpOutLine();
        }
    }

    //---------------------------------------------
    /// <summary>5曲クリアして建物強化時に呼ぶ</summary>
    //---------------------------------------------
    public void levelUp()
    {
        Lv = Singleton<GameData>.Instance.CommonData.getHouseLv();
        currentLv = upgradeSteps[Lv];
        // The last part of the new level is the one revealed, so that level's parts array must not
        // be empty.
        currentOpenParts = currentLv.parts.Last();
        currentOpenParts.init(true);
        // open starts the reveal; _updateLevelUp ends the mode when IsDuringOpen turns false.
        currentOpenParts.open();
        charaArrangement.setActiveCharacter(false);
        // The mask is shaped to the type of the part being opened.
        maskOpenFurniture.showMask(currentOpenParts.Parts);
        mode = E_MODE.LEVEL_UP;
    }

    //---------------------------------------------
    /// <summary>プレビューしている家具の見た目を変える</summary>
    //---------------------------------------------
    public void setSelectFurniturePreviewType(int type)
    {
        // Changes only the look for preview; setSelectFurnitureSaveDataType restores the saved
        // look afterwards.
        currentLv.parts[selectPartsIdx].setType(type, true);
    }

    //---------------------------------------------
    /// <summary>選択している家具のアニメーション状態の変更</summary>
    //---------------------------------------------
    public void changeSelectAnim(bool isPlayAnim)
    {
        PS_RoomParts part = currentLv.parts[selectPartsIdx];
        if (isPlayAnim)
        {
            part.onSelect();
        }
        else
        {
            part.onDeselect();
        }
    }

    //---------------------------------------------
    /// <summary>選択している家具のSaveデータのタイプで見た目を変える</summary>
    //---------------------------------------------
    public void setSelectFurnitureSaveDataType()
    {
        U_HOUSE userHouse = Singleton<GameData>.Instance.HouseData.getHouseData(0);
        PS_RoomParts.E_PARTS checkType = currentLv.parts[selectPartsIdx].Parts;
        int type = userHouse.getType(checkType);
        // Unlike checkColor, this applies the saved type even when it is 0.
        currentLv.parts[selectPartsIdx].setType(type, false);
    }

    //---------------------------------------------
    /// <summary>選択している家具のSaveデータの見た目を変える</summary>
    //---------------------------------------------
    public void setData(int type)
    {
        //---家具
        PS_RoomParts.E_PARTS checkType = currentLv.parts[selectPartsIdx].Parts;
        U_HOUSE userHouse = Singleton<GameData>.Instance.HouseData.getHouseData(0);
        int currentType = userHouse.getType(checkType);
        //未選択で現在と同じ家具の場合、保存はしない
        if (type != currentType)
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeFurniture", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            // Only the house data object is changed here; the part's look is left as the preview
            // set it.
            userHouse.setType(checkType, type);
        }
        //現在と同じ家具
        else
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Check", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        }
    }

    //---------------------------------------------
    /// <summary>帰るシーンのボタンガイド表示。非表示</summary>
    //---------------------------------------------
    public void setActiveMenuGuide(bool isActive,bool isAnimPlay = true)
    {
        // With isAnimPlay set, the guide's animations show or hide the menu; without it, the guide
        // object is toggled directly.
        if (isAnimPlay)
        {
            if (isActive)
            {
                guide.showMenu();
            }
            else
            {
                guide.hideMenu();
            }
        }
        else
        {
            guide.gameObject.SetActive(isActive);
        }
         

    }
    //---------------------------------------------
    /// <summary>解放</summary>
    //---------------------------------------------
    public void release()
    {
        // Nothing is released outside the main menu, matching the other mode-gated methods.
        if (mode != E_MODE.MAIN_MENU) return;
        
        //キャラクター解放
        charaArrangement.releaseChara();

        //ボタン解放
        for (int i = 0; i < menuBtns.Length; i++)
        {
            menuBtns[i].release();
        }

        // The SE_ChangeChara clip is unloaded from the audio manager.
        Singleton<GS_AudioMng>.Instance.unloadAudioClip("SE_ChangeChara");
    }

    //---------------------------------------------
    /// <summary>キャラクターの非/表示処理</summary>
    //---------------------------------------------
    public void setActiveChara(bool isActive)
    {
        if (isActive)
        {
            // Showing is delayed by 0.5 s through Invoke, while hiding happens at once.
            Invoke("_displayChara", 0.5f);
        }
        else
        {
            charaArrangement.setActiveCharacter(false);
        }
    }

    //---------------------------------------------
    /// <summary>背景キャラクターのアニメーションを止める</summary>
    //---------------------------------------------
    public void pauseCharaAnim()
    {
        if (mode != E_MODE.MAIN_MENU) return;
        charaArrangement.pauseChara();
    }

    //---------------------------------------------
    /// <summary>背景キャラクターのアニメーションを動かす</summary>
    //---------------------------------------------
    public void restartCharaAnim()
    {
        if (mode != E_MODE.MAIN_MENU) return;
        charaArrangement.restartChara();
    }

    //---------------------------------------------
    /// <summary>キャンバス全体のレイキャストの有効/無効</summary>
    //---------------------------------------------
    public void setEnable(bool bEnable)
    {
        // Both raycasters are toggled together; the Room_Back one also gates the per-frame
        // re-select in Update.
        transform.Find("Canvas/MenuBtns/Room_Back").GetComponent<GraphicRaycaster>().enabled = bEnable;
        transform.Find("Canvas/MenuBtns/Room_Center").GetComponent<GraphicRaycaster>().enabled = bEnable;
    }

    //---------------------------------------------
    /// <summary>メニューボタン決定処理</summary>
    //---------------------------------------------
    public void decision()
    {
        _changeSelectScene();
    }

    //---------------------------------------------
    /// <summary>ポインターが乗った際にカーソルが動くように処理する</summary>
    //---------------------------------------------
    public void onEnter(GameObject go, PointerEventData eventData)
    {
        pointerEnter = go.GetComponent<Button>();

        // When a press is already in progress, the entered button is made ineligible for the click
        // and the cursor is not moved.
        if (eventData.pointerClick != null)
        {
            eventData.eligibleForClick = false;
            return;
        }

        string name = go.name;
        // Only these six menu buttons move the cursor on hover.
        if (name == "Btn_CharaMenu" || 
            name == "Btn_DataMenu" ||
            name == "Btn_Music" ||
            name == "Btn_StageSelect" ||
            name == "Btn_StageSelectSp" ||
            name == "Btn_HouseSetting")
        {
            _moveSelect(go.GetComponent<Button>());
        }
    }

    //---------------------------------------------
    /// <summary>ポインターが離れた際にカーソルを戻す処理</summary>
    //---------------------------------------------
    public void onExit(GameObject go, PointerEventData eventData)
    {
        pointerEnter = null;
    }

    //---------------------------------------------
    /// <summary>ポインターが離れた際にカーソルを移す処理</summary>
    //---------------------------------------------
    public void onUp(GameObject go, PointerEventData eventData)
    {
        if (pointerEnter == null) return;
        // Releasing over the pressed button itself leaves the cursor alone; releasing elsewhere
        // moves it to the hovered button.
        if (go == pointerEnter.gameObject) return;

        _moveSelect(pointerEnter);
    }

    //---------------------------------------------
    /// <summary>ボタンの押下処理</summary>
    //---------------------------------------------
    public void onClick(GameObject go)
    {
        string name = go.name;

        switch (name)
        {
            case "Btn_CharaMenu":
            case "Btn_DataMenu":
            case "Btn_Music":
            case "Btn_StageSelect":
            case "Btn_StageSelectSp":
            case "Btn_HouseSetting":
            
                // Records the scene of selectBtn, not of the clicked object, then presses the
                // clicked button and disables the raycasters to block further input.
                Singleton<GameData>.Instance.LastSelectedMainMenuBtn = selectBtn.GetComponent<PS_MainMenuBtn>().TransitionScene;
                go.GetComponent<PS_MainMenuBtn>().onButtonDown();
                setEnable(false);
                break;

            case "Option":
                // Opens settings the same way as the START key, then disables input.
                _gotoSettings();
                setEnable(false);
                break;
        }
    }

}
