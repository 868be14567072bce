/*
 * Builds and drives a gallery page of head-costume buttons laid out twelve per page (six columns
 * by two rows) inside a looping page scroller, plus a detail view for a chosen costume. init
 * creates all buttons, sorts unowned ones last, pads the last page with empty buttons, wires
 * explicit wrap-around navigation and computes the acquisition-rate text. The owning screen then
 * calls show, hide and update each frame, and update routes input either to the grid menu or to
 * the open detail view depending on the gallery manager's IsDisplayDetail flag. btnSelect is the
 * shared cursor that keyboard, pad, pointer and page-scroll handlers all read and overwrite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;

public class PS_GalleryHeadCostumePage : MonoBehaviour
{
    [SerializeField]
    PS_DetailCostume detail = default;
    [SerializeField]
    PS_PageScrollLoop scroll = default;
    [SerializeField]
    TMPro.TextMeshProUGUI txtAcquisitionRate = default;

    [SerializeField]
    CP_DrawStyle drawStyle = default;

    /// <summary>
    /// All grid buttons in display order: real costumes first, then empty padding buttons. A
    /// button's page is its index divided by maxInPageButton.
    /// </summary>
    private List<PS_BtnGalleryCostume> buttons;
    /// <summary>
    /// Currently selected button. Many methods dereference it, so it must be set by _generatePage
    /// before update or the click handlers run.
    /// </summary>
    private Button btnSelect;
    /// <summary>
    /// Button the pointer is currently over, or null after it leaves; onPointerUp reads it.
    /// </summary>
    private Button pointerEnter;

    private int maxInPageButton;
    private int maxPage;
    /// <summary>
    /// True until the first show, which starts the one-time sprite load.
    /// </summary>
    bool isFirstOpen;

    /// <summary>
    /// Creates one button per default head costume, then one per head-table entry, before paging.
    /// It must run after init has created the buttons list and set maxInPageButton, since both are
    /// used here.
    /// </summary>
    private void _generatePage()
    {
        var obj = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_GalleyCostume") as GameObject;
        var page = SingletonMono<GS_AddressablesMng>.Instance.getData("Costume_ListPage") as GameObject;
        var table = Singleton<GameData>.Instance.CostumeTable.getHeadTableData();

        int btnSelIdx = 0;

        // Default costumes use initDefault rather than an ownership lookup.
        for (int i = (int)GameDef.E_CHARA.MIKU; i < 7; i++)
        {
            var _btnCos = GameObject.Instantiate(obj).GetComponent<PS_BtnGalleryCostume>();
            var cosId = GameDef.getDefaultHeadId((GameDef.E_CHARA)i);
            _btnCos.initDefault(true, "Icon_Head", cosId);
            _btnCos.onBtnEvent += onCostumeBtnEvent;
            // The lambdas capture the loop-local _btnCos, so each handler forwards its own button
            // and ignores the go argument.
            if (_btnCos.GetComponent<CP_ButtonEx>())
            {
                _btnCos.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData p) => this.onEnter(_btnCos.gameObject, p));
                _btnCos.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData p) => this.onExit(_btnCos.gameObject, p));
                _btnCos.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData p) => this.onPointerUp(_btnCos.gameObject, p));
            }

            buttons.Add(_btnCos);

            btnSelIdx++;
        }

        foreach (var dic in table)
        {
            var _btnCos = GameObject.Instantiate(obj).GetComponent<PS_BtnGalleryCostume>();
            var cosId = dic.Value["CosID"].ToString();
            var has = Singleton<GameData>.Instance.CostumeData.hasCostume(cosId);
            _btnCos.init(has, "Icon_Head", cosId);
            _btnCos.onBtnEvent += onCostumeBtnEvent;
            if (_btnCos.GetComponent<CP_ButtonEx>())
            {
                _btnCos.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData p) => this.onEnter(_btnCos.gameObject, p));
                _btnCos.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData p) => this.onExit(_btnCos.gameObject, p));
                _btnCos.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData p) => this.onPointerUp(_btnCos.gameObject, p));
            }

            buttons.Add(_btnCos);

            btnSelIdx++;
        }

        //持ってないコスチュームを一番後ろに回す。
        if (Singleton<GameData>.Instance.CostumeData.getHasHeadCount() != Singleton<GameData>.Instance.CostumeData.getMaxHeadCount())
        {
            // OrderBy is stable, so owned buttons keep their relative order and move ahead of
            // unowned ones. The reorder is skipped when every head costume is owned.
            buttons = buttons.OrderBy(x => !x.IsGet).ToList();
        }

        scroll.init();
        Transform pageObj = null;

        //ページ数の計算
        maxPage = Mathf.CeilToInt((float)buttons.Count / (float)maxInPageButton);

        // Example: 30 buttons over 12 per page gives Ceil(2.5) = 3 pages, with slots 0–11, 12–23
        // and 24–35. A new page object is made whenever the index hits a multiple of 12.
        int btnIdx = 0;
        for (; btnIdx < buttons.Count; btnIdx++)
        {
            //ページを実体化してボタンを付ける
            if (btnIdx % maxInPageButton == 0)
            {
                pageObj = GameObject.Instantiate(page).transform;
                scroll.addItem(pageObj.GetComponent<PS_LoopScrollItem>());
            }

            buttons[btnIdx].transform.SetParent(pageObj.transform, false);
        }

        //最後のページが満たされていない場合。
        if (btnIdx != maxPage * maxInPageButton)
        {
            // With 30 buttons this adds six empty buttons, indices 30–35, to the last page.
            // _setBtnNav needs every page full, or its index offsets would run past the list.
            for (; btnIdx < maxPage * maxInPageButton; btnIdx++)
            {
                var _btn = GameObject.Instantiate(obj).GetComponent<PS_BtnGalleryCostume>();

                _btn.transform.SetParent(pageObj, false);
                _btn.initEmpty();

                buttons.Add(_btn);
            }
        }

        //ページ数表示を初期化で設定しておく
        SingletonMono<PS_GalleryMng>.Instance.initPageNum(1, maxPage);

        // Navigation is set up only after padding, so every index it references exists.
        _setBtnNav(buttons, maxInPageButton, 6, 2);

        for (int id = 0; id < buttons.Count; id++)
        {
            buttons[id].navigationOptimization();
        }

        //ボタン位置初期化
        btnSelect = buttons[0].Btn;
        btnSelect.Select();
    }
    /// <summary>
    /// Gives each button explicit navigation that wraps inside its own page. The case labels assume
    /// a 12-slot page of six columns by two rows, and only the modulo of the index matters, so
    /// every page repeats the same pattern.
    /// </summary>
    private void _setBtnNav(List<PS_BtnGalleryCostume> btns, int inPageBtnCount, int inPageColCount, int inPageRowCount)
    {
        int iPage = 0;
        // For two rows this is 6, the distance between a slot and the one below it, so up and down
        // both jump to the other row.
        int offsetCol = inPageColCount * (inPageRowCount - 1);

        for (int i = 0; i < btns.Count; i++)
        {
            Navigation n;
            n = new Navigation();
            n.mode = Navigation.Mode.Explicit;

            switch (i % inPageBtnCount)
            {
                // Example with i = 12, the first slot of page two: right 13, down 18, up 18, and
                // left wraps to 17 at the row's right end.
                case 0:
                    //一番左上のオブジェクトの場合
                    n.selectOnRight = btns[i + 1].Btn;
                    n.selectOnDown = btns[i + inPageColCount].Btn;
                    n.selectOnUp = btns[i + offsetCol].Btn;
                    n.selectOnLeft = btns[i + (inPageColCount - 1)].Btn;

                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                    //１行目のオブジェクトの場合(左右端除く)
                    n.selectOnLeft = btns[i - 1].Btn;
                    n.selectOnRight = btns[i + 1].Btn;
                    n.selectOnDown = btns[i + inPageColCount].Btn;
                    n.selectOnUp = btns[i + offsetCol].Btn;
                    break;
                // Right wraps back to the first column of the same row: i = 5 goes to 0.
                case 5:
                    //１行目で右上の場合
                    n.selectOnLeft = btns[i - 1].Btn;
                    n.selectOnDown = btns[i + inPageColCount].Btn;
                    n.selectOnUp = btns[i + offsetCol].Btn;
                    n.selectOnRight = btns[i - (inPageColCount - 1)].Btn;
                    break;
                // Bottom row: up subtracts the column count and down subtracts offsetCol, so both
                // reach the top row.
                case 6:
                    //左下の場合
                    n.selectOnRight = btns[i + 1].Btn;
                    n.selectOnUp = btns[i - inPageColCount].Btn;
                    n.selectOnDown = btns[i - offsetCol].Btn;
                    n.selectOnLeft = btns[i + (inPageColCount - 1)].Btn;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    //２行目の左右端除く
                    n.selectOnRight = btns[i + 1].Btn;
                    n.selectOnLeft = btns[i - 1].Btn;
                    n.selectOnUp = btns[i - inPageColCount].Btn;
                    n.selectOnDown = btns[i - offsetCol].Btn;
                    break;
                case 11:
                    //右下の場合
                    n.selectOnLeft = btns[i - 1].Btn;
                    n.selectOnUp = btns[i - inPageColCount].Btn;
                    n.selectOnDown = btns[i - offsetCol].Btn;
                    n.selectOnRight = btns[i - (inPageColCount - 1)].Btn;
                    break;
            }

            btns[i].setNavigation(n);

            if ((i + 1) % inPageBtnCount == 0)
            {
                iPage++;
            }
        }
    }

    /// <summary>
    /// Waits one frame so the layout groups have placed the pages before the scroller is set to the
    /// first page.
    /// </summary>
    private IEnumerator coDelaySetup()
    {
        //レイアウトビルダーの終了を待つ
        yield return new WaitForEndOfFrame();

        var currentIdx = buttons.IndexOf(btnSelect.GetComponent<PS_BtnGalleryCostume>()) / maxInPageButton;

        scroll.setStartPage(0);

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Runs only on the first show. It loads the head-icon asset group, then assigns sprites one
    /// button at a time, each awaited in turn.
    /// </summary>
    private IEnumerator coSetSprite()
    {
        yield return SingletonMono<GS_AddressablesMng>.Instance.loadCoroutine("Icon_Head");

        for (int i = 0; i < buttons.Count; i++)
        {
            yield return buttons[i].setSprite();
        }
    }

    /// <summary>
    /// Moves one page in the scroller, then moves the cursor to the same slot on the new page. The
    /// bool passed to movePage is the inverse of isNext.
    /// </summary>
    private void _scrollPage(bool isNext)
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        if (isNext)
        {
            SingletonMono<PS_GalleryMng>.Instance.playPageArrowR();
            scroll.movePage(false);
        }
        else
        {
            SingletonMono<PS_GalleryMng>.Instance.playPageArrowL();
            scroll.movePage(true);
        }

        SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);

        // Example: the selection at index 15 is slot 3; if the scroller now reports page 2, the
        // target is 3 + 24 = 27.
        var targetIdx = (buttons.IndexOf(btnSelect.GetComponent<PS_BtnGalleryCostume>()) % maxInPageButton) + (scroll.CurrentPage * maxInPageButton);

        btnSelect = buttons[targetIdx].Btn;

        // Empty buttons are only at the end of the list, so the last non-empty one is the last
        // real costume.
        if (btnSelect.GetComponent<PS_BtnGalleryCostume>().IsEmpty) //空だった場合右端のボタンにする
            btnSelect = buttons.Where(x => !x.GetComponent<PS_BtnGalleryCostume>().IsEmpty).Last().Btn;

        btnSelect.Select();
    }

    /// <summary>
    /// Runs when a costume button fires. It clears UI selection, raises the detail flag so update
    /// switches to _updateDetail, and opens the detail view for that id.
    /// </summary>
    private void onCostumeBtnEvent(string cosId)
    {
        EventSystem.current.SetSelectedGameObject(null);

        SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail = true;
        detail.display(cosId);
        SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(false);
    }

    /// <summary>
    /// Brings the scroller to the page holding btnSelect after the detail view closes. Index 25
    /// gives page 2, shown to the user as 3.
    /// </summary>
    private void _changeSelectBtnPage()
    {
        var currentPage = buttons.IndexOf(btnSelect.GetComponent<PS_BtnGalleryCostume>()) / maxInPageButton;

        scroll.setStartPage(currentPage);
        SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(currentPage + 1);
    }

    /// <summary>
    /// Owned buttons in display order, filled by init after _generatePage. The detail view cycles
    /// through this list.
    /// </summary>
    List<PS_BtnGalleryCostume> hasCosBtns;
    /// <summary>
    /// Moves to the previous or next owned costume and reopens detail by invoking its click. Both
    /// ends wrap around.
    /// </summary>
    private void _changeDetailCos(bool isNext)
    {
        // If btnSelect is not in the owned list, IndexOf gives -1: next then lands on 0, and
        // previous goes negative and wraps to the last entry.
        var currentIdx = hasCosBtns.IndexOf(btnSelect.GetComponent<PS_BtnGalleryCostume>());

        currentIdx += isNext ? 1 : -1;

        if (currentIdx < 0)
        {
            // The last owned button in buttons is also the last entry of hasCosBtns, so this picks
            // the final index.
            currentIdx = hasCosBtns.IndexOf(buttons.Where(x => x.IsGet).Last());
        }
        else if (currentIdx > hasCosBtns.Count - 1)
        {
            currentIdx = 0;
        }
        
        btnSelect = hasCosBtns[currentIdx].Btn;
        btnSelect.onClick.Invoke();
    }

    /// <summary>
    /// Menu input for one frame, checked in priority order: confirm, page left, page right, then
    /// directional navigation. It does nothing while the detail view is open.
    /// </summary>
    private void _updateMenu()
    {
        if (detail.IsOpen)
            return;

        var ipType = GameInput.getInputType();

        if (GameInput.getKeyDown(GS_Input.E_KEY.A, ipType))
        {
            if (btnSelect)
            {
                btnSelect.GetComponent<Animator>().SetTrigger("Click");
                btnSelect.onClick?.Invoke();
            }
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.L1, ipType))
        {
            _scrollPage(false);
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.R1, ipType))
        {
            _scrollPage(true);
        }
        else
        {
            Button nextBtn;
            // navigateButtonRepeat reports the button to move to. If it returns the same button,
            // the cursor has not moved and no sound plays.
            GameMaster.navigateButtonRepeat(ipType, btnSelect, out nextBtn);
            if (nextBtn != btnSelect)
            {
                btnSelect = nextBtn;
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);
            }
        }

        // Runs after any of the branches above, so the scroller advances every frame the menu is
        // active.
        scroll.update();
    }

    /// <summary>
    /// Confirm or cancel closes detail, restores the footer and selection and re-aligns the page.
    /// Left and right (repeatable) and L1/R1 (single press) change the character or the costume.
    /// </summary>
    private void _updateDetail()
    {
        if (!detail.IsOpen)
            return;

        detail.update();

        var ipType = GameInput.getInputType();

        if (GameInput.getKeyDown(GS_Input.E_KEY.A, ipType) || GameInput.getCancelKey())
        {
            detail.hidden();
            SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(true);
            btnSelect.Select();
            _changeSelectBtnPage();
        }
        else if (GameInput.getKeyRepeat(GS_Input.E_KEY.LEFT, ipType))
        {
            detail.changeLeftChara();
        }
        else if (GameInput.getKeyRepeat(GS_Input.E_KEY.RIGHT, ipType))
        {
            detail.changeRightChara();
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.L1, ipType))
        {
            _changeDetailCos(false);
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.R1, ipType))
        {
            _changeDetailCos(true);
        }
    }

    /// <summary>
    /// Entry point; it must be called before show or update. Order matters: buttons is created
    /// before _generatePage fills it, and hasCosBtns is taken after sorting.
    /// </summary>
    public void init ()
    {
        isFirstOpen = true;

        maxInPageButton = 12;

        buttons = new List<PS_BtnGalleryCostume>();

        var hasCount = Singleton<GameData>.Instance.CostumeData.getHasHeadCount();
        var maxCount = Singleton<GameData>.Instance.CostumeData.getMaxHeadCount();
        // Example: 12 of 40 gives 30 and shows "30.0 %". Exactly 100 uses the three-digit format
        // with no decimal. A zero maximum gives a float NaN rather than an exception, and takes
        // the one-decimal branch.
        float per = (float)hasCount / (float)maxCount * 100.0f;
        if (per == 100.0f)
            txtAcquisitionRate.SetText(string.Format("{0:000} %", per)); //100%の時は小数点第一位を表示しない
        else
            txtAcquisitionRate.SetText(string.Format("{0:0.0} %", per));

        detail.init();

        _generatePage();

        hasCosBtns = buttons.Where(x => x.IsGet).ToList();

        StartCoroutine(coDelaySetup());

        drawStyle.hide();
    }

    public void update ()
    {
        if(!SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail)
        {
            _updateMenu();
        }
        else
        {
            _updateDetail(); //詳細表示中の処理
        }
    }

    /// <summary>
    /// Starts the intro animation and refreshes the page indicator from the scroller's current
    /// page, which is zero-based, hence the +1.
    /// </summary>
    public void show ()
    {
        drawStyle.startActIn();
        SingletonMono<PS_GalleryMng>.Instance.initPageNum(scroll.CurrentPage + 1, maxPage);

        if (isFirstOpen)
        {
            isFirstOpen = false;
            StartCoroutine(coSetSprite());
        }
    }

    public void hide ()
    {
        drawStyle.startActOut();
    }

    /// <summary>
    /// Confirms the current button from an outside caller, unless the detail view is open or
    /// flagged.
    /// </summary>
    public void decision ()
    {
        if (detail.IsOpen || SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail)
            return;

        if (btnSelect)
        {
            btnSelect.onClick?.Invoke();
        }
    }
    /// <summary>
    /// Dispatches UI clicks by the clicked object's name. Names with no matching case are ignored.
    /// </summary>
    public void onClick(GameObject go)
    {
        switch (go.name)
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
                // Back only acts while detail is shown; from the grid it does nothing.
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
        }
    }

    /// <summary>
    /// Hovering moves the cursor to the hovered button. If a press is already under way, it only
    /// records the button and marks the press ineligible for click.
    /// </summary>
    public void onEnter (GameObject go, PointerEventData eventData)
    {
        pointerEnter = go.GetComponent<Button>();

        if (eventData.pointerClick != null)
        {
            eventData.eligibleForClick = false;
            return;
        }

        if (btnSelect == go.GetComponent<Button>())
            return;

        btnSelect = go.GetComponent<Button>();
        btnSelect.Select();
        SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
    }

    public void onExit(GameObject go, PointerEventData eventData)
    {
        pointerEnter = null;
    }

    /// <summary>
    /// Fires on the button where the press began. If the pointer was released over a different
    /// button, the cursor moves there instead of clicking.
    /// </summary>
    public void onPointerUp(GameObject go, PointerEventData eventData)
    {
        if (pointerEnter == null)
            return;

        if (go == pointerEnter.gameObject)
            return;

        btnSelect = pointerEnter;
        btnSelect.Select();
        SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
    }
}
