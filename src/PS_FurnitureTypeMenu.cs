/*
 * Runs the paged menu for choosing a furniture type for the part being edited in PreviewHouse,
 * with 16 buttons per page. changeParts rebuilds the buttons from save data, selects the type the
 * house has set, scrolls to that type's page and starts loading icons. The selection can be moved
 * by keys, mouse side buttons, arrows or hover, and the scene preview changes only for buttons
 * whose IsGet is true. init must run before changeParts, because it stores the button count that
 * bounds the loops.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

public class PS_FurnitureTypeMenu : MonoBehaviour
{
    [SerializeField] private List<PS_BtnFurnitureType> typeBtns = null;

    [SerializeField] private CP_DrawStyle drawStyle = null;

    [SerializeField] private PS_PageScrollLoop scroll = null;

    [SerializeField] private PS_LoopScrollItem[] items = null;

    [SerializeField] private PS_PageArrow arrow = null;

    [SerializeField] private PS_PageNum pageNum = null;

    private PreviewHouse scene = null;

    public bool IsOpen { get; private set; } = false;

    private PS_RoomParts.E_PARTS currentParts = PS_RoomParts.E_PARTS.NONE;

    private Button btnSelect = null;

    private void _scrollPage(bool isPrev)
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        if (isPrev)
        {
            // L1, BACK and the left arrow: the left arrow plays and the page moves left.
            arrow.playArrowL();
            scroll.movePage(true);
        }
        else
        {
            arrow.playArrowR();
            scroll.movePage(false);
        }

        // The page text is one-based.
        pageNum.setCurrentPage(scroll.CurrentPage + 1);

        // Keeps the same slot on the new page: index 19 is slot 3 on page 1, and moving to page 2
        // gives 3 + 32 = 35.
        int selectIdx = (typeBtns.IndexOf(btnSelect.GetComponent<PS_BtnFurnitureType>()) % 16) + (scroll.CurrentPage * 16);
        btnSelect = typeBtns[selectIdx].Btn;
        if (btnSelect.GetComponent<PS_BtnFurnitureType>().IsEmpty)
        {
            // An empty slot falls back to the last non-empty button in the whole list; Last throws
            // if none exists.
            btnSelect = typeBtns.Where(x => x.GetComponent<PS_BtnFurnitureType>().IsEmpty == false).Last().Btn;
        }

        btnSelect.Select();
        _changePreview();
    }

    private void _changePreview()
    {
        PS_BtnFurnitureType btnType = btnSelect.GetComponent<PS_BtnFurnitureType>();
        // Buttons whose IsGet is false can be selected but leave the preview unchanged.
        if (btnType.IsGet)
        {
            scene.onChangeSelectType(btnType.Type);
        }
    }

    private IEnumerator _coLoadBtnIcon()
    {
        // The as cast gives null if the stored data is not a SpriteAtlas.
        SpriteAtlas _atlas = SingletonMono<GS_AddressablesMng>.Instance.getData("Icon_Furniture") as SpriteAtlas;

        for (int i = 0; i < maxBtns; i++)
        {
            // Each icon load is awaited before the next one starts, so the icons appear in list
            // order.
            yield return typeBtns[i].coLoadIcon(_atlas);
        }
    }

    public void _moveSelect(Button btn)
    {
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
        _changePreview();
    }

    /// <summary>
    /// Set from the list size in init; changeParts and the icon loading loop up to this value.
    /// </summary>
    private int maxBtns = 0;

    public void init(PreviewHouse scene)
    {
        this.scene = scene;
        IsOpen = false;

        btnSelect = typeBtns[0].GetComponent<Button>();
        maxBtns = typeBtns.Count;

        drawStyle.hide();

        scroll.init();
        for (int i = 0; i < items.Length; i++)
        {
            scroll.addItem(items[i]);
        }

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

        // The page count is maxBtns / 16 by integer division, so 48 buttons give 3 pages and 40
        // give 2.
        pageNum.init(1, maxBtns / 16);
    }

    public void changeParts(PS_RoomParts.E_PARTS parts)
    {
        // Choosing the same part again keeps the buttons, the selection and the page as they were.
        if (currentParts == parts)
        {
            return;
        }

        currentParts = parts;

        // ステータスを適用
        bool isGet = false;
        System.Text.StringBuilder buhin = new System.Text.StringBuilder();
        for (int i = 0; i < maxBtns; i++)
        {
            buhin.Clear();
            // One save key per part and type, each written with two digits: part 3, type 1 gives
            // Furniture_03_01. Types without a key become empty buttons.
            buhin.AppendFormat("Furniture_{0:00}_{1:00}", (int)parts, i + 1);
            if (Singleton<GameData>.Instance.FurnitureData.isContainsKey(buhin.ToString()))
            {
                isGet = Singleton<GameData>.Instance.FurnitureData.hasObject(buhin.ToString());
                typeBtns[i].init(isGet, (int)parts, (i + 1));
                continue;
            }

            typeBtns[i].initEmpty();
        }

        U_HOUSE house = Singleton<GameData>.Instance.HouseData.getHouseData((int)HouseSaveData.E_DATA_NO.THIS);
        // 現在設置している種類を選ぶ
        int currentType = house.getType(parts);
        // House types are one-based, so type 20 selects list index 19. That index is on page 19 /
        // 16 = 1, which is shown as page 2.
        btnSelect = typeBtns[currentType - 1].Btn;

        // ページを現在設置している種類のページへ合わせる
        int startPage = typeBtns.IndexOf(btnSelect.GetComponent<PS_BtnFurnitureType>()) / 16;
        scroll.setStartPage(startPage);
        pageNum.setCurrentPage(scroll.CurrentPage + 1);

        // プレビューを変更
        int currentFurnitureType = house.getType(currentParts);
        typeBtns[currentFurnitureType - 1].setActiveSettingUpIcon(true);

        _changePreview();

        // Each call starts a new icon-loading coroutine.
        StartCoroutine(_coLoadBtnIcon());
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
        else if (GameInput.getKeyDown(GS_Input.E_KEY.L1, type) ||
            GameInput.getMousePress(GS_Input.E_MOUSE.BACK))
        {
            // L1 and the mouse back button go back a page; R1 and the mouse forward button go
            // ahead a page.
            _scrollPage(true);
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.R1, type) ||
            GameInput.getMousePress(GS_Input.E_MOUSE.FORWARD))
        {
            _scrollPage(false);
        }
        else
        {
            GameMaster.navigateButtonRepeat(type, btnSelect, out Button newSelect);
            if (newSelect != btnSelect)
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                btnSelect = newSelect;
                _changePreview();
            }
        }
    }

    public void changeSettingUp(int newSettingUpType)
    {
        U_HOUSE house = Singleton<GameData>.Instance.HouseData.getHouseData((int)HouseSaveData.E_DATA_NO.THIS);

        // 編集中の種類を取得し、アイコンを外す
        int furnitureType = house.getType(currentParts);
        // The house must still hold the old type when this runs; otherwise the old icon is never
        // removed.
        typeBtns[furnitureType - 1].setActiveSettingUpIcon(false);

        // 新しい種類に設定中アイコンを付ける
        typeBtns[newSettingUpType - 1].setActiveSettingUpIcon(true);
    }

    public void openMenu()
    {
        drawStyle.startActIn();
    }

    public void closeMenu()
    {
        drawStyle.startActOut();
    }

    public void decision()
    {
        // Runs the selected button's handlers without the Click animation.
        btnSelect.onClick.Invoke();
    }

    public void onClick(GameObject go)
    {
        // The arrows are matched by GameObject name; _scrollPage plays the cursor sound for each.
        switch (go.name)
        {
            case "Arrow_L":
                _scrollPage(true);
                break;

            case "Arrow_R":
                _scrollPage(false);
                break;
        }
    }

    Button pointerEnter = null;
    public void onEnter(GameObject go, PointerEventData eventData)
    {
        pointerEnter = go.GetComponent<Button>();
        // Moving from a pressed button onto this one cancels the click; onPointerUp then moves the
        // selection.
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

        // A release reported for the entered button itself is left to its own click.
        if (go == pointerEnter.gameObject)
        {
            return;
        }

        _moveSelect(pointerEnter);
    }
}
