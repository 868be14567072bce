using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

/// <summary>
/// お気に入り家具メニュー
/// Six saved furniture layouts, house presets "1" to "6": A places the selected layout in the house
/// (or stores the current one in an empty slot), X stores the current layout, Y deletes the slot.
/// Cancel is handled by the scene, which calls close.
/// </summary>
public class PS_FavoriteFurnitureMenu : MonoBehaviour
{
    [SerializeField] private CP_DrawStyle drawStyle = null;

    /// <summary>
    /// One button per favourite preset, SET_1 to SET_6.
    /// </summary>
    [SerializeField] private Button[] slotBtns = null;

    /// <summary>
    /// Shown on a slot while its preset holds no layout; same order as slotBtns.
    /// </summary>
    [SerializeField] private GameObject[] goEmptyIcons = null;

    /// <summary>
    /// Icons of the selected slot's layout, indexed by PS_RoomParts.E_PARTS; NONE and MAX are
    /// never read.
    /// </summary>
    [EnumIndex(typeof(PS_RoomParts.E_PARTS))]
    [SerializeField] private Image[] imgFurnitures = null;

    [SerializeField] private PS_BtnGuideController btnGuideController = null;

    private Button btnSelect = null;

    /// <summary>
    /// Set while closing after a layout was placed, whose own sound replaces the cancel sound.
    /// </summary>
    private bool isLoadClose = false;

    /// <summary>
    /// True from open until close, so the scene hands every update to this menu even while the
    /// open animation plays.
    /// </summary>
    public bool IsOpen { get; private set; } = false;

    /// <summary>
    /// Slot 0 is preset SET_1 ("1"), up to slot 5 and SET_6 ("6").
    /// </summary>
    private int _getPresetId(int slotIdx)
    {
        return (int)HouseSaveData.E_DATA_NO.SET_1 + slotIdx;
    }

    private int _getSelectSlotIdx()
    {
        return System.Array.IndexOf(slotBtns, btnSelect);
    }

    /// <summary>
    /// A reset preset holds type 0 for every part; a stored layout never does.
    /// </summary>
    private bool _isEmptyData(U_HOUSE data)
    {
        for (PS_RoomParts.E_PARTS parts = PS_RoomParts.E_PARTS.DESK; parts < PS_RoomParts.E_PARTS.MAX; parts++)
        {
            if (data.getType(parts) != 0)
            {
                return false;
            }
        }
        return true;
    }

    private bool _isSameLayout(U_HOUSE a, U_HOUSE b)
    {
        for (PS_RoomParts.E_PARTS parts = PS_RoomParts.E_PARTS.DESK; parts < PS_RoomParts.E_PARTS.MAX; parts++)
        {
            if (a.getType(parts) != b.getType(parts))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Marks the slots whose preset holds no layout.
    /// </summary>
    private void _updateSlots()
    {
        for (int i = 0; i < slotBtns.Length; i++)
        {
            U_HOUSE data = Singleton<GameData>.Instance.HouseData.getHouseData(_getPresetId(i));
            goEmptyIcons[i].SetActive(_isEmptyData(data));
        }
    }

    /// <summary>
    /// Shows the selected slot's layout. The "Icon_Furniture" atlas must already be loaded, because
    /// getData only looks it up.
    /// </summary>
    private void _updatePreview()
    {
        U_HOUSE data = Singleton<GameData>.Instance.HouseData.getHouseData(_getPresetId(_getSelectSlotIdx()));

        SpriteAtlas atlas = SingletonMono<GS_AddressablesMng>.Instance.getData("Icon_Furniture") as SpriteAtlas;
        for (PS_RoomParts.E_PARTS parts = PS_RoomParts.E_PARTS.DESK; parts < PS_RoomParts.E_PARTS.MAX; parts++)
        {
            Image img = imgFurnitures[(int)parts];
            int type = data.getType(parts);
            // An empty preset shows no icons.
            if (type == 0)
            {
                img.sprite = null;
                img.enabled = false;
                continue;
            }

            // For example, parts 3 with type 5 shows "Furniture_03_05".
            img.sprite = GX_Sprite.getSprite(atlas, string.Format("Furniture_{0:00}_{1:00}", (int)parts, type));
            img.enabled = true;
        }
    }

    /// <summary>
    /// 現在の家具配置を保存する
    /// </summary>
    private void _saveLayout(int slotIdx)
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        U_HOUSE current = Singleton<GameData>.Instance.HouseData.getHouseData((int)HouseSaveData.E_DATA_NO.THIS);
        // A copy, so later changes to the house do not reach the stored layout.
        U_HOUSE data = new U_HOUSE(current);
        data.PRESET_ID = (byte)_getPresetId(slotIdx);
        Singleton<GameData>.Instance.HouseData.setHouseData(data);
        Singleton<GameData>.Instance.saveData(GameData.E_DATA.U_HOUSE);

        _updateSlots();
        _updatePreview();
    }

    /// <summary>
    /// 保存されている家具配置を削除する
    /// </summary>
    private void _deleteLayout(int slotIdx)
    {
        U_HOUSE data = Singleton<GameData>.Instance.HouseData.getHouseData(_getPresetId(slotIdx));
        // An empty slot has nothing to delete.
        if (_isEmptyData(data))
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Check", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
            return;
        }

        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        Singleton<GameData>.Instance.HouseData.resetHouseData(_getPresetId(slotIdx));
        Singleton<GameData>.Instance.saveData(GameData.E_DATA.U_HOUSE);

        _updateSlots();
        _updatePreview();
    }

    /// <summary>
    /// 保存されている家具配置を部屋に適用する
    /// </summary>
    private void _loadLayout(int slotIdx)
    {
        U_HOUSE current = Singleton<GameData>.Instance.HouseData.getHouseData((int)HouseSaveData.E_DATA_NO.THIS);
        U_HOUSE preset = Singleton<GameData>.Instance.HouseData.getHouseData(_getPresetId(slotIdx));

        if (_isSameLayout(current, preset))
        {
            // The layout already placed: nothing changes.
            Singleton<GS_AudioMng>.Instance.playSE("SE_Check", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        }
        else
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeFurniture", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

            U_HOUSE data = new U_HOUSE(preset);
            data.PRESET_ID = (byte)HouseSaveData.E_DATA_NO.THIS;
            // Only the furniture comes from the slot; the poster is chosen on its own screen.
            data.setPosterType(current.getPosterType());
            Singleton<GameData>.Instance.HouseData.setHouseData(data);
        }

        // Closing through the scene redraws the room and the slot buttons from the house data.
        isLoadClose = true;
        Singleton<GS_SceneMng>.Instance.getCurrentScene<PreviewHouse>().closeFavoriteMenu();
        isLoadClose = false;
    }

    /// <summary>
    /// 決定処理 : 登録済みなら適用、空なら現在の配置を登録
    /// </summary>
    private void _decision(int slotIdx)
    {
        U_HOUSE data = Singleton<GameData>.Instance.HouseData.getHouseData(_getPresetId(slotIdx));
        if (_isEmptyData(data))
        {
            _saveLayout(slotIdx);
        }
        else
        {
            _loadLayout(slotIdx);
        }
    }

    public void init()
    {
        IsOpen = false;

        // The guide animates once the open animation has ended; update reads input only then.
        drawStyle.setEvent(() =>
        {
            btnGuideController.IsPlayAnim = true;
        },
        null);

        drawStyle.hide();
        btnGuideController.init();

        btnSelect = slotBtns[0];
    }

    public void update()
    {
        if (drawStyle.getState() != CP_DrawStyle.E_ACT_STATE.PLAY)
        {
            return;
        }

        btnGuideController.update();

        GS_Input.E_TYPE type = GameInput.getInputType();

        if (GameInput.getKeyDown(GS_Input.E_KEY.A, type))
        {
            btnSelect.GetComponent<Animator>().SetTrigger("Click");
            _decision(_getSelectSlotIdx());
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.X, type))
        {
            _saveLayout(_getSelectSlotIdx());
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.Y, type))
        {
            _deleteLayout(_getSelectSlotIdx());
        }
        else
        {
            GameMaster.navigateButtonRepeat(type, btnSelect, out Button newSelect);
            // The cursor only moves between the slots.
            if (newSelect != btnSelect && System.Array.IndexOf(slotBtns, newSelect) >= 0)
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                btnSelect = newSelect;
                _updatePreview();
            }
        }
    }

    public void open()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        _updateSlots();
        _updatePreview();

        IsOpen = true;
        btnSelect.Select();
        drawStyle.startActIn();
    }

    public void close()
    {
        if (!isLoadClose)
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        }

        IsOpen = false;
        btnGuideController.IsPlayAnim = false;
        drawStyle.startActOut();
    }

    /// <summary>
    /// Drops the icons' sprites, so nothing points into the atlas the scene releases right after.
    /// </summary>
    public void release()
    {
        for (int i = 0; i < imgFurnitures.Length; i++)
        {
            if (imgFurnitures[i] != null)
            {
                imgFurnitures[i].sprite = null;
            }
        }
    }

    public void onClick(GameObject go)
    {
        if (drawStyle.getState() != CP_DrawStyle.E_ACT_STATE.PLAY)
        {
            return;
        }

        switch (go.name)
        {
            case "Decision":
                _decision(_getSelectSlotIdx());
                break;

            case "Save":
                _saveLayout(_getSelectSlotIdx());
                break;

            case "Delete":
                _deleteLayout(_getSelectSlotIdx());
                break;

            default:
                // Any other name is looked up among the slots' own buttons.
                for (int i = 0; i < slotBtns.Length; i++)
                {
                    if (slotBtns[i].gameObject != go)
                    {
                        continue;
                    }
                    btnSelect = slotBtns[i];
                    btnSelect.Select();
                    _updatePreview();
                    _decision(i);
                    break;
                }
                break;
        }
    }
}
