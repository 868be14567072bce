/*
 * Builds a paged gallery of furniture buttons, one for each part and design pairing, which the
 * player browses by pad or pointer and which opens a detail view for a chosen piece. init creates
 * every button, puts acquired ones first, places them twelve to a page under scroll pages, pads
 * the last page with empty buttons and links them with explicit wrap-around navigation. show loads
 * the icons on first display, and update routes input to the grid or to the detail view according
 * to the gallery manager's IsDisplayDetail flag. btnSelect is the shared cursor that every input
 * path and page change moves; scroll pages are zero-based, while the gallery manager is given
 * one-based page numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class PS_GalleryFurniturePage : MonoBehaviour {
    [SerializeField] PS_DetailFurniture detail;
    [SerializeField] PS_PageScrollLoop scroll;
    [SerializeField] TextMeshProUGUI txtAcquisitionRate;
    [SerializeField] CP_DrawStyle drawStyle;
    /// <summary>
    /// All grid buttons in page order: acquired ones first when the collection is incomplete, then
    /// empty fillers that pad the last page to a full page.
    /// </summary>
    List<PS_BtnGalleryFurniture> buttons;
    /// <summary>
    /// The acquired buttons in the same order as buttons, used to step between pieces while the
    /// detail view is open.
    /// </summary>
    List<PS_BtnGalleryFurniture> hasFurnitureBtns;
    /// <summary>
    /// The current cursor; every input path keeps it in step with the UI selection, and its index
    /// gives the current page and slot.
    /// </summary>
    Button btnSelect;
    /// <summary>
    /// The button under the pointer, or null after the pointer leaves; read when the pointer is
    /// released.
    /// </summary>
    Button pointerEnter;
    int maxInPageButton;
    int maxPage;
    /// <summary>
    /// True until the first show, which loads the icons once.
    /// </summary>
    bool isFirstOpen;

    /// <summary>
    /// ページを生成する
    /// </summary>
    void _generatePage(){
        // Both prefabs are read from the addressables manager, so they must already be loaded
        // under these keys before init runs.
        GameObject base_btn = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_Furniture") as GameObject;
        GameObject content_go = SingletonMono<GS_AddressablesMng>.Instance.getData("Furniture_ListPage") as GameObject;
        PS_BtnGalleryFurniture base_btn_gallery_furniture = base_btn.GetComponent<PS_BtnGalleryFurniture>();
        StringBuilder strim_money = new StringBuilder();

        int basePattern = 8;
        // Each part value below 25 is paired with designs stepped by basePattern, giving one
        // button per pairing with its lock pattern and a two-digit icon name, e.g. part 3 and
        // design 16 give "Furniture_03_16".
        for (PS_RoomParts.E_PARTS parts = PS_RoomParts.E_PARTS.DESK; (int)parts < 25; parts++) {
            for (FurnitureSaveData.E_DESIGN design = FurnitureSaveData.E_DESIGN.MIKU; (int)design < 49; design += basePattern) {
                strim_money.Clear();
                bool[] lockPattern = Singleton<GameData>.Instance.FurnitureData.hasDesign(parts, design);
                strim_money.AppendFormat("Furniture_{0:00}_{1:00}", (int)parts, (int)design);

                PS_BtnGalleryFurniture _btnTown = GameObject.Instantiate(base_btn_gallery_furniture);
                _btnTown.init(lockPattern, strim_money.ToString(), onFurnitureBtnEvent, parts, design);
                // Copying the prefab's name removes Unity's "(Clone)" suffix; onClick routes
                // presses by GameObject name.
                _btnTown.name = base_btn_gallery_furniture.name;
                if (_btnTown.GetComponent<CP_ButtonEx>()){
                    // The handlers pass the grid button's own GameObject, so onEnter and
                    // onPointerUp compare and select that button.
                    _btnTown.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData p_data)=> { onEnter(_btnTown.gameObject, p_data); });
                    _btnTown.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData p_data) => { onExit(_btnTown.gameObject, p_data); });
                    _btnTown.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData p_data) => { onPointerUp(_btnTown.gameObject, p_data); });
                }
                buttons.Add(_btnTown);
            }
        }

        //アイコンの取得率が100%な場合は並び変わらない
        if (Singleton<GameData>.Instance.FurnitureData.getHasCount() != Singleton<GameData>.Instance.FurnitureData.getMaxFurniture()) {
            // OrderBy is stable and false sorts before true, so acquired buttons come first and
            // each group keeps its generation order.
            buttons = buttons.OrderBy(x => x.IsGet == false).ToList();
        }

        scroll.init();
        Transform instance_parent = null;

        //必要なページ数と端数があるかどうか
        maxPage = Mathf.CeilToInt((float)buttons.Count / (float)maxInPageButton);

        //ボタンの配置
        int buttonCount;
        // The page count rounds up, e.g. 25 buttons make 3 pages. A page prefab is created and
        // registered with the scroll at every multiple of maxInPageButton, so instance_parent is
        // set before the first SetParent.
        for (buttonCount = 0; buttonCount < buttons.Count; buttonCount++) {
            //ページの先頭でページを生成する
            if (buttonCount % maxInPageButton == 0) {
                GameObject content_instance = GameObject.Instantiate(content_go);
                instance_parent = content_instance.transform;
                scroll.addItem(instance_parent.GetComponent<PS_LoopScrollItem>());
            }
            buttons[buttonCount].transform.SetParent(instance_parent.transform, false);
        }

        //端数分を空ボタンで埋める
        if (buttonCount != maxPage * maxInPageButton) {
            // Padding keeps the count a multiple of twelve, which _setBtnNav needs because each
            // slot indexes neighbours up to six places away; with 25 buttons, 11 empty ones go on
            // the third page. Fillers get no pointer listeners.
            for (; buttonCount < maxPage * maxInPageButton; buttonCount++) {
                PS_BtnGalleryFurniture fill_empty_inst = GameObject.Instantiate(base_btn).GetComponent<PS_BtnGalleryFurniture>();
                fill_empty_inst.transform.SetParent(instance_parent, false);
                fill_empty_inst.initEmpty();
                buttons.Add(fill_empty_inst);
            }
        }

        //ページ数を初期化する
        SingletonMono<PS_GalleryMng>.Instance.initPageNum(1, maxPage);

        //ボタンのナビゲーション設定
        _setBtnNav(buttons, maxInPageButton, 6, 2);

        //ナビゲーションを最適化
        for (int ick = 0; ick < buttons.Count; ick++) {
            buttons[ick].navigationOptimization();
        }

        // The cursor starts on the first button, which after sorting is an acquired one unless
        // none is acquired.
        btnSelect = buttons[0].Btn;
        btnSelect.Select();
    }

    /// <summary>
    /// ボタンの制御
    /// </summary>
    /// <param name="btns">全ボタン</param>
    /// <param name="inPageBtnCount">ページ当たりのボタンの数</param>
    /// <param name="inPageColCount">ページ当たりの列の数</param>
    /// <param name="inPageRowCount">ページ当たりの行の数</param>
    void _setBtnNav(List<PS_BtnGalleryFurniture> btns, int inPageBtnCount, int inPageColCount, int inPageRowCount) {
        // The cases hard-code a page of twelve laid out as 6 by 2, so other counts would need new
        // cases. takeOverboard is the offset between the rows, 6 here. Up and down both jump to
        // the other row and the row ends wrap sideways, so focus never leaves the page.
        int takeOverboard = inPageColCount * (inPageRowCount - 1);

        for (int i = 0; i < btns.Count; i++) {
            Navigation nv = new Navigation();
            nv.mode = Navigation.Mode.Explicit;
            // Slot 0 of the second page (i = 12) links right to 13, down and up to 18, and left to
            // 17.
            switch (i % inPageBtnCount){
                case 0:
                    nv.selectOnRight = btns[i + 1].Btn;
                    nv.selectOnDown = btns[i + inPageColCount].Btn;
                    nv.selectOnUp = btns[i + takeOverboard].Btn;
                    nv.selectOnLeft = btns[i + (inPageColCount - 1)].Btn;
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                    nv.selectOnLeft = btns[i - 1].Btn;
                    nv.selectOnRight = btns[i + 1].Btn;
                    nv.selectOnDown = btns[i + inPageColCount].Btn;
                    nv.selectOnUp = btns[i + takeOverboard].Btn;
                    break;
                case 5:
                    nv.selectOnLeft = btns[i - 1].Btn;
                    nv.selectOnDown = btns[i + inPageColCount].Btn;
                    nv.selectOnUp = btns[i + takeOverboard].Btn;
                    // Right from the last column wraps to the first column of the same row.
                    nv.selectOnRight = btns[i - (inPageColCount - 1)].Btn;
                    break;
                case 6:
                    nv.selectOnRight = btns[i + 1].Btn;
                    nv.selectOnUp = btns[i - inPageColCount].Btn;
                    nv.selectOnDown = btns[i - takeOverboard].Btn;
                    // Left from the first bottom slot wraps to the end of the bottom row, e.g. i =
                    // 6 goes to 11.
                    nv.selectOnLeft = btns[i + (inPageColCount - 1)].Btn;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    nv.selectOnRight = btns[i + 1].Btn;
                    nv.selectOnLeft = btns[i - 1].Btn;
                    nv.selectOnUp = btns[i - inPageColCount].Btn;
                    nv.selectOnDown = btns[i - takeOverboard].Btn;
                    break;
                case 11:
                    nv.selectOnLeft = btns[i - 1].Btn;
                    nv.selectOnUp = btns[i - inPageColCount].Btn;
                    nv.selectOnDown = btns[i - takeOverboard].Btn;
                    nv.selectOnRight = btns[i - (inPageColCount - 1)].Btn;
                    break;
            }
            btns[i].setNavigation(nv);
        }
    }
    IEnumerator coDelaySetup() {
        // Waits for the end of the frame before jumping the scroll to the page that holds
        // btnSelect, which right after init is page 0.
        yield return new WaitForEndOfFrame();
        int changeIndex = buttons.IndexOf(btnSelect.GetComponent<PS_BtnGalleryFurniture>()) / maxInPageButton;
        scroll.setStartPage(changeIndex);
        yield return new WaitForEndOfFrame();
    }

    IEnumerator coSetIcon() {
        // Loads the icon bundle, then sets each button's sprite in turn, yielding for each one;
        // release frees the same key.
        yield return SingletonMono<GS_AddressablesMng>.Instance.loadCoroutine("Icon_Furniture");
        for (int i = 0; i < buttons.Count; i++) {
            yield return buttons[i].setSprite();
        }
    }
    /// <summary>
    /// ページ切り替え
    /// </summary>
    void _scrollPage(bool isNext) {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        if (isNext) {
            SingletonMono<PS_GalleryMng>.Instance.playPageArrowR();
            // movePage takes the opposite of isNext: false moves forward and true moves back.
            scroll.movePage(false);
        }else{
            SingletonMono<PS_GalleryMng>.Instance.playPageArrowL();
            scroll.movePage(true);
        }
        SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);
        // Keeps the same slot on the new page: index 15 (page 1, slot 3) moving to page 2 gives 3
        // + 24 = 27.
        int changeIndex = (buttons.IndexOf(btnSelect.GetComponent<PS_BtnGalleryFurniture>()) % maxInPageButton) + scroll.CurrentPage * maxInPageButton;
        btnSelect = buttons[changeIndex].Btn;
        //空ボタンを選択してたら空でない最後のボタンを選択
        if (btnSelect.GetComponent<PS_BtnGalleryFurniture>().IsEmpty){
            // Fillers come only after the last real button, so this picks the last real one, which
            // is on the final page.
            btnSelect = buttons.Where(x => !x.GetComponent<PS_BtnGalleryFurniture>().IsEmpty).Last().Btn;
        }
        btnSelect.Select();
    }

    /// <summary>
    /// 家具ボタンプレス時
    /// </summary>
    /// <param name="parts"></param>
    /// <param name="design"></param>
    void onFurnitureBtnEvent(PS_RoomParts.E_PARTS parts, FurnitureSaveData.E_DESIGN design) {
        // Clears the UI selection and sets IsDisplayDetail, so update sends input to
        // _updateDetail; btnSelect still holds the pressed button for the return.
        EventSystem.current.SetSelectedGameObject(null);
        SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail = true;
        detail.displayFurniture(parts, design);
        SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(false);
    }

    /// <summary>
    /// 選択しているボタンのページの位置に更新する
    /// </summary>
    void _changeSelectBtnPage() {
        // Integer division gives the zero-based page, e.g. index 27 / 12 = 2, shown as page 3.
        int changeIndex = buttons.IndexOf(btnSelect.GetComponent<PS_BtnGalleryFurniture>()) / maxInPageButton;
        scroll.setStartPage(changeIndex);
        SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(changeIndex + 1);
    }

    /// <summary>
    /// 詳細描画家具を切り替える
    /// </summary>
    void _changeDetailFurniture(bool isNext) {
        btnSelect.GetComponent<PS_BtnGalleryFurniture>().checkNew();
        // Steps through acquired pieces only and wraps both ways: stepping back from the first
        // goes to the last, and stepping past the end goes to 0.
        int changeIndex = hasFurnitureBtns.IndexOf(btnSelect.GetComponent<PS_BtnGalleryFurniture>());
        changeIndex += isNext ? 1 : -1;

        if (changeIndex < 0) {
            // hasFurnitureBtns is buttons filtered by IsGet in the same order, so this is its last
            // index.
            changeIndex = hasFurnitureBtns.IndexOf(buttons.Where(x => x.IsGet).Last());
        }else if (changeIndex > hasFurnitureBtns.Count - 1) {
            changeIndex = 0;
        }
        btnSelect = hasFurnitureBtns[changeIndex].Btn;
        // The new piece opens through the button's own click handler.
        btnSelect.onClick.Invoke();
    }
   
    void _updateMenu() {
        //詳細が開いていないとき
        if (detail.IsOpen) {
            return;
        }
        // Only the first player's input type is read.
        GS_Input.E_TYPE type = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, type)) {
            if (btnSelect) {
                btnSelect.GetComponent<Animator>().SetTrigger("Click");
                btnSelect.onClick?.Invoke();
            }
        }else if (GameInput.getKeyDown(GS_Input.E_KEY.L1, type)) {
            _scrollPage(false);
        }else if (GameInput.getKeyDown(GS_Input.E_KEY.R1, type)) {
            _scrollPage(true);
        }else{
            Button nextNav;
            // Other input moves along the links set by _setBtnNav, with key repeat; the cursor
            // sound plays only when the target changes.
            GameMaster.navigateButtonRepeat(type, btnSelect, out nextNav);
            //選択が変わったときだけ処理する
            if (btnSelect != nextNav) {
                btnSelect = nextNav;
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
            }
        }
        scroll.update();
    }
    void _updateDetail() {
        if (!detail.IsOpen) {
            return;
        }
        // The detail view updates before input is read. Each branch returns, so only one action
        // runs per frame, and closing comes first.
        detail.update();
        GS_Input.E_TYPE type = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        //戻る 
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, type) || GameInput.getCancelKey()) {
            detail.hidden();
            SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(true);
            btnSelect.GetComponent<PS_BtnGalleryFurniture>().checkNew();
            btnSelect.Select();
            // L1 and R1 may have moved btnSelect to another page, so the scroll jumps to its page
            // on close.
            _changeSelectBtnPage();
            return;
        }
        if (GameInput.getKeyRepeat(GS_Input.E_KEY.LEFT, type, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2)) {
            detail.changeLeftColor();
            return;
        }
        if (GameInput.getKeyRepeat(GS_Input.E_KEY.RIGHT, type, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2)) {
            detail.changeRightColor();
            return;
        }
        if (GameInput.getKeyDown(GS_Input.E_KEY.L1, type)) {
            _changeDetailFurniture(false);
            return;
        }
        if (GameInput.getKeyDown(GS_Input.E_KEY.R1, type)) {
            _changeDetailFurniture(true);
            return;
        }
    }

    #region 外部からアクセス
    public void init() {
        isFirstOpen = true;
        // Must be set, and the list created, before _generatePage, which divides by this value and
        // appends to the list.
        maxInPageButton = 12;
        buttons = new List<PS_BtnGalleryFurniture>();
        _generatePage();
        int curCount = Singleton<GameData>.Instance.FurnitureData.getHasCount();
        int maxCount = Singleton<GameData>.Instance.FurnitureData.getMaxFurniture();
        // E.g. 37 of 120 is shown as "30.8 %"; exactly 100 is formatted with whole digits as "100
        // %".
        float per = (float)curCount / (float)maxCount * 100;
        if (per == 100) {
            txtAcquisitionRate.SetText(string.Format("{0:000} %", per));
        }else{
            txtAcquisitionRate.SetText(string.Format("{0:0.0} %", per));
        }
        // Built after sorting and padding, so its order matches buttons.
        hasFurnitureBtns = buttons.Where(x => x.IsGet).ToList();
        StartCoroutine(coDelaySetup());
        detail.init();
        drawStyle.hide();
    }
    public void update() {
        // The gallery manager's flag picks the handler; _updateMenu also checks detail.IsOpen
        // itself.
        if (!SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail) {
            _updateMenu();
            return;
        }
        _updateDetail();
    }

    public void show() {
        drawStyle.startActIn();
        // Sends the current scroll page again so the page indicator matches it when the page is
        // reopened.
        SingletonMono<PS_GalleryMng>.Instance.initPageNum(scroll.CurrentPage + 1, maxPage);
        if (isFirstOpen) {
            isFirstOpen = false;
            StartCoroutine(coSetIcon());
        }
    }
    public void hide() {
        drawStyle.startActOut();
    }
    public void release() {
        SingletonMono<GS_AddressablesMng>.Instance.release("Icon_Furniture");
        detail.releaseDetailImage();
    }
    public void decision() {
        // Nothing happens while either detail flag is set.
        if (detail.IsOpen || SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail) {
            return;
        }
        if (btnSelect) {
            btnSelect.onClick?.Invoke();
        }
    }
    #endregion

    #region ボタンイベント

    public void onClick(GameObject go) {
        // Routes presses by GameObject name. Btn_Furniture fires the cursor button rather than the
        // pressed object, and Back repeats the close steps of _updateDetail.
        switch (go.name){
            case "Btn_Furniture":
                btnSelect.onClick?.Invoke();
                break;
            case "Arrow_L":
                _scrollPage(false);
                break;
            case "Arrow_R":
                _scrollPage(true);
                break;
            case "Back":
                if (SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail) {
                    detail.hidden();
                    SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(true);
                    btnSelect.GetComponent<PS_BtnGalleryFurniture>().checkNew();
                    btnSelect.Select();
                    _changeSelectBtnPage();
                }
                break;
            case "Btn_Left":
                detail.changeLeftColor();
                break;
            case "Btn_Right":
                detail.changeRightColor();
                break;
            case "Btn_Page_L":
                _changeDetailFurniture(false);
                break;
            case "Btn_Page_R":
                _changeDetailFurniture(true);
                break;
        }
    }

    public void onEnter(GameObject go, PointerEventData eventData) {
        pointerEnter = go.GetComponent<Button>();
        // A non-null pointerClick means a press is already under way, so the hovered button is
        // recorded, the pending click is cancelled and the selection does not move.
        if (eventData.pointerClick != null){
            eventData.eligibleForClick = false;
            return;
        }
        if (btnSelect == go.GetComponent<Button>()) {
            return;
        }
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        btnSelect = go.GetComponent<Button>();
        btnSelect.Select();
    }

    public void onExit(GameObject go, PointerEventData eventData) {
        pointerEnter = null;
    }

    public void onPointerUp(GameObject go, PointerEventData eventData) {
        // When a button reports a release while the pointer is over a different button, the cursor
        // moves to the hovered one without a click; with nothing hovered, or over the same button,
        // nothing changes.
        if (pointerEnter == null) {
            return;
        }
        if (go == pointerEnter.gameObject) {
            return;
        }
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        btnSelect = pointerEnter;
        btnSelect.Select();
    }
    #endregion
}
