/*
 * Keeps the game's UI dialog windows under the Common_Canvas/Window object: prefabs are
 * instantiated through the addressables manager, given recycled integer ids starting at 1 and kept
 * in dicWindow, where 0 stands for no window. The add methods set eAddMode and start draw or hide
 * animations, and update, which must run every frame after init, waits for the current window's
 * CP_DrawStyle to finish its OUT action before destroying, switching or redrawing windows
 * according to that mode. A shared filter fades in with the first window and out with the last,
 * and the key preset in use before the first window opened is restored when the last one closes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ウィンドウを管理する
/// </summary>
public class GS_WindowMng : Singleton<GS_WindowMng>
{
    /// <summary>
    /// The order matters: update treats every value above PREV (CHANGE, ADD, NEXT) as a forward
    /// transition and WAIT or PREV as a close, so inserting values here changes that split.
    /// </summary>
    public enum E_ADD_MODE
    {
        WAIT = 0,   // 待機（表示終了）
        PREV,       // 前表示
        CHANGE,     // 切り替え
        ADD,        // 追加
        NEXT,       // 次表示

        MAX
    }
    public enum E_BTN_TYPE
    {
        CLOSE = 0,
        L,      // 左ボタンのみ
        R,      // 右ボタンのみ
        C       // 中ボタンのみ
    }
    /// <summary>
    /// Mode of the transition in progress; set by the add and close methods and reset to WAIT by
    /// update when the transition ends.
    /// </summary>
    private E_ADD_MODE eAddMode;
    private int nCurrentWindow;         // 現在表示しているウィンドウ
    private int nNextWindow;            // 次に遷移するウィンドウ
    private int nPrevWindow;            // 前に遷移するウィンドウ
    private int nTargetWindow;          // 指定したウィンドウ

    private GameObject goWindowRoot;    // ウィンドウ群ルート
    private GameObject goFilter;        // Filter

    private Dictionary<int, GameObject> dicWindow;  // ウィンドウ
    private Conf_Game.E_KEY_PRISET ePreset_Prev;

    // ウィンドウの個別共通設定
    public static string KEY_TITLE = "Title";
    public static string KEY_MESSAGE = "Message";
    public static string KEY_L_BTN = "LeftButton";
    public static string KEY_R_BTN = "RightButton";
    public static string KEY_C_BTN = "CenterButton";
    public static string KEY_L_TYPE = "LeftButtonType";
    public static string KEY_R_TYPE = "RightButtonType";
    public static string KEY_C_TYPE = "CenterButtonType";
    public static string KEY_C_ASSET_PATH = "CenterButtonAssetPath";
    public static string KEY_C_ASSET_NAME = "CenterButtonAssetName";
    public static string KEY_C_SP_NAME = "CenterButtonSpName";
    public static string KEY_BG_ASSET_PATH = "BgAssetPath";
    public static string KEY_BG_ASSET_NAME = "BgAssetName";
    public static string KEY_BG_SP_NAME = "BgSpName";
    public static string KEY_WIN_SIZE_HEIGHT = "Win_Size_H";
    public static string KEY_MESSAGE_ALIGNMENT = "Mess_Alignment";
    public static string KEY_ENABLE_ESCAPE = "Escape_Enable";

    public static string KEY_SE_L_CLICK = "LeftClickSE";
    public static string KEY_SE_R_CLICK = "RightClickSE";
    public static string KEY_SE_C_CLICK = "CenterClickSE";
    public static string KEY_SE_CLOSE = "CloseClickSE";

    public static string BTN_COMMON_NO = "_UI_Dialog_S_Button_No.png";
    public static string BTN_COMMON_YES = "_UI_Dialog_Button_Yes.png";

    /// <summary>
    /// Ids in use; together with listEnpty the ids handed out so far always form the range 1..n
    /// without gaps.
    /// </summary>
    private List<int> listEntry;        // 登録済み
    /// <summary>
    /// Freed ids, reused oldest first before any new id is minted.
    /// </summary>
    private List<int> listEnpty;        // 空き
    public bool IS_DRAW_FILTER
    {
        get
        {
            return goFilter.activeInHierarchy;
        }
    }
    //----------------------------
    // 通常作業
    //----------------------------
    private int _entryWindowId()
    {
        // Reuses the first freed id, otherwise mints Count + 1; e.g. with ids 1 and 2 in use and
        // none free the result is 3. Because freed ids are recycled first, a new id never collides
        // with one in use, and 0 is never issued.
        int nId;
        if (0 == listEnpty.Count)
        {
            nId = listEntry.Count + 1;
        }
        else
        {
            nId = listEnpty[0];
            listEnpty.RemoveAt(0);
        }
        listEntry.Add(nId);
        return nId;
    }
    private void _deleteWindowId(int nId)
    {
        // Returns the id to the free list; callers also remove the window from dicWindow.
        listEntry.Remove(nId);
        listEnpty.Add(nId);
    }

    /// <summary>
    /// ウィンドウ内の全ボタンのクリック設定を解除
    /// </summary>
    public void _setButtonEnable(GameObject goWindow, bool bEnable)
    {
        // Sets enabled on each UI Button that GS_Utility.actAllGameObject visits under the window,
        // so the same call both blocks and restores clicks; ADD uses it to freeze the window
        // underneath.
        GS_Utility.actAllGameObject(goWindow, (go) =>
        {
            if (go.GetComponent<UnityEngine.UI.Button>())
            {
                go.GetComponent<UnityEngine.UI.Button>().enabled = bEnable;
            }
        }, true);
    }
    public void _onNavigationClick(GameObject go, E_BTN_TYPE eBtnType)
    {
        // Ignores both arguments and closes the current window in favour of its NextId window.
        closeWindow_next();
    }
    public delegate void OnButtonClick(GameObject go = null, int eBtnType = (int)E_BTN_TYPE.R); // クリックイベント
    /// <summary>
    /// Minimum height for common windows; requested heights at or below this keep the prefab's own
    /// height.
    /// </summary>
    const float COMMON_WINDOW_HEIGHT = 475.0f;


    private string PARENT_PATH = "Common_Canvas/Window";

    public delegate void OnCloseWindow(GameObject go = null);
    public void init()
    {
        {
            // If the canvas path is not found, init returns before creating dicWindow, and of the
            // public calls only closeWindow checks for that null.
            GameObject obj = GameObject.Find(PARENT_PATH);

            if (!obj)
            {
                return;
            }
        }

        eAddMode = E_ADD_MODE.WAIT;

        dicWindow = new Dictionary<int, GameObject>();
        listEntry = new List<int>();
        listEnpty = new List<int>();
        goWindowRoot = GameObject.Find(PARENT_PATH);
        goFilter = GameObject.Find(PARENT_PATH + "/WindowFilter");

        // Registers _onFilterEnd as the filter's end callback and starts it hidden; it fades in
        // again when the first window opens.
        goFilter.GetComponent<CP_DrawStyle>().setEvent(null, _onFilterEnd);
        goFilter.GetComponent<CP_DrawStyle>().hide();
    }
    public void remove()
    {

    }
    public void update()
    {
        // Nothing to drive while no window exists; nCurrentWindow is then not a valid key.
        if (0 == dicWindow.Count)
        {
            return;
        }

        GameObject goStart = dicWindow[nCurrentWindow];
        // Acts only once the current window's CP_DrawStyle is idle (WAIT) in its OUT action, as
        // after hideStart; until then each frame just returns.
        if (CP_DrawStyle.E_ACT_STATE.WAIT == goStart.GetComponent<CP_DrawStyle>().getState()
            && CP_DrawStyle.E_ACT_TYPE.OUT == goStart.GetComponent<CP_DrawStyle>().getActType())
        {
            GameObject goNext = null;

            // Forward path for CHANGE, ADD and NEXT: the window that just hid makes way for
            // nNextWindow.
            if ((int)E_ADD_MODE.PREV < (int)eAddMode)
            {
                if (0 < nNextWindow)
                {
                    if (dicWindow.ContainsKey(nNextWindow))
                    {
                        goNext = dicWindow[nNextWindow];
                        // A next window still in its OUT action has not been shown yet, so it is
                        // drawn and its buttons re-enabled; one already drawn, as with ADD, is
                        // left alone.
                        if (CP_DrawStyle.E_ACT_TYPE.OUT == goNext.GetComponent<CP_DrawStyle>().getActType())
                        {
                            goNext.GetComponent<GS_WindowBase>().drawStart();
                            _setButtonEnable(goNext, true);
                        }
                    }
                }

                // NEXT destroys the hidden window and keeps the mode while a successor exists, so
                // that window's own hide later continues the chain; CHANGE and ADD keep the hidden
                // window in dicWindow.
                if (E_ADD_MODE.NEXT == eAddMode)
                {
                    _deleteWindowId(nCurrentWindow);
                    dicWindow.Remove(nCurrentWindow);
                    GameObject.Destroy(goStart);

                    if (null == goNext)
                    {
                        eAddMode = E_ADD_MODE.WAIT;
                    }
                }
                else
                {
                    eAddMode = E_ADD_MODE.WAIT;
                }

                nCurrentWindow = nNextWindow;
            }
            else
            {
                // Close path for PREV and WAIT: the window's onCloseWindow callback runs first,
                // then the window is destroyed unless nPrevWindow names the same id.
                if (null != goStart.GetComponent<GS_WindowBase>().onCloseWindow)
                {
                    goStart.GetComponent<GS_WindowBase>().onCloseWindow(goStart);
                }
                if (nPrevWindow != nCurrentWindow)
                {
                    _deleteWindowId(nCurrentWindow);
                    dicWindow.Remove(nCurrentWindow);
                    GameObject.Destroy(goStart);
                }

                nCurrentWindow = nPrevWindow;

                // If a predecessor exists and is not the stop target given to closeWindow, it is
                // hidden too and the walk continues to its own predecessor on a later frame; e.g.
                // windows 1 and 2 closed with closeWindow(0): 2 is destroyed and 1 hidden, then 1
                // is destroyed once that hide ends.
                if ((0 < nCurrentWindow) && (nNextWindow != nCurrentWindow))
                {
                    goNext = dicWindow[nCurrentWindow];
                    goNext.GetComponent<GS_WindowBase>().hideStart();

                    nPrevWindow = goNext.GetComponent<GS_WindowBase>().getPrevWindowId();

                    // When this predecessor is the last window left, the saved key preset is
                    // restored and the filter fades out while it hides.
                    if (1 >= dicWindow.Count)
                    {
                        GameInput.updateKeyPreset(ePreset_Prev);

                        goFilter.GetComponent<CP_DrawStyle>().startActOut();
                    }
                }
                else
                {
                    // The walk reached its stop target, or closeWindow_next set nPrevWindow to 0:
                    // the target is redrawn unless already playing, its buttons re-enabled, and it
                    // becomes current; e.g. closeWindow(1) over windows 1 and 2 destroys 2 and
                    // redraws 1.
                    if (0 < nNextWindow)
                    {
                        goStart = dicWindow[nNextWindow];
                        if (goStart.GetComponent<CP_DrawStyle>().getState() != CP_DrawStyle.E_ACT_STATE.PLAY)
                        {
                            goStart.GetComponent<GS_WindowBase>().drawStart();
                        }
                        _setButtonEnable(goStart, true);

                        nCurrentWindow = nNextWindow;
                    }

                    eAddMode = E_ADD_MODE.WAIT;
                    // Puts the filter just below the newest window: with windows A and B after it
                    // under the root, index 1 gives A, filter, B, provided the root holds only the
                    // filter and the windows in creation order.
                    goFilter.transform.SetSiblingIndex(dicWindow.Count - 1);
                }
            }
        }
    }

    private void _onFilterEnd()
    {
    }

    //----------------------------
    // 呼出系
    //----------------------------
    /// <summary>
    /// プレハブウィンドウを追加表示する（●AssetStore対応）
    /// </summary>
    public int addAssetPrefab(E_ADD_MODE eMode,
        string sName,
        Dictionary<string, string> dicParam,
        OnButtonClick actRightBtn = null,
        OnButtonClick actLeftBtn = null,
        OnButtonClick actCenterBtn = null,
        OnButtonClick actCloseBtn = null)
    {
        // Stored first so that update handles the next finished hide according to this mode.
        eAddMode = eMode;

        // The asset is loaded, a copy instantiated from it, and only then is the asset released.
        SingletonMono<GS_AddressablesMng>.Instance.load(sName);

        GameObject goObj = GameObject.Instantiate(SingletonMono<GS_AddressablesMng>.Instance.getData(sName)) as GameObject;
        goObj.name = sName;

        // The window script is the type named exactly like the asset and is added at run time, so
        // unlike addLoadPrefab the prefab need not carry GS_WindowBase already.
        System.Type tType = System.Type.GetType(sName);
        goObj.GetComponent<RectTransform>().SetParent(goWindowRoot.transform);
        goObj.transform.localPosition = Vector3.zero;
        goObj.transform.localScale = Vector3.one;

        int nId = _entryWindowId();
        nNextWindow = nId;
        goObj.AddComponent(tType);
        // setup receives the new id and the current one, so the window being replaced or covered
        // becomes this window's predecessor for closeWindow.
        goObj.GetComponent<GS_WindowBase>().setup(nNextWindow, nCurrentWindow);
        goObj.GetComponent<GS_WindowBase>().onRightClick = actRightBtn;
        goObj.GetComponent<GS_WindowBase>().onLeftClick = actLeftBtn;
        goObj.GetComponent<GS_WindowBase>().onCenterClick = actCenterBtn;
        goObj.GetComponent<GS_WindowBase>().onCloseClick = actCloseBtn;
        goObj.GetComponent<GS_WindowBase>().setParam(dicParam);
        dicWindow.Add(nId, goObj);

        // Addressablesを解放
        SingletonMono<GS_AddressablesMng>.Instance.release(sName);

        // 表示開始処理
        if (1 < dicWindow.Count)
        {
            // With other windows open, CHANGE hides the current one and leaves the new one for
            // update to draw once that hide ends; ADD draws the new one on top at once and freezes
            // the old one's buttons. NEXT and the other modes draw nothing here.
            if (E_ADD_MODE.CHANGE == eMode)
            {
                GameObject goNow = dicWindow[nCurrentWindow];
                goNow.GetComponent<GS_WindowBase>().hideStart();
            }
            else if (E_ADD_MODE.ADD == eMode)
            {
                GameObject goNext = dicWindow[nNextWindow];
                _setButtonEnable(dicWindow[nCurrentWindow], false);
                goNext.GetComponent<GS_WindowBase>().drawStart();
                nCurrentWindow = nNextWindow;
            }
        }
        else
        {
            // The first window has nothing to replace, so it is drawn immediately whatever the
            // mode.
            dicWindow[nNextWindow].GetComponent<GS_WindowBase>().drawStart();
            nCurrentWindow = nNextWindow;
        }

        // Only for the first window: the key preset in force before any window is saved for the
        // last close, and the filter fades in.
        if (1 >= dicWindow.Count)
        {
            ePreset_Prev = GameInput.getKeyPreset();

            goFilter.GetComponent<CP_DrawStyle>().startActIn();
        }
        // Same filter placement as in update, counted with the new window included.
        goFilter.transform.SetSiblingIndex(dicWindow.Count - 1);

        return nId;
    }

    /// <summary>
    /// プレハブウィンドウを追加表示する
    /// </summary>
    public int addLoadPrefab(E_ADD_MODE eMode,
        string sName,
        Dictionary<string, string> dicParam,
        OnButtonClick actBtn = null)
    {
        // Routes one callback to all four buttons.
        return addLoadPrefab(eMode, sName, dicParam, actBtn, actBtn, actBtn, actBtn);
    }
    /// <summary>
    /// プレハブウィンドウを追加表示する
    /// </summary>
    public int addLoadPrefab(E_ADD_MODE eMode,
        string sName,
        Dictionary<string, string> dicParam,
        OnButtonClick actBtn,
        OnCloseWindow actClose)
    {
        int nId = addLoadPrefab(eMode, sName, dicParam, actBtn, actBtn, actBtn, actBtn);
        // update calls this with the window once its closing hide has finished.
        dicWindow[nId].GetComponent<GS_WindowBase>().onCloseWindow = actClose;

        return nId;
    }
    /// <summary>
    /// プレハブウィンドウを追加表示する
    /// </summary>
    public int addLoadPrefab(E_ADD_MODE eMode,
        string sName,
        Dictionary<string, string> dicParam,
        OnButtonClick actRightBtn,
        OnButtonClick actLeftBtn,
        OnButtonClick actCenterBtn,
        OnButtonClick actCloseBtn)
    {
        // Same flow as addAssetPrefab except that the prefab must already hold a GS_WindowBase
        // component and the key preset switches to DEFAULT_WINDOW at the end.
        eAddMode = eMode;

        SingletonMono<GS_AddressablesMng>.Instance.load(sName);

        GameObject goObj = GameObject.Instantiate(SingletonMono<GS_AddressablesMng>.Instance.getData(sName)) as GameObject;
        goObj.name = sName;

        goObj.GetComponent<RectTransform>().SetParent(goWindowRoot.transform);
        goObj.transform.localPosition = Vector3.zero;
        goObj.transform.localScale = Vector3.one;

        int nId = _entryWindowId();
        nNextWindow = nId;
        goObj.GetComponent<GS_WindowBase>().setup(nNextWindow, nCurrentWindow);
        goObj.GetComponent<GS_WindowBase>().onRightClick = actRightBtn;
        goObj.GetComponent<GS_WindowBase>().onLeftClick = actLeftBtn;
        goObj.GetComponent<GS_WindowBase>().onCenterClick = actCenterBtn;
        goObj.GetComponent<GS_WindowBase>().onCloseClick = actCloseBtn;
        goObj.GetComponent<GS_WindowBase>().setParam(dicParam);
        dicWindow.Add(nId, goObj);

        // Addressablesを解放
        SingletonMono<GS_AddressablesMng>.Instance.release(sName);

        // 表示開始処理
        if (1 < dicWindow.Count)
        {
            if (E_ADD_MODE.CHANGE == eMode)
            {
                dicWindow[nCurrentWindow].GetComponent<GS_WindowBase>().hideStart();
            }
            else if (E_ADD_MODE.ADD == eMode)
            {
                _setButtonEnable(dicWindow[nCurrentWindow], false);
                dicWindow[nNextWindow].GetComponent<GS_WindowBase>().drawStart();
                nCurrentWindow = nNextWindow;
            }
        }
        else
        {
            dicWindow[nNextWindow].GetComponent<GS_WindowBase>().drawStart();
            nCurrentWindow = nNextWindow;
        }
        if (1 >= dicWindow.Count)
        {
            ePreset_Prev = GameInput.getKeyPreset();

            goFilter.GetComponent<CP_DrawStyle>().startActIn();
        }
        goFilter.transform.SetSiblingIndex(dicWindow.Count - 1);

        // Applied after ePreset_Prev was saved, so closing the last window returns to the preset
        // from before the first one opened.
        GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.DEFAULT_WINDOW);

        return nId;
    }
    /// <summary>
    /// 共通プレハブウィンドウを追加表示する
    /// </summary>
    public int addCommonPrefab(E_ADD_MODE eMode,
        string sName,
        Dictionary<string, string> dicParam,
        int eBtnType,
        float fHeight = 0.0f,
        OnButtonClick actRightBtn = null,
        OnButtonClick actLeftBtn = null,
        OnButtonClick actCenterBtn = null,
        OnButtonClick actCloseBtn = null)
    {
        // The prefab name is built from eBtnType, e.g. 2 gives "Win_Common2Button".
        int nId = addLoadPrefab(eMode, "Win_Common" + eBtnType + "Button", dicParam, actRightBtn, actLeftBtn, actCenterBtn, actCloseBtn);
        // Height is only ever raised; e.g. the default 0 or 400 keeps the prefab height, while 600
        // sets it to 600.
        if (COMMON_WINDOW_HEIGHT < fHeight)
        {
            dicWindow[nId].GetComponent<RectTransform>().sizeDelta = new Vector2(dicWindow[nId].GetComponent<RectTransform>().sizeDelta.x,  fHeight);
        }
        // Renamed only after loading, because the asset name was needed to load the prefab.
        dicWindow[nId].name = string.Format("{0}", sName);
        return nId;
    }
    /// <summary>
    /// 共通プレハブウィンドウを追加表示する
    /// </summary>
    public int addCommonNoTitlePrefab(E_ADD_MODE eMode,
        string sName,
        Dictionary<string, string> dicParam,
        E_BTN_TYPE eBtnType,
        float fHeight = 0.0f,
        OnButtonClick actRightBtn = null,
        OnButtonClick actLeftBtn = null,
        OnButtonClick actCenterBtn = null,
        OnButtonClick actCloseBtn = null)
    {
        // The enum is cast to its number, e.g. E_BTN_TYPE.R gives "Win_CommonNoTitle2Button".
        int nId = addLoadPrefab(eMode, "Win_CommonNoTitle" + (int)eBtnType + "Button", dicParam, actRightBtn, actLeftBtn, actCenterBtn, actCloseBtn);
        if (COMMON_WINDOW_HEIGHT < fHeight)
        {
            dicWindow[nId].GetComponent<RectTransform>().sizeDelta = new Vector2(dicWindow[nId].GetComponent<RectTransform>().sizeDelta.x, fHeight);
        }
        dicWindow[nId].name = string.Format("{0}", sName);
        return nId;
    }

    //----------------------------
    // クローズ系
    //----------------------------
    /// <summary>
    /// ウィンドウをクローズ
    /// </summary>
    public void closeWindow(int nPrevId = 0)
    {
        // Returns without effect before init or when no window is open.
        if ((null == dicWindow) || (0 == dicWindow.Count))
        {
            return;
        }

        eAddMode = E_ADD_MODE.PREV;

        GameObject goNow = dicWindow[nCurrentWindow];
        goNow.GetComponent<GS_WindowBase>().hideStart();

        // nPrevId is the window the close walk stops at and redraws; the default 0 keeps closing
        // back through every predecessor.
        nNextWindow = nPrevId;
        nPrevWindow = goNow.GetComponent<GS_WindowBase>().getPrevWindowId();

        // With a single window, the preset restore and filter fade start now rather than in
        // update.
        if (1 >= dicWindow.Count)
        {
            GameInput.updateKeyPreset(ePreset_Prev);
            goFilter.GetComponent<CP_DrawStyle>().startActOut();
        }
    }

    public void onClickEscape()
    {
        dicWindow[nCurrentWindow].GetComponent<GS_WindowBase>().onClickEscape();
    }
    public void closeWindow_next()
    {
        // Closes toward the window's NextId instead of its predecessor; nPrevWindow 0 makes update
        // destroy the current window and then draw NextId if it is nonzero.
        eAddMode = E_ADD_MODE.PREV;

        GameObject goNow = dicWindow[nCurrentWindow];
        goNow.GetComponent<GS_WindowBase>().hideStart();

        nNextWindow = goNow.GetComponent<GS_WindowBase>().NextId;
        nPrevWindow = 0;
    }

    public GS_WindowBase getCurrentWindow()
    {
        // Like onClickEscape, this indexes by nCurrentWindow and so needs an open window.
        return dicWindow[nCurrentWindow].GetComponent<GS_WindowBase>();
    }
    public int getCurrentWindowId()
    {
        return nCurrentWindow;
    }
    public bool isDrawWindow()
    {
        return (0 < dicWindow.Count);
    }
    public bool isBackWindow()
    {
        // True while a close started by closeWindow or closeWindow_next is still running.
        return (E_ADD_MODE.PREV == eAddMode);
    }

    public GameObject GetWindow(int id)
    {
        // Unknown or already closed ids give null instead of throwing.
        if (!dicWindow.ContainsKey(id))
        {
            return null;
        }

        return dicWindow[id];
    }
}
