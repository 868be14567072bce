/*
 * Runs a poster-selection scene. It builds a paged grid of illustration buttons, moves a cursor
 * over them with pad input or the pointer, previews the selected illustration, and writes the
 * chosen illustration id as the poster type of house slot 0. Awake sets the SETUP phase. Start
 * loads assets and builds every button before the first Update. Update then steps through SETUP,
 * FADE_IN, PLAY and FADE_OUT, and each phase method sets the next phase itself. The buttons list,
 * btnSelect and loadedIllustKeys are shared by all of these steps, and the keys in
 * loadedIllustKeys are released in FADE_OUT just before the scene change is requested.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// ポスター持ち替え画面 
/// </summary>
public class Poster : SceneBase
{
    /// <summary>
    /// 遷移フェーズ
    /// </summary>
    private enum E_PHASE
    {
        /// <summary>
        /// Update handles no case for NONE or MAX, so setting NONE after the scene change stops all
        /// per-frame work.
        /// </summary>
        NONE,
        SETUP,
        FADE_IN,
        PLAY,
        FADE_OUT,
        MAX
    }

    [SerializeField] private PS_PosterPreview preview;
    [SerializeField] private PS_SettingPosterData settingData;
    [SerializeField] private PS_PageScrollLoop scroll;
    [SerializeField] private PS_PageNum pageNum;
    [SerializeField] private PS_BtnGuideController btnGuideController = null;
    [SerializeField] private PS_PageArrow arrow = null;

    /// <summary>
    /// Holds the buttons in page order, including the empty padding buttons added by _generatePage,
    /// so index / maxPagePoster is a button's page and index % maxPagePoster is its slot on that
    /// page.
    /// </summary>
    private List<PS_BtnChangePoster> buttons = null;    // ポスターボタン一覧
    /// <summary>
    /// Acts as the cursor. PLAY input, paging and preview all dereference it, so it must be
    /// non-null from the end of _generatePage onward.
    /// </summary>
    private Button btnSelect = null;                    // 選択中のボタン
    /// <summary>
    /// Addressable keys that are released on fade-out: "OtherIllustIcon" plus each owned
    /// illustration id that has been previewed. The Contains check in _changePreview keeps
    /// duplicates out.
    /// </summary>
    private List<string> loadedIllustKeys = null;
    /// <summary>
    /// Set by onEnter, cleared by onExit, and read by onPointerUp to learn which button the pointer
    /// is over.
    /// </summary>
    private Button pointerEnter = null;
    private int maxPagePoster = 0;
    private string bgmKey = null;
    /// <summary>
    /// Scratch builder for asset keys shared by the setup methods, which clear it after use.
    /// _generatePage sets it to null, so those setup methods cannot run again after page
    /// generation.
    /// </summary>
    private StringBuilder sbKey = null;

    /// <summary>
    /// Needed only while _generatePage builds buttons, and cleared at its end.
    /// </summary>
    private GameObject prefBtn = null;                  // ボタンプレハブ

    private E_PHASE ePhase = E_PHASE.NONE;              // フェーズ
    private Conf_Game.E_SCENE eNextScene = Conf_Game.E_SCENE.NONE;

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Awake()
    {
        this.setup();
        this.setBgCanvas();
        this.setUiCanvas();

        // フェーズ初期化
        this.ePhase = E_PHASE.SETUP;
        // Only _updateFadeOut reads this target, so leaving always goes to the item menu.
        this.eNextScene = Conf_Game.E_SCENE.ITEM_MENU;

        this.bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.POSTER);

        // Twelve buttons per page, matching the 4 columns by 3 rows that _setBtnNav is hard-coded
        // for.
        this.maxPagePoster = 12;

        // リストの生成
        this.buttons = new List<PS_BtnChangePoster>();

        this.sbKey = new StringBuilder();

        // Sets only the initial capacity; the list grows past 60 if needed.
        this.loadedIllustKeys = new List<string>(60);
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Start()
    {
        // ラベルのロード
        SingletonMono<GS_AddressablesMng>.Instance.loadLabel("Poster");

        // Must be loaded before _generatePage, because _setupPageIllust reads this atlas directly.
        // The other atlases are loaded inside their own setup methods.
        SingletonMono<GS_AddressablesMng>.Instance.load("CharaIllustIcon");

        // bgmのロード
        Singleton<GS_AudioMng>.Instance.loadAudioClip(bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME);

        this.btnGuideController.init();

        // Builds the buttons in Start so they exist before the first Update runs _updateSetup and
        // its coroutine, which index into the list.
        this._generatePage();
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        switch (this.ePhase)
        {
            case E_PHASE.SETUP:
                this._updateSetup();
                break;
            case E_PHASE.FADE_IN:
                this._updateFadeIn();
                break;
            case E_PHASE.PLAY:
                this._updatePlay();
                break;
            case E_PHASE.FADE_OUT:
                this._updateFadeOut();
                break;
        }
    }


    /// <summary>
    /// 設定の更新
    /// </summary>
    private void _updateSetup()
    {
        // The coroutine resumes at end of frame, after _setSettingPosterData and the fade-in start
        // below, which therefore run first on the same frame.
        StartCoroutine(this.coDelaySetup());

        this._setSettingPosterData();

        SingletonMono<GS_FadeMng>.Instance.startFadeIn();

        // フェーズ更新
        this.ePhase = E_PHASE.FADE_IN;
    }

    /// <summary>
    /// フェードインの更新
    /// </summary>
    private void _updateFadeIn()
    {
        // フェード演出中なら終了
        if (SingletonMono<GS_FadeMng>.Instance.isFade() == true)
        {
            return;
        }

        // BGMの再生
        if (Singleton<GS_AudioMng>.Instance.isPlayBgm() == false)
        {
            Singleton<GS_AudioMng>.Instance.playBGM(this.bgmKey, true);
        }

        this.btnGuideController.IsPlayAnim = true;

        // フェーズ更新
        this.ePhase = E_PHASE.PLAY;
    }

    /// <summary>
    /// プレイ中の更新
    /// </summary>
    private void _updatePlay()
    {
        // Reads the input type once per frame and passes it to each key check. The else-if chain
        // allows only one action per frame: confirm first, then cancel, then page left, then page
        // right, and cursor movement only when none of these was pressed.
        GS_Input.E_TYPE eType = GameInput.getInputType();

        this.btnGuideController.update();

        // ボタン決定
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, eType))
        {
            // Plays the button's click animation before its onClick listeners run.
            this.btnSelect.GetComponent<Animator>().SetTrigger("Click");

            this._pressSelectButton();
        }
        // ボタンキャンセル
        else if (GameInput.getCancelKey() == true)
        {
            this._backToItemMenu();
        }
        // ページ切り替え Left
        else if (GameInput.getKeyDown(GS_Input.E_KEY.L1, eType))
        {
            this._scrollPage(false);
        }
        // ページ切り替え Right
        else if (GameInput.getKeyDown(GS_Input.E_KEY.R1, eType))
        {
            this._scrollPage(true);
        }
        // カーソルの移動
        else
        {
            Button btnMove = null;

            // When no move happens, the returned button equals btnSelect and nothing below runs,
            // so the sound and preview refresh only on an actual change.
            GameMaster.navigateButtonRepeat(eType, this.btnSelect, out btnMove);

            // プレビュー切り替え
            if (btnMove != this.btnSelect)
            {
                this.btnSelect = btnMove;

                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", audioType: GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

                // The page number comes from the scroll position, not from the selected button's
                // index.
                this.pageNum.setCurrentPage(this.scroll.CurrentPage + 1);

                this._changePreview();
            }
        }

        // Advances the scroll every PLAY frame, after input has been handled.
        this.scroll.update();
    }

    /// <summary>
    /// フェードアウトの更新
    /// </summary>
    private void _updateFadeOut()
    {
        // フェード演出中なら終了
        if (SingletonMono<GS_FadeMng>.Instance.isFade() == true)
        {
            // Release and scene change wait until the fade-out has fully covered the screen.
            return;
        }

        // ラベルのアンロード
        SingletonMono<GS_AddressablesMng>.Instance.releaseLabel("Poster");

        SingletonMono<GS_AddressablesMng>.Instance.release("CharaIllustIcon");

        // Persists house data here, because _onButtonEvent only changes the poster type in memory.
        Singleton<GameData>.Instance.saveData(GameData.E_DATA.U_HOUSE);

        int count = this.loadedIllustKeys.Count;
        for (int i = 0; i < count; i++) 
        {
            string key = this.loadedIllustKeys[i];

            SingletonMono<GS_AddressablesMng>.Instance.release(key);
        }

        // マスターに通知
        Singleton<GameMain>.Instance.changeScene(this.eNextScene);
        // Setting NONE makes the releases and changeScene run exactly once.
        this.ePhase = E_PHASE.NONE;
    }


    /// <summary>
    /// ページ生成
    /// </summary>
    private void _generatePage()
    {
        // ボタンプレハブの取得
        this.prefBtn = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_ChangePoster") as GameObject;

        // The call order fixes the button order: two title buttons, the character buttons, SP1 to
        // SP33, then the all-clear button. The all-clear step must follow _setupMainVisual, which
        // loads the atlas it uses.
        this._setupMainVisual();

        this._setupPageIllust();

        this._setupSpIllust();

        this._setupAllClearIllust();

        this.scroll.init();

        var prefPoster = SingletonMono<GS_AddressablesMng>.Instance.getData("PagePoster") as GameObject;

        Transform trsPage = null;

        // Rounds up to whole pages. For example, 40 buttons give ceil(40/12) = 4 pages, which are
        // padded to 48 slots below.
        int pageCount = (int)Mathf.Ceil((float)this.buttons.Count / (float)this.maxPagePoster);

        int i = 0;

        for (; i < this.buttons.Count; ++i)
        {
            // Creates a new page at every twelfth index and keeps parenting the following buttons
            // to it until the next page begins.
            if (i % this.maxPagePoster == 0)
            {
                trsPage = Instantiate(prefPoster).transform;

                this.scroll.addItem(trsPage.GetComponent<PS_LoopScrollItem>());
            }

            this.buttons[i].transform.SetParent(trsPage.transform, false);
        }

        #region 空ボタン
        // Continues from where the first loop stopped and fills the last page with empty buttons.
        // This keeps every page at exactly 12 entries, so the fixed offsets in _setBtnNav never
        // index past the list.
        if (i != pageCount * this.maxPagePoster)
        {
            for (; i < pageCount * this.maxPagePoster; i++)
            {
                var btn = Instantiate(this.prefBtn).GetComponent<PS_BtnChangePoster>();

                btn.transform.SetParent(trsPage, false);
                btn.initEmpty();
                this.buttons.Add(btn);
            }
        }
        #endregion

        // ページ数とボタンナビゲーションの設定
        this.pageNum.init(1, pageCount);

        // The switch in _setBtnNav encodes a 4x3 layout, so these arguments must stay 12, 4 and 3.
        this._setBtnNav(this.buttons, this.maxPagePoster, 4, 3);

        for (int j = 0; j < this.buttons.Count; j++) 
        {
            this.buttons[j].navigationOptimization();
        }

        // Starts on the first button. coDelaySetup later moves the cursor to the saved poster when
        // a button matches it.
        this.btnSelect = this.buttons[0].Btn;
        this.btnSelect.Select();

        this.prefBtn = null;
        this.sbKey = null;
    }

    /// <summary>
    /// Builds the two title buttons from the "OtherIllustIcon" atlas, which is loaded here and
    /// recorded for release. The first is passed true and is always obtained; the second checks
    /// save data.
    /// </summary>
    private void _setupMainVisual()
    {
        SingletonMono<GS_AddressablesMng>.Instance.load("OtherIllustIcon");
        this.loadedIllustKeys.Add("OtherIllustIcon");

        var atlasIcon = SingletonMono<GS_AddressablesMng>.Instance.getData("OtherIllustIcon") as SpriteAtlas;

        this.sbKey.Append("Illust_Title_1");
        Sprite spIcon = GX_Sprite.getSprite(atlasIcon, this.sbKey.ToString());
        var btnMain_1 = Instantiate(this.prefBtn).GetComponent<PS_BtnChangePoster>();
        // The key string is both the sprite name and the IllustId that save data, the preview and
        // poster matching compare against.
        btnMain_1.init(true, spIcon, this._onButtonEvent, this.sbKey.ToString());
        btnMain_1.name = this.prefBtn.name;
        // Pointer listeners are added only when CP_ButtonEx is present. Each lambda captures its
        // own button, so the handlers receive that object rather than the event's go argument.
        if (btnMain_1.GetComponent<CP_ButtonEx>())
        {
            btnMain_1.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onEnter(btnMain_1.gameObject, pointer);
            });
            btnMain_1.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onExit(btnMain_1.gameObject, pointer);
            });
            btnMain_1.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onPointerUp(btnMain_1.gameObject, pointer);
            });
        }

        this.buttons.Add(btnMain_1);

        // Clears the builder so the next key does not start with the previous one.
        this.sbKey.Clear();

        this.sbKey.Append("Illust_Title_2");
        spIcon = GX_Sprite.getSprite(atlasIcon, this.sbKey.ToString());
        bool isGetMain2 = Singleton<GameData>.Instance.IllustSaveData.isGet(this.sbKey.ToString());
        var btnMain_2 = Instantiate(this.prefBtn).GetComponent<PS_BtnChangePoster>();
        btnMain_2.init(isGetMain2, spIcon, this._onButtonEvent, this.sbKey.ToString());
        btnMain_2.name = this.prefBtn.name;
        if (btnMain_2.GetComponent<CP_ButtonEx>())
        {
            btnMain_2.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onEnter(btnMain_2.gameObject, pointer);
            });
            btnMain_2.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onExit(btnMain_2.gameObject, pointer);
            });
            btnMain_2.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onPointerUp(btnMain_2.gameObject, pointer);
            });
        }

        this.buttons.Add(btnMain_2);

        this.sbKey.Clear();
    }

    private void _setupPageIllust()
    {
        var atlasIcon = SingletonMono<GS_AddressablesMng>.Instance.getData("CharaIllustIcon") as SpriteAtlas;

        // Walks the enum by its integer value, from MIKU up to values below 7.
        for (GameDef.E_CHARA id = GameDef.E_CHARA.MIKU; (int)id < 7; ++id)
        {
            // Formats the numeric enum value, so a value of 3 yields "CharaIllust_3".
            this.sbKey.AppendFormat("CharaIllust_{0}", (int)id);
            bool isHas = Singleton<GameData>.Instance.IllustSaveData.isGet(this.sbKey.ToString());
            var btnIllust = Instantiate(this.prefBtn).GetComponent<PS_BtnChangePoster>();

            Sprite spIcon = GX_Sprite.getSprite(atlasIcon, this.sbKey.ToString());
            btnIllust.init(isHas, spIcon, this._onButtonEvent, this.sbKey.ToString());

            btnIllust.name = this.prefBtn.name;
            if (btnIllust.GetComponent<CP_ButtonEx>())
            {
                btnIllust.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData pointer) =>
                {
                    this.onEnter(btnIllust.gameObject, pointer);
                });
                btnIllust.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData pointer) =>
                {
                    this.onExit(btnIllust.gameObject, pointer);
                });
                btnIllust.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData pointer) =>
                {
                    this.onPointerUp(btnIllust.gameObject, pointer);
                });
            }

            this.buttons.Add(btnIllust);

            this.sbKey.Clear();
        }
    }

    /// <summary>
    /// SPイラストボタンの生成
    /// </summary>
    private void _setupSpIllust()
    {
        SingletonMono<GS_AddressablesMng>.Instance.load("SpIllustIcon");
        var atlasIcon = SingletonMono<GS_AddressablesMng>.Instance.getData("SpIllustIcon") as SpriteAtlas;

        // The loop is inclusive of 33, so it produces "Illust_SP1" through "Illust_SP33" in that
        // order.
        for (int i = 1; i <= 33; i++)
        {
            this._generateSpIllustBtn("SP" + i, atlasIcon); 
        }
    }

    /// <summary>
    /// SP系ステージのイラストボタンを生成します
    /// </summary>
    /// <param name="stageId"></param>
    private void _generateSpIllustBtn(string stageId, SpriteAtlas atlasIcon)
    {
        // Clears first so that leftover text from an earlier caller cannot prefix the key.
        this.sbKey.Clear();
        this.sbKey.Append("Illust_" + stageId);

        bool isHas = Singleton<GameData>.Instance.IllustSaveData.isGet(this.sbKey.ToString());
        Sprite spIcon = GX_Sprite.getSprite(atlasIcon, this.sbKey.ToString());
        var btnIllust = Instantiate(this.prefBtn).GetComponent<PS_BtnChangePoster>();
        btnIllust.init(isHas, spIcon, this._onButtonEvent, this.sbKey.ToString());

        btnIllust.name = this.prefBtn.name;
        if (btnIllust.GetComponent<CP_ButtonEx>())
        {
            btnIllust.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onEnter(btnIllust.gameObject, pointer);
            });
            btnIllust.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onExit(btnIllust.gameObject, pointer);
            });
            btnIllust.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onPointerUp(btnIllust.gameObject, pointer);
            });
        }

        this.buttons.Add(btnIllust);

        this.sbKey.Clear();

    }
    
    /// <summary>
    /// 全クリ記念ボタンの生成
    /// </summary>
    private void _setupAllClearIllust()
    {
        // The builder is not cleared afterward; _generatePage sets it to null right after the
        // setup calls.
        this.sbKey.Append("Illust_AllClear");
        Sprite spIcon = GX_Sprite.getSprite(SingletonMono<GS_AddressablesMng>.Instance.getData("OtherIllustIcon") as SpriteAtlas, this.sbKey.ToString());
        bool isHas = Singleton<GameData>.Instance.IllustSaveData.isGet(this.sbKey.ToString());
        var btnIllust = Instantiate(this.prefBtn).GetComponent<PS_BtnChangePoster>();
        btnIllust.init(isHas, spIcon, this._onButtonEvent, this.sbKey.ToString());
        btnIllust.name = this.prefBtn.name;
        if (btnIllust.GetComponent<CP_ButtonEx>())
        {
            btnIllust.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onEnter(btnIllust.gameObject, pointer);
            });
            btnIllust.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onExit(btnIllust.gameObject, pointer);
            });
            btnIllust.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData pointer) =>
            {
                this.onPointerUp(btnIllust.gameObject, pointer);
            });
        }

        this.buttons.Add(btnIllust);
    }

    /// <summary>
    /// ボタンのナビゲーションの設定
    /// </summary>
    private void _setBtnNav(List<PS_BtnChangePoster> btns, int inPageBtnCount, int inPageColCount, int inPageRowCount)
    {
        int setCount = 0;

        // The distance from a top-row slot to the bottom-row slot in the same column: 4 * (3 - 1)
        // = 8. Up from the top row and down from the bottom row use it to wrap within the column.
        int colCountMax = inPageColCount * (inPageRowCount - 1);
        for (int i = 0; i < btns.Count; i++)
        {
            var nav = new Navigation();
            nav.mode = Navigation.Mode.Explicit;

            // The slot within the page picks the neighbours. Slots 0–3 are the top row, 4–7 the
            // middle row and 8–11 the bottom row. Left and right wrap within the row, and up and
            // down wrap within the column, all on the same page. For example, i = 13 (slot 1) gets
            // left 12, right 14, down 17 and up 21.
            switch (i % inPageBtnCount)
            {
                // Leftmost top slot: moving left wraps to i + 3, the rightmost slot of the same
                // row.
                case 0:
                    // 右のボタン
                    nav.selectOnRight = btns[i + 1].Btn;

                    // 下のボタン
                    nav.selectOnDown = btns[i + inPageColCount].Btn;

                    // 上のボタン
                    nav.selectOnUp = btns[i + colCountMax].Btn;

                    // 左のボタン
                    nav.selectOnLeft = btns[i + (inPageColCount - 1)].Btn;

                    break;
                case 1:
                case 2:
                    // 左のボタン
                    nav.selectOnLeft = btns[i - 1].Btn;

                    // 右のボタン
                    nav.selectOnRight = btns[i + 1].Btn;

                    // 下のボタン
                    nav.selectOnDown = btns[i + inPageColCount].Btn;

                    // 上のボタン
                    nav.selectOnUp = btns[i + colCountMax].Btn;

                    break;
                // Rightmost slot: moving right wraps back by 3 to the row's first slot.
                case 3:
                    // 左のボタン
                    nav.selectOnLeft = btns[i - 1].Btn;

                    // 下のボタン
                    nav.selectOnDown = btns[i + inPageColCount].Btn;

                    // 上のボタン
                    nav.selectOnUp = btns[i + colCountMax].Btn;

                    // 右のボタン
                    nav.selectOnRight = btns[i - (inPageColCount - 1)].Btn;

                    break;
                case 4:
                    // 右のボタン
                    nav.selectOnRight = btns[i + 1].Btn;

                    // 上のボタン
                    nav.selectOnUp = btns[i - inPageColCount].Btn;

                    // 下のボタン
                    nav.selectOnDown = btns[i + inPageColCount].Btn;

                    // 左のボタン
                    nav.selectOnLeft = btns[i + (inPageColCount - 1)].Btn;
                    break;
                case 5:
                case 6:
                    // 右のボタン
                    nav.selectOnRight = btns[i + 1].Btn;

                    // 左のボタン
                    nav.selectOnLeft = btns[i - 1].Btn;

                    // 上のボタン
                    nav.selectOnUp = btns[i - inPageColCount].Btn;

                    // 下のボタン
                    nav.selectOnDown = btns[i + inPageColCount].Btn;
                    break;
                case 7:
                    // 左のボタン
                    nav.selectOnLeft = btns[i - 1].Btn;

                    // 上のボタン
                    nav.selectOnUp = btns[i - inPageColCount].Btn;

                    // 下のボタン
                    nav.selectOnDown = btns[i + inPageColCount].Btn;

                    // 右のボタン
                    nav.selectOnRight = btns[i - (inPageColCount - 1)].Btn;
                    break;
                // Bottom row: moving down goes back by colCountMax to the top slot of the same
                // column.
                case 8:
                    // 右のボタン
                    nav.selectOnRight = btns[i + 1].Btn;

                    // 上のボタン
                    nav.selectOnUp = btns[i - inPageColCount].Btn;

                    // 下のボタン
                    nav.selectOnDown = btns[i - colCountMax].Btn;

                    // 左のボタン
                    nav.selectOnLeft = btns[i + (inPageColCount - 1)].Btn;
                    break;
                case 9:
                case 10:
                    // 右のボタン
                    nav.selectOnRight = btns[i + 1].Btn;

                    // 左のボタン
                    nav.selectOnLeft = btns[i - 1].Btn;

                    // 上のボタン
                    nav.selectOnUp = btns[i - inPageColCount].Btn;

                    // 下のボタン
                    nav.selectOnDown = btns[i - colCountMax].Btn;
                    break;
                case 11:
                    // 左のボタン
                    nav.selectOnLeft = btns[i - 1].Btn;

                    // 上のボタン
                    nav.selectOnUp = btns[i - inPageColCount].Btn;

                    // 下のボタン
                    nav.selectOnDown = btns[i - colCountMax].Btn;

                    // 右のボタン
                    nav.selectOnRight = btns[i - (inPageColCount - 1)].Btn;
                    break;
            }

            btns[i].setNavigation(nav);

            if( (i + 1) % inPageBtnCount == 0 )
            {
                setCount++;
            }
        }
    }

    private IEnumerator coDelaySetup()
    {
        // Runs at end of frame, after _updateSetup has finished.
        yield return new WaitForEndOfFrame();

        // House slot 0 holds the saved poster's illustration id.
        string _selectedIllustId = Singleton<GameData>.Instance.HouseData.getHouseData(0).getPosterType();

        // With no match, btnSelect keeps the first button set in _generatePage.
        var findBtn = this.buttons.Where(x => x.IllustId == _selectedIllustId).FirstOrDefault();

        if (findBtn != null)
        {
            this.btnSelect = findBtn.Btn;
        }

        int _idx = this.buttons.IndexOf(this.btnSelect.GetComponent<PS_BtnChangePoster>());

        // Integer division gives a zero-based page. For example, index 26 gives page 2, which is
        // shown as 3.
        int _page = _idx / this.maxPagePoster;

        this.scroll.setStartPage(_page);
        this.pageNum.setCurrentPage(_page + 1);
        yield return new WaitForEndOfFrame();

        this.btnSelect.Select();

        // _idx refers to the saved poster's button when one matched, otherwise to the first
        // button.
        this.buttons[_idx].showSettingUi();

        this._changePreview();
    }
    
    /// <summary>
    /// 設定されているポスター情報をセットします
    /// </summary>
    private void _setSettingPosterData()
    {
        // Runs on the SETUP frame itself, before the coroutine resumes, using the same lookup as
        // coDelaySetup.
        string _posterId = Singleton<GameData>.Instance.HouseData.getHouseData(0).getPosterType();

        var setBtn = this.buttons.Where(x => x.IllustId == _posterId).FirstOrDefault();

        // Expects the saved poster id to match a button. With no match, setBtn is null and no data is set.
        if (setBtn != null)
        {
            this.settingData.setData(_posterId, setBtn.IllustIcon);
        }
    }

    /// <summary>
    /// ページ切り替え
    /// </summary>
    /// <param name="isNext"></param>
    private void _scrollPage(bool isNext)
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", audioType: GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        // ページ切り替え
        if (isNext)
        {
            // The next page is reached by passing false to movePage and the previous page by
            // passing true, each paired with its arrow animation.
            this.scroll.movePage(false);
            this.arrow.playArrowR();
        }
        else
        {
            this.scroll.movePage(true);
            this.arrow.playArrowL();
        }

        // ページ数の変更
        this.pageNum.setCurrentPage(this.scroll.CurrentPage + 1);

        // ページ値に対応する、ボタン要素の値か？
        int _idx = this.buttons.IndexOf(this.btnSelect.GetComponent<PS_BtnChangePoster>()) % this.maxPagePoster + this.scroll.CurrentPage * this.maxPagePoster;

        // 選択させるボタンを取り直し
        this.btnSelect = this.buttons[_idx].Btn;

        // 空ボタンなら手前のボタンに変更
        if (this.btnSelect.GetComponent<PS_BtnChangePoster>().IsEmpty == true)
        {
            // Padding exists only at the end of the list, so the last non-empty button is the
            // final real button on the last page.
            this.btnSelect = this.buttons.Where(x => x.IsEmpty == false).Last().Btn;
        }

        this.btnSelect.Select();

        this._changePreview();
    }

    /// <summary>
    /// プレビューの切り替え
    /// </summary>
    private void _changePreview()
    {
        var btn = this.btnSelect.GetComponent<PS_BtnChangePoster>();

        // Owned illustrations are previewed and their id is kept for release at fade-out; unowned
        // ones show the not-owned state instead.
        if (btn.IsGet == true)
        {
            if (this.loadedIllustKeys.Contains(btn.IllustId) == false)
            {
                this.loadedIllustKeys.Add(btn.IllustId);
            }

            this.preview.setPreview(btn.IllustId);
        }
        else
        {
            this.preview.setNotHas();
        }
    }

    /// <summary>
    /// ポスター変更
    /// </summary>
    /// <param name="illustId"></param>
    private void _onButtonEvent(string illustId, Sprite icon)
    {
        Singleton<GameData>.Instance.CommonData.getSelectCharacter();

        string _currentPoster = Singleton<GameData>.Instance.HouseData.getHouseData(0).getPosterType();

        // Hides the setting mark on the previous poster's button; the ?. operator skips this when
        // no button matches.
        this.buttons.Where(x => x.IllustId == _currentPoster).FirstOrDefault()?.hiddenSettingUi();

        // Captures the old id before it is overwritten, so its asset can be released after the new
        // setting is stored.
        var _tmp = Singleton<GameData>.Instance.HouseData.getHouseData(0).getPosterType();

        // This changes only in-memory data; it is saved in _updateFadeOut.
        Singleton<GameData>.Instance.HouseData.getHouseData(0).setPosterType(illustId);

        this.settingData.setData(illustId, icon);

        SingletonMono<GS_AddressablesMng>.Instance.release(_tmp);
    }

    /// <summary>
    /// 選択しているボタンで決定の処理
    /// </summary>
    private void _pressSelectButton()
    {
        // Uses Unity's object bool check, then runs whatever listeners the button's onClick holds.
        if (this.btnSelect)
        {
            this.btnSelect.onClick?.Invoke();
        }
    }

    /// <summary>
    /// 思い出のアルバムに戻る
    /// </summary>
    private void _backToItemMenu()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", audioType: GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        // Stops the guide animation, and the phase change below ends PLAY input handling from the
        // next frame.
        this.btnGuideController.IsPlayAnim = false;

        // フェーズを遷移中へ進める
        this.ePhase = E_PHASE.FADE_OUT;

        SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
    }

    /// <summary>
    /// Called by the pointer handlers. Unlike pad movement, it always plays the sound and refreshes
    /// the preview, even when btn is already selected.
    /// </summary>
    public void _moveSelect(Button btn)
    {
        this.btnSelect = btn;

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", audioType: GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        this.pageNum.setCurrentPage(this.scroll.CurrentPage + 1);

        this._changePreview();
    }

    public void onClick(GameObject go)
    {
        // Dispatches on the GameObject's name; any name not listed here does nothing.
        switch (go.name)
        {
            case "Back":
                this._backToItemMenu();
                break;
            case "Decision":
            case "Illust_AllClear":
                this._pressSelectButton();
                break;
            case "Arrow_L":
                this._scrollPage(false);
                break;
            case "Arrow_R":
                this._scrollPage(true);
                break;
        }
    }

    public void onEnter(GameObject go, PointerEventData eventData)
    {
        this.pointerEnter = go.GetComponent<Button>();

        // A press that has already started a click marks the event as ineligible, so the click is
        // not delivered again. Otherwise hovering moves the selection.
        if (eventData.pointerClick != null)
        {
            // Click処理を後でもう一回呼ばないように
            eventData.eligibleForClick = false;
        }
        else
        {
            this._moveSelect(go.GetComponent<Button>());
        }
    }

    public void onExit(GameObject go, PointerEventData eventData)
    {
        this.pointerEnter = null;
    }

    public void onPointerUp(GameObject go, PointerEventData eventData)
    {
        if (this.pointerEnter == null)
        {
            return;
        }

        // go is the button whose pointer-up fired. When the pointer is released over that same
        // button nothing happens; when it is released over a different button, selection moves to
        // the hovered one.
        if (go == this.pointerEnter.gameObject)
        {
            return;
        }

        this._moveSelect(this.pointerEnter);
    }
}
