/*
 * Builds and runs a paged gallery of body costumes, with a detail view and input handling for
 * both. init works out the acquisition-rate text. _generatePage then creates the buttons, puts
 * acquired ones first, splits them into 12-slot scroll pages, fills the last page with empty
 * buttons and wires explicit 6x2 navigation. The owner calls update every frame, and it picks menu
 * or detail handling from the gallery manager's IsDisplayDetail flag. show loads icon sprites on
 * the first display only. Keyboard, pad and pointer handlers all share btnSelect, and the page
 * arithmetic depends on buttons keeping its generated order.
 */
using System.Linq;

public class PS_GalleryBodyCostumePage : UnityEngine.MonoBehaviour
{

    /// <summary>
    /// PS_DetailCostume型　詳細ページ
    /// </summary>
    [UnityEngine.SerializeField] PS_DetailCostume detail;

    /// <summary>
    /// ページスクロール行の親オブジェクトアタッチ用
    /// </summary>
    [UnityEngine.SerializeField] PS_PageScrollLoop scroll;

    /// <summary>
    /// 取得率Txt アタッチ用
    /// </summary>
    [UnityEngine.SerializeField] TMPro.TextMeshProUGUI txtAcquisitionRate;

    /// <summary>
    /// CP_DrawStyle型　アタッチ用
    /// </summary>
    [UnityEngine.SerializeField] CP_DrawStyle drawStyle;

    /// <summary>
    /// 生成したボタンのリスト
    /// </summary>
    System.Collections.Generic.List<PS_BtnGalleryCostume> buttons;

    /// <summary>
    /// 取得済みボタンのリスト
    /// </summary>
    System.Collections.Generic.List<PS_BtnGalleryCostume> hasCosBtns;

    /// <summary>
    /// 選択中のボタン
    /// </summary>
    UnityEngine.UI.Button btnSelect;

    /// <summary>
    /// ポインター対象（選択中）のボタン
    /// </summary>
    UnityEngine.UI.Button pointerEnter;

    /// <summary>
    /// １ページ内のボタン表示数
    /// </summary>
    int maxInPageButton;

    /// <summary>
    /// ページ数
    /// </summary>
    int maxPage;

    /// <summary>
    /// 初期表示
    /// </summary>
    bool isFirstOpen;


    /// <summary>
    /// ページ生成
    /// </summary>
    void _generatePage()
    {
        // Both prefabs are fetched from already loaded addressable data; MasterBtn is reused for
        // real, default and empty slots alike.
        var MasterBtn = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_GalleyCostume") as UnityEngine.GameObject;
        var BtnPageLoop = SingletonMono<GS_AddressablesMng>.Instance.getData("Costume_ListPage") as UnityEngine.GameObject;

        var Bodytable = Singleton<GameData>.Instance.CostumeTable.getBodyTableData();

        // デフォルト衣装ボタン生成
        for (GameDef.E_CHARA i = GameDef.E_CHARA.MIKU; (int)i < 7; i++)
        {
            // The loop runs from MIKU up to enum value 6 and makes one always-owned default
            // costume button per character.
            var _btnCos = UnityEngine.Object.Instantiate(MasterBtn).GetComponent<PS_BtnGalleryCostume>();
            var id = GameDef.getDefaultBodyId(i);

            // ボタン初期
            _btnCos.initDefault(true, "Icon_Body", id);

            // _btnCos is declared inside the loop body, so each lambda below captures its own
            // button and not the last one created.
            _btnCos.onBtnEvent 
                += _onCostumeBtnEvent;

            // Only buttons carrying CP_ButtonEx get pointer hooks; without it they still work
            // through pad navigation and onClick.
            if (_btnCos.GetComponent<CP_ButtonEx>())
            {
                _btnCos.GetComponent<CP_ButtonEx>().onEnter.AddListener(
                    (go, p) => onEnter(_btnCos.gameObject, p));
                _btnCos.GetComponent<CP_ButtonEx>().onExit.AddListener(
                    (go, p) => onExit(_btnCos.gameObject, p));
                _btnCos.GetComponent<CP_ButtonEx>().onUp.AddListener(
                    (go, p) => onPointerUp(_btnCos.gameObject, p));
            }

            buttons.Add(_btnCos);
        }

        // ボタン生成
        foreach (var table in Bodytable)
        {
            // Each body-table row becomes a button whose owned state comes from the save data,
            // looked up by the row's CosID.
            var _btnCos = UnityEngine.Object.Instantiate(MasterBtn).GetComponent<PS_BtnGalleryCostume>();
            var id = table.Value["CosID"].ToString();
            var hasCostume = Singleton<GameData>.Instance.CostumeData.hasCostume(id);

            // ボタン初期
            _btnCos.init(hasCostume, "Icon_Body", id);

            _btnCos.onBtnEvent
                += _onCostumeBtnEvent;

            if (_btnCos.GetComponent<CP_ButtonEx>())
            {
                _btnCos.GetComponent<CP_ButtonEx>().onEnter.AddListener(
                    (go, p) => onEnter(_btnCos.gameObject, p));
                _btnCos.GetComponent<CP_ButtonEx>().onExit.AddListener(
                    (go, p) => onExit(_btnCos.gameObject, p));
                _btnCos.GetComponent<CP_ButtonEx>().onUp.AddListener(
                    (go, p) => onPointerUp(_btnCos.gameObject, p));
            }

            buttons.Add(_btnCos);
        }

        // OrderBy is stable and false sorts before true, so owned buttons move to the front in
        // their original order. The sort is skipped when everything is owned, since the order
        // would not change.
        if (Singleton<GameData>.Instance.CostumeData.getHasBodyCount()
            != Singleton<GameData>.Instance.CostumeData.getMaxBodyCount())
        {
            // 取得済みボタンを前に並び替えする
            buttons = buttons.OrderBy(x => !x.IsGet).ToList();
        }

        // The scroll is reset before pages are added, so items from this run start at page 0.
        scroll.init();

        UnityEngine.Transform _BtnLoopList = null;

        // スクロールロード生成し、生成したボタンを入れ込む
        maxPage = (int)UnityEngine.Mathf.Ceil((float)buttons.Count / maxInPageButton);
        // buttonCount is kept after the loop so the padding step below can continue from the first
        // unused slot.
        int buttonCount;
        for (buttonCount = 0; buttonCount < buttons.Count; buttonCount++)
        {
            // ページ切替
            if (buttonCount % maxInPageButton == 0)
            {
                // A new page container is created at every multiple of maxInPageButton. Example:
                // with 27 buttons, pages start at 0, 12 and 24, giving maxPage 3.
                _BtnLoopList = UnityEngine.Object.Instantiate(BtnPageLoop).transform;
                scroll.addItem(_BtnLoopList.GetComponent<PS_LoopScrollItem>());
            }

            // 1ページごとにボタン生成
            buttons[buttonCount].transform.SetParent(_BtnLoopList.transform, false);
        }

        // 空部分
        if (buttonCount != maxPage * maxInPageButton)
        {
            // Filling the last page up to maxPage * maxInPageButton makes the list length a whole
            // number of pages. In the example, 9 empty buttons bring 27 up to 36, so every index
            // _setBtnNav computes stays in range.
            for (; buttonCount < maxPage * maxInPageButton; buttonCount++)
            {
                var _btnCos = UnityEngine.Object.Instantiate(MasterBtn).GetComponent<PS_BtnGalleryCostume>();
                _btnCos.transform.SetParent(_BtnLoopList, false);
                _btnCos.initEmpty();

                buttons.Add(_btnCos);
            }
        }

        // The page indicator starts at 1, since the scroll was just reset to its first page.
        SingletonMono<PS_GalleryMng>.Instance.initPageNum(1, maxPage);

        // ボタンのNavigationを設定する
        _setBtnNav(buttons, maxInPageButton
            , 6, 2);
        // Each button optimizes its navigation only after _setBtnNav has assigned links to every
        // button, padding included.
        for (int id = 0; id < buttons.Count; id++)
        {
            buttons[id].navigationOptimization();
        }

        // The first slot becomes the initial selection; after sorting it is an owned button
        // whenever one exists.
        btnSelect = buttons[0].Btn;

        btnSelect.Select();
    }


    /// <summary>
    /// ボタンのNavigation設定
    /// </summary>
    /// <param name="btns">[PS_BtnGalleryCostume型]ボタンリスト</param>
    /// <param name="inPageBtnCount">[int型]1ページ内のボタン数</param>
    /// <param name="inPageColCount">[int型]列のボタン数</param>
    /// <param name="inPageRowCount">[int型]行のボタン数</param>
    void _setBtnNav(System.Collections.Generic.List<PS_BtnGalleryCostume> btns,
        int inPageBtnCount, int inPageColCount, int inPageRowCount)
    {
        // 上下段の移動量
        int moveRow = inPageColCount * (inPageRowCount - 1);
        // The case labels assume a 12-slot page laid out as 6 columns by 2 rows: slots 0–5 are the
        // top row and 6–11 the bottom row. With moveRow = 6, up from the top row and down from the
        // bottom row wrap to the other row of the same page.
        for (int i = 0; i < btns.Count; i++)
        {
            UnityEngine.UI.Navigation nav = new UnityEngine.UI.Navigation { mode = UnityEngine.UI.Navigation.Mode.Explicit };

            switch (i % inPageBtnCount)
            {
                // Left from the first column wraps to the last column of the same row. Example on
                // page 2: slot 12 goes left to 17 and up to 18.
                case 0: // 左上
                    nav.selectOnRight = btns[i + 1].Btn;
                    nav.selectOnDown = btns[i + inPageColCount].Btn;
                    nav.selectOnUp = btns[i + moveRow].Btn;
                    nav.selectOnLeft = btns[i + (inPageColCount - 1)].Btn;
                    break;
                case 1:
                case 2:
                case 3:
                case 4: // 上段（左から右へ
                    nav.selectOnLeft = btns[i - 1].Btn;
                    nav.selectOnRight = btns[i + 1].Btn;
                    nav.selectOnDown = btns[i + inPageColCount].Btn;
                    nav.selectOnUp = btns[i + moveRow].Btn;
                    break;
                // Right from the last column wraps back to the first column. Example: 5 goes right
                // to 0 and up to 11.
                case 5: // 右上
                    nav.selectOnLeft = btns[i - 1].Btn;
                    nav.selectOnDown = btns[i + inPageColCount].Btn;
                    nav.selectOnUp = btns[i + moveRow].Btn;
                    nav.selectOnRight = btns[i - (inPageColCount - 1)].Btn;
                    break;
                case 6: // 左下
                    nav.selectOnRight = btns[i + 1].Btn;
                    nav.selectOnUp = btns[i - inPageColCount].Btn;
                    // Down from the bottom row wraps to the top row. Example: slot 19 goes down to
                    // 13 and up to 13.
                    nav.selectOnDown = btns[i - moveRow].Btn;
                    nav.selectOnLeft = btns[i + (inPageColCount - 1)].Btn;
                    break;
                case 7:
                case 8:
                case 9:
                case 10: // 下段（左から右へ
                    nav.selectOnRight = btns[i + 1].Btn;
                    nav.selectOnLeft = btns[i - 1].Btn;
                    nav.selectOnUp = btns[i - inPageColCount].Btn;
                    nav.selectOnDown = btns[i - moveRow].Btn;
                    break;
                case 11: // 右下
                    nav.selectOnLeft = btns[i - 1].Btn;
                    nav.selectOnUp = btns[i - inPageColCount].Btn;
                    nav.selectOnDown = btns[i - moveRow].Btn;
                    nav.selectOnRight = btns[i - (inPageColCount - 1)].Btn;
                    break;
                default:
                    break;
            }

            // Every button gets Explicit navigation, so links never cross a page boundary;
            // changing pages is left to L1/R1 and the arrows.
            btns[i].setNavigation(nav);
        }
    }


    /// <summary>
    /// 遅延設定
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator coDelaySetup()
    {
        // setStartPage(0) runs only after the frame that created the pages has finished, not
        // straight away in init.
        yield return new UnityEngine.WaitForEndOfFrame();

        scroll.setStartPage(0);

        yield return new UnityEngine.WaitForEndOfFrame();
    }


    /// <summary>
    /// コルーチン処理(スプライト設定)
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator coSetSprite()
    {
        // The shared icon group is loaded once before any button asks for its sprite. The buttons
        // then set their sprites one after another, each waiting for the previous one.
        yield return SingletonMono<GS_AddressablesMng>.Instance.loadCoroutine("Icon_Body");

        for (int i = 0; i < buttons.Count; i++)
        {
            yield return buttons[i].setSprite();
        }
    }


    /// <summary>
    /// ページスクロール
    /// </summary>
    /// <param name="isNext">[bool型]次ページへ移動するのか</param>
    void _scrollPage(bool isNext)
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        if (isNext)
        {
            // movePage() with no argument goes forward and movePage(true) goes back; the matching
            // arrow animation plays first.
            SingletonMono<PS_GalleryMng>.Instance.playPageArrowR();
            scroll.movePage();
        }
        else
        {
            SingletonMono<PS_GalleryMng>.Instance.playPageArrowL();
            scroll.movePage(true);
        }
        SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);

        // The selection keeps its slot across pages. Example: index 15 is slot 3, and if the
        // scroll then reports page 2, the new index is 3 + 24 = 27.
        var nextInPageCurrentPink = buttons.IndexOf(
            btnSelect.GetComponent<PS_BtnGalleryCostume>()) % maxInPageButton;

        var nextPageCurrentPink = nextInPageCurrentPink + (scroll.CurrentPage * maxInPageButton);
        btnSelect = buttons[nextPageCurrentPink].Btn;

         // スクロール先が空白だった場合、取得済みのボタンを選択
        if (btnSelect.GetComponent<PS_BtnGalleryCostume>().IsEmpty)
        {
            // If that slot is padding, the last non-empty button in the whole list is chosen.
            // Because padding only exists on the final page, that is the last real costume.
            btnSelect = buttons.Where(
                x => !x.GetComponent<PS_BtnGalleryCostume>().IsEmpty).Last().Btn;
        }

        btnSelect.Select();
    }


    /// <summary>
    /// 衣装ボタンを押下時
    /// </summary>
    /// <param name="cosId">[string 型]衣装id</param>
    void _onCostumeBtnEvent(string cosId)
    {
        // Focus is cleared before the detail opens, so no grid button stays highlighted behind it.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        
        SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail = true;

        detail.display(cosId);

        // UI
        SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(false);
    }


    /// <summary>
    /// セレクトボタンの属性ページに切り替え
    /// </summary>
    void _changeSelectBtnPage()
    {
        // Integer division turns a list index into a page. Example: index 27 / 12 = page 2, shown
        // as 3.
        var nextPage = buttons.IndexOf(
            btnSelect.GetComponent<PS_BtnGalleryCostume>()) / maxInPageButton;

        scroll.setStartPage(nextPage);
        SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(nextPage + 1);
    }


    /// <summary>
    /// 取得済みの衣装詳細を入れ替える
    /// </summary>
    /// <param name="isNext">[bool型]次の衣装へか</param>
    void _changeDetailCos(bool isNext)
    {
        // Steps through owned costumes only. If the selection is not owned, IndexOf gives -1, so
        // next lands on the first owned entry and previous wraps to the last.
        var selectIndex = hasCosBtns.IndexOf(btnSelect.GetComponent<PS_BtnGalleryCostume>());
        selectIndex += isNext ? 1 : -1;

        if (selectIndex < 0)
        {
            // hasCosBtns was filtered from buttons in the same order, so this resolves to the last
            // owned entry, hasCosBtns.Count - 1.
            selectIndex = hasCosBtns.IndexOf(buttons.Where(x => x.IsGet).Last());
        }
        else if (selectIndex > hasCosBtns.Count - 1)
        {
            selectIndex = 0;
        }
        
        btnSelect = hasCosBtns[selectIndex].Btn;
        // Invoking onClick, not just Select, makes the detail view show the newly chosen costume.
        btnSelect.onClick.Invoke();
    }


    /// <summary>
    /// メニュー操作
    /// </summary>
    void _updateMenu()
    {
        // The grid ignores input while the detail view is open, even if the flag routing here has
        // not switched yet.
        if (detail.IsOpen) return;

        GS_Input.E_TYPE inputType = GameInput.getInputType();

        UnityEngine.UI.Button newSelect;

        if (GameInput.getKeyDown(GS_Input.E_KEY.A, inputType))
        {
            if (btnSelect)
            {
                // The press animation fires before the click handlers run, so the button still
                // gives visible feedback when input comes from the pad.
                btnSelect.GetComponent<UnityEngine.Animator>().SetTrigger("Click");
                btnSelect.onClick?.Invoke();
            }
        }
        // 戻り
        else if (GameInput.getKeyDown(GS_Input.E_KEY.L1, inputType))
        {
            _scrollPage(false);
        }
        // 次ページ
        else if (GameInput.getKeyDown(GS_Input.E_KEY.R1, inputType))
        {
            _scrollPage(true);
        }
        else // 移動
        {
            // navigateButtonRepeat follows the Explicit links set in _setBtnNav; the sound and
            // page refresh happen only when the selection actually moved.
            GameMaster.navigateButtonRepeat(inputType, btnSelect, out newSelect);
            if (newSelect != btnSelect)
            {
                btnSelect = newSelect;

                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);
            }
        }

        // The scroll is updated every frame, whichever branch ran above.
        scroll.update();
    }


    /// <summary>
    /// 詳細ページ操作
    /// </summary>
    void _updateDetail()
    {
        if (!detail.IsOpen) return;

        detail.update();

        GS_Input.E_TYPE inputType = GameInput.getInputType();

        // 閉じる
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, inputType)
            || GameInput.getCancelKey())
        {
            // Closing the detail restores the footer and focus, then scrolls to the page holding
            // btnSelect, which L1/R1 may have changed while the detail was open.
            detail.hidden();
            SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(true);

            btnSelect.Select();
            _changeSelectBtnPage(); 
        }
        // キャラクター切替（左
        else if (GameInput.getKeyRepeat(GS_Input.E_KEY.LEFT, inputType
            , GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2))
        {
            detail.changeLeftChara();
        }
        // キャラクター切替（右
        else if (GameInput.getKeyRepeat(GS_Input.E_KEY.RIGHT, inputType
            , GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2))
        {
            detail.changeRightChara();
        }
        // ページ切替（L1
        else if (GameInput.getKeyDown(GS_Input.E_KEY.L1, inputType))
        {
            _changeDetailCos(false);
        }
        // ページ切替（R1
        else if (GameInput.getKeyDown(GS_Input.E_KEY.R1, inputType))
        {
            _changeDetailCos(true);
        }
    }


    public void init()
    {
        isFirstOpen = true;
        // The page size must be set before _generatePage, which divides by it. It must also match
        // the 12 cases in _setBtnNav.
        maxInPageButton = 12;
        buttons = new System.Collections.Generic.List<PS_BtnGalleryCostume>();
        var hasCount = Singleton<GameData>.Instance.CostumeData.getHasBodyCount(); 
        var maxCount = Singleton<GameData>.Instance.CostumeData.getMaxBodyCount(); 
        // Example: 30 of 40 owned gives 75, shown as "75.0 %". Exactly 100 uses the integer
        // format, so it shows "100 %" and not "100.0 %".
        float currentCostumeAcquisitionRate = (float)hasCount / (float)maxCount * 100f;

        // 取得率の上限表示を整数に切り替える
        if (currentCostumeAcquisitionRate == 100f)
        {
            txtAcquisitionRate.SetText(string.Format("{0:000} %", currentCostumeAcquisitionRate));
        }
        else
        {
            txtAcquisitionRate.SetText(string.Format("{0:0.0} %", currentCostumeAcquisitionRate));
        }

        detail.init();
        _generatePage();

        // 取得済みのボタンリスト
        hasCosBtns = buttons.Where(x => x.IsGet).ToList();

        StartCoroutine(coDelaySetup());

        drawStyle.hide();
    }


    public void update()
    {
        if (!SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail)
        {
            _updateMenu();
        }
        else
        {
            _updateDetail();
        }
    }


    public void show()
    {
        drawStyle.startActIn();
        // The page indicator is refreshed on every show, because another page may have changed it
        // in the meantime.
        SingletonMono<PS_GalleryMng>.Instance.initPageNum(
            scroll.CurrentPage + 1, maxPage);
        if (isFirstOpen)
        {
            isFirstOpen = false;
            // Sprites are loaded lazily on the first show and never again for this page.
            StartCoroutine(coSetSprite());
        }
    }


    public void hide()
    {
        drawStyle.startActOut();
    }


    /// <summary>
    /// Aボタン決定押下時
    /// </summary>
    public void decision()
    {
        // Decisions are ignored while the detail view is open or the manager is flagged as showing
        // it.
        if (detail.IsOpen)
        {
            return;
        }
        else if (SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail)
        {
            return;
        }

        if (btnSelect)
        {
            btnSelect.onClick?.Invoke();
        }
    }


    /// <summary>
    /// ボタンイベント（ハードウェア系）
    /// </summary>
    /// <param name="go"></param>
    public void onClick(UnityEngine.GameObject go)
    {
        // Pointer and touch input is dispatched by GameObject name, so renaming a UI object in the
        // scene silently disables its case.
        string name = go.name;
        switch (name)
        {
            case "Btn_GalleyCostume":
                btnSelect.onClick?.Invoke();
                break;
            case "Arrow_L":
                _scrollPage(false);
                break;
            case "Arrow_R":
                _scrollPage(true);
                break;
            case "TabIcon_Miku":
                detail.changeChara(GameDef.E_CHARA.MIKU);
                break;
            case "TabIcon_Rin":
                detail.changeChara(GameDef.E_CHARA.RIN);
                break;
            case "TabIcon_Len":
                detail.changeChara(GameDef.E_CHARA.LEN);
                break;
            case "TabIcon_Luka":
                detail.changeChara(GameDef.E_CHARA.LUKA);
                break;
            case "TabIcon_Meiko":
                detail.changeChara(GameDef.E_CHARA.MEIKO);
                break;
            case "TabIcon_Kaito":
                detail.changeChara(GameDef.E_CHARA.KAITO);
                break;
            case "Back":
                // Back only acts while the detail is shown, and it does the same close steps as
                // the A or cancel key in _updateDetail.
                if (SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail)
                {
                    detail.hidden();
                    SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(true);

                    btnSelect.Select();
                    _changeSelectBtnPage();
                }
                break;
            case "Btn_Left":
                detail.changeLeftChara();
                break;
            case "Btn_Right":
                detail.changeRightChara();
                break;
            case "Btn_Page_L":
                _changeDetailCos(false);
                break;
            case "Btn_Page_R":
                _changeDetailCos(true);
                break;
            default: break;
        }
    }


    /// <summary>
    /// PointerEnter
    /// </summary>
    /// <param name="go">ポインター対象オブジェクト</param>
    /// <param name="eventData"></param>
    public void onEnter(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // pointer登録
        pointerEnter = go.GetComponent<UnityEngine.UI.Button>();

        // 押下中は選択を変えずクリックを無効にする
        if (eventData.pointerClick != null)
        {
            // While a press is in progress, entering another button cancels that click and keeps
            // the current selection.
            eventData.eligibleForClick = false;

            return;
        }

        // 前選択オブジェクトか
        if (btnSelect == go.GetComponent<UnityEngine.UI.Button>())
        {
            return;
        }

        // 選択
        btnSelect = go.GetComponent<UnityEngine.UI.Button>();
        btnSelect.Select();
        SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
    }


    /// <summary>
    /// PointerExit
    /// </summary>
    /// <param name="go">ポインター対象オブジェクト</param>
    /// <param name="eventData"></param>
    public void onExit(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        pointerEnter = null;
    }


    /// <summary>
    /// 決定時離したオブジェクトと登録したオブジェクトの判定
    /// </summary>
    /// <param name="go">ポインター対象オブジェクト</param>
    /// <param name="eventData"></param>
    public void onPointerUp(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // go is the button whose press ended. If the pointer is now over a different button, that
        // hovered button becomes the selection instead.
        if (pointerEnter == null)
        {
            return;
        }

        // 決定時選択したオブジェクトか
        if (go == pointerEnter.gameObject)
        {
            return;
        }
        
        btnSelect = pointerEnter;
        btnSelect.Select();
        SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
    }
}
