/*
 * Runs the paged menu for choosing a furniture position in PreviewHouse. The selected button can
 * be moved by the A key, shoulder buttons, arrow clicks, directional navigation or pointer hover.
 * Each change plays a cursor sound, updates the selection number text and passes the button's part
 * and IsGet flag to the scene. A selection that lands off the visible page triggers a one-page
 * scroll. Input is ignored unless the draw style is in PLAY, and init must run before update or
 * openMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;

public class PS_FurniturePosMenu : MonoBehaviour
{
    [SerializeField] private List<PS_BtnFurniturePos> furnitureBtns = null;

    /// <summary>
    /// Starts from the button set in the inspector; openMenu selects it.
    /// </summary>
    [SerializeField] private Button btnSelect = null;

    [SerializeField] private CP_DrawStyle drawStyle = null;

    [SerializeField] private PS_PageScrollLoop scroll = null;

    [SerializeField] private PS_LoopScrollItem[] scrollPages = null;

    [SerializeField] private PS_PageArrow arrow = null;

    [SerializeField] private TMPro.TextMeshProUGUI txtSelectNum = null;

    [SerializeField] private TMPro.TextMeshProUGUI txtMaxSelectNum = null;

    /// <summary>
    /// Buttons per page. The page arithmetic below divides and takes the modulo by this value, so
    /// it must be above zero.
    /// </summary>
    [SerializeField] private int maxInPageButton = 0;

    [SerializeField] private GameObject goFavoriteBtnIcon = null;

    private PreviewHouse scene = null;

    public bool IsOpen { get; private set; } = false;

    private void _setSelectNum(PS_BtnFurniturePos btn)
    {
        int idx = furnitureBtns.IndexOf(btn);

        txtSelectNum.SetText((idx + 1).ToString());
    }

    private void _scrollPage(bool isNext)
    {
        if (isNext)
        {
            arrow.playArrowR();
            scroll.movePage(false);
        }
        else
        {
            arrow.playArrowL();
            scroll.movePage(true);
        }

        PS_BtnFurniturePos oldS = btnSelect.GetComponent<PS_BtnFurniturePos>();
        // Keeps the same slot on the new page. Example with 8 buttons per page: index 10 is slot 2
        // on page 1, and moving to page 2 gives 2 + 16 = 18.
        int newSelectIdx = (furnitureBtns.IndexOf(oldS) % maxInPageButton) + (scroll.CurrentPage * maxInPageButton);
        btnSelect = furnitureBtns[newSelectIdx].Btn;
        if (btnSelect.GetComponent<PS_BtnFurniturePos>().IsEmpty)
        {
            // An empty slot falls back to the last non-empty button in the whole list; Last throws
            // if every button is empty.
            btnSelect = furnitureBtns.Where(x => x.GetComponent<PS_BtnFurniturePos>().IsEmpty == false).Last().Btn;
        }

        _setSelectNum(furnitureBtns[newSelectIdx]);

        btnSelect.Select();
        PS_BtnFurniturePos s = btnSelect.GetComponent<PS_BtnFurniturePos>();
        bool isGet = s.IsGet;
        PS_RoomParts.E_PARTS p = s.Parts;
        scene.changeSelectFurniturePos(p, isGet);
    }

    private void checkNeedToScroll(int selectBtnIdx)
    {
        int currentScrollPageIdx = scroll.CurrentPage;
        // Page offset of the button from the current page, by integer division. Example with 8 per
        // page on page 0: index 17 gives 2, and index 9 gives 1.
        int needPageIdx = (int)((selectBtnIdx / maxInPageButton) - currentScrollPageIdx);

        bool b1 = needPageIdx > 0;
        bool b2 = 0 > needPageIdx;
        bool b3 = Mathf.Abs(needPageIdx) > 1;

        // A gap of one page scrolls toward the button. A larger gap scrolls one page the other
        // way, and there is no scroll when the button is already on the current page.
        if (b1)
        {
            if (b3)
            {
                _scrollPage(false);
            }
            else
            {
                _scrollPage(true);
            }
        }
        else if (b2)
        {
            if (b3)
            {
                _scrollPage(true);
            }
            else
            {
                _scrollPage(false);
            }
        }
    }

    public void _moveSelect(Button btn)
    {
        // Ignored unless the draw style is in PLAY. Reselecting the current button does nothing
        // and plays no sound.
        if (drawStyle.getState() != CP_DrawStyle.E_ACT_STATE.PLAY)
        {
            return;
        }

        if (btnSelect == btn)
        {
            return;
        }

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        btnSelect = btn;

        PS_BtnFurniturePos s = btnSelect.gameObject.GetComponent<PS_BtnFurniturePos>();
        bool isGet = s.IsGet;
        PS_RoomParts.E_PARTS p = s.Parts;

        _setSelectNum(s);

        scene.changeSelectFurniturePos(p, isGet);

        int newScrollPage = furnitureBtns.IndexOf(s);
        checkNeedToScroll(newScrollPage);
    }

    public void init(PreviewHouse scene, int roomLv)
    {
        this.scene = scene;
        IsOpen = false;

        for (int i = 0; i < furnitureBtns.Count; i++)
        {
            // True for the first 12 + roomLv buttons; with roomLv 2, indexes 0 to 13 get true.
            bool isLock = i <= 11 + roomLv;
            furnitureBtns[i].init(isLock);
        }

        scroll.init();
        for (int i = 0; i < scrollPages.Length; i++)
        {
            scroll.addItem(scrollPages[i]);
        }

        txtMaxSelectNum.SetText((24).ToString());

        drawStyle.setEvent(() =>
        {
            // 開くアニメーション終了時
            IsOpen = true;

            GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.DEFAULT_SCENE);
            GameInput.forceCursorFilter(false);
        },
        () =>
        {
            // 閉じるアニメーション終了時
            IsOpen = false;
        });

        drawStyle.hide();
    }

    public void update()
    {
        if (drawStyle.getState() != CP_DrawStyle.E_ACT_STATE.PLAY)
        {
            return;
        }

        scroll.update();

        GS_Input.E_TYPE type = GameInput.getInputType();

        if (GameInput.getKeyDown(GS_Input.E_KEY.A, type))
        {
            btnSelect.GetComponent<Animator>().SetTrigger("Click");
            btnSelect.onClick.Invoke();
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.L1, type))
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
            _scrollPage(false);
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.R1, type))
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
            _scrollPage(true);
        }
        else
        {
            // navigateButtonRepeat reports the button to move to. When it differs from the current
            // one, the selection, the number, the scene and the page are updated just as on hover.
            GameMaster.navigateButtonRepeat(type, btnSelect, out Button newSelect);
            if (newSelect != btnSelect)
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

                btnSelect = newSelect;
                PS_BtnFurniturePos s = btnSelect.GetComponent<PS_BtnFurniturePos>();
                bool isGet = s.IsGet;
                PS_RoomParts.E_PARTS p = s.Parts;

                _setSelectNum(s);

                scene.changeSelectFurniturePos(p, isGet);

                int newScrollPage = furnitureBtns.IndexOf(s);
                checkNeedToScroll(newScrollPage);
            }
        }
    }

    public void openMenu()
    {
        // Selects the stored button and refreshes the scene and its icon before the open animation
        // starts.
        btnSelect.Select();

        PS_BtnFurniturePos s = btnSelect.GetComponent<PS_BtnFurniturePos>();
        bool isGet = s.IsGet;
        PS_RoomParts.E_PARTS p = s.Parts;

        scene.changeSelectFurniturePos(p, isGet);

        btnSelect.GetComponent<PS_BtnFurniturePos>().checkCurrentIcon();

        goFavoriteBtnIcon.SetActive(true);

        drawStyle.startActIn();
    }

    public void closeMenu()
    {
        goFavoriteBtnIcon.SetActive(false);

        drawStyle.startActOut();
    }

    public void updateBtnIcons()
    {
        for (int i = 0; i < furnitureBtns.Count; i++)
        {
            furnitureBtns[i].checkCurrentIcon();
        }
    }

    public void decision()
    {
        // Invokes the current button's handlers without the Click animation that the A key plays.
        btnSelect.onClick.Invoke();
    }

    public void onClick(GameObject go)
    {
        // The arrow objects are told apart by GameObject name, so renaming them in the scene stops
        // these clicks from scrolling.
        switch (go.name)
        {
            case "Arrow_L":
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

                _scrollPage(false);
                break;

            case "Arrow_R":
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

                _scrollPage(true);
                break;
        }
    }

    /// <summary>
    /// Button under the pointer; set on enter and cleared on exit.
    /// </summary>
    Button pointerEnter = null;
    public void onEnter(GameObject go, PointerEventData eventData)
    {
        pointerEnter = go.GetComponent<Button>();
        // While a press is in progress, entering another button cancels that click and leaves the
        // selection unchanged; onPointerUp moves it later.
        if (eventData.pointerClick != null)
        {
            eventData.eligibleForClick = false;
            return;
        }

        _moveSelect(go.GetComponent<Button>());
    }

    public void onExit(GameObject go, PointerEventData eventData)
    {
        pointerEnter = null;
    }

    public void onPointerUp(GameObject go, PointerEventData eventData)
    {
        if (pointerEnter == null)
        {
            return;
        }

        // A release reported for the entered button itself is left to its normal click; otherwise
        // the selection moves to the button last entered.
        if (go == pointerEnter.gameObject)
        {
            return;
        }

        _moveSelect(pointerEnter);
    }
}
