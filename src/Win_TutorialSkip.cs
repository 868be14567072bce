/*
 * Drives a confirmation-style window configured from a string dictionary. setParam sets text,
 * button sprites, sound names, escape behaviour and a height fitted to the content. Selection
 * among the buttons changes through pointer enter and release events and through the overridden
 * update, and each change starts a 0.1 second glide of the optional cursor object that Update
 * animates. Clicks, closing and moves act only while the CP_DrawStyle on this object reports PLAY,
 * and button presses are reported through onCenterClick with the button index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/*
 * @brief	確認メッセージウィンドウ
 */

//! 確認メッセージウィンドウ
public class Win_TutorialSkip : GS_WindowBase
{
    public int nBtnCount;
    /// <summary>
    /// Button selected, with the cursor placed on it, when the window starts; without it nothing is
    /// preselected.
    /// </summary>
    public Button btnDefaulltSelect;

    [SerializeField] private GameObject goTitle = null;
    [SerializeField] private GameObject goMessage = null;
    /// <summary>
    /// Currently selected button; changed only by _moveSelect or by keyboard and pad navigation in
    /// update.
    /// </summary>
    private Button btnSelect;
    /// <summary>
    /// Button the pointer is over, kept between onEnter and onExit so onPointerUp can select it
    /// later.
    /// </summary>
    private Button pointerEnter = null;

    //! サーバー設定用カーソル
    [SerializeField] private GameObject goCursor = null;
    /// <summary>
    /// Glide state: while bMove is true, Update moves the cursor from vecStartPos to vecEndPos over
    /// 0.1 seconds starting at fAnimStartTime.
    /// </summary>
    public bool bMove;
    private float fAnimStartTime;
    private Vector2 vecStartPos;
    private Vector2 vecEndPos;

    //! Start
    void Start()
    {
        if (btnDefaulltSelect)
        {
            btnSelect = btnDefaulltSelect;
            btnSelect.Select();
            // Normalized time 1 jumps to the end of the Selected state, so the button shows as
            // selected at once instead of animating in.
            btnSelect.animator.Play("Selected", 0, 1.0f);

            // カーソル位置調整
            if (goCursor)
            {
                // The cursor is snapped to the initial button, not glided.
                goCursor.transform.localPosition = btnSelect.transform.localPosition;
                goCursor.transform.localScale = btnSelect.transform.localScale;
            }
        }
    }

    //! Update
    void Update()
    {
        // カーソルの動きを補完
        if (goCursor && bMove)
        {
            // Example: 0.05 s after the start the rate is 0.5 and the cursor is halfway. Lerp
            // clamps values above 1, so a late frame lands exactly on the end before bMove clears.
            // The Vector2 endpoints give the cursor a z of 0.
            var l_fNowRate = (Time.time - this.fAnimStartTime) / 0.1f;
            goCursor.transform.localPosition = Vector3.Lerp(vecStartPos, vecEndPos, l_fNowRate);
            if (1.0f <= l_fNowRate)
            {
                bMove = false;
            }
        }
    }

    public void _moveSelect(Button btn)
    {
        // Reselecting the current button does nothing, so no glide restarts.
        if (btnSelect == btn)
        {
            return;
        }
        // The cursor glide runs only when a cursor object is assigned, as in Start and update.
        if (goCursor)
        {
            // Starting from the cursor's present position lets a move made mid-glide continue
            // smoothly toward the new target.
            vecStartPos = goCursor.transform.localPosition;
            vecEndPos = btn.transform.localPosition;
            fAnimStartTime = Time.time;
            bMove = true;
        }
        btnSelect = btn;
        btnSelect.Select();
    }

    //! パラメーターセット
    public override void setParam(Dictionary<string, string> dicParam)
    {
        // A null dictionary leaves the window unchanged. Every key below is optional, and only
        // keys that are present overwrite settings.
        if (null == dicParam)
        {
            return;
        }

        if (dicParam.ContainsKey(GS_WindowMng.KEY_TITLE))
        {
            if (goTitle)
            {
                goTitle.GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_TITLE];
            }
        }

        if (dicParam.ContainsKey(GS_WindowMng.KEY_MESSAGE))
        {
            // goMessage must be assigned, because the sizing at the end of this method always
            // reads it.
            goMessage.GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_MESSAGE];
        }
        if (dicParam.ContainsKey(GS_WindowMng.KEY_MESSAGE_ALIGNMENT))
        {
            // The value is the integer of a TextAnchor member. A non-numeric value makes int.Parse
            // throw and stops the rest of the setup.
            goMessage.GetComponent<Text>().alignment = (TextAnchor)int.Parse(dicParam[GS_WindowMng.KEY_MESSAGE_ALIGNMENT]);
        }

        // ボタンテキストのセット
        if (dicParam.ContainsKey(GS_WindowMng.KEY_L_BTN))
        {
            // Button labels are found by child path, and a missing child skips that label.
            if (transform.Find("Button/LeftButton/Text"))
            {
                transform.Find("Button/LeftButton/Text").GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_L_BTN];
            }
        }
        if (dicParam.ContainsKey(GS_WindowMng.KEY_R_BTN))
        {
            if (transform.Find("Button/RightButton/Text"))
            {
                transform.Find("Button/RightButton/Text").GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_R_BTN];
            }
        }
        if (dicParam.ContainsKey(GS_WindowMng.KEY_C_BTN))
        {
            if (transform.Find("Button/CenterButton/Text"))
            {
                transform.Find("Button/CenterButton/Text").GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_C_BTN];
            }
        }

        // ボタンの画像設定
        if (dicParam.ContainsKey(GS_WindowMng.KEY_L_TYPE))
        {
            if (transform.Find("Button/LeftButton/Button"))
            {
                // Type "0" selects the NO button sprite; any other value selects YES.
                transform.Find("Button/LeftButton/Button").GetComponent<Image>().sprite =
                    Singleton<GX_Sprite>.Instance.getSprite("Common",
                    ("0" == dicParam[GS_WindowMng.KEY_L_TYPE]) ? GS_WindowMng.BTN_COMMON_NO : GS_WindowMng.BTN_COMMON_YES);
            }
        }
        if (dicParam.ContainsKey(GS_WindowMng.KEY_R_TYPE))
        {
            if (transform.Find("Button/RightButton/Button"))
            {
                transform.Find("Button/RightButton/Button").GetComponent<Image>().sprite =
                    Singleton<GX_Sprite>.Instance.getSprite("Common",
                    ("0" == dicParam[GS_WindowMng.KEY_R_TYPE]) ? GS_WindowMng.BTN_COMMON_NO : GS_WindowMng.BTN_COMMON_YES);
            }
        }
        if (dicParam.ContainsKey(GS_WindowMng.KEY_C_TYPE))
        {
            if (transform.Find("Button/CenterButton/Button"))
            {
                transform.Find("Button/CenterButton/Button").GetComponent<Image>().sprite =
                    Singleton<GX_Sprite>.Instance.getSprite("Common",
                    ("0" == dicParam[GS_WindowMng.KEY_C_TYPE]) ? GS_WindowMng.BTN_COMMON_NO : GS_WindowMng.BTN_COMMON_YES);
            }
        }

        // ボタンの画像設定
        if (dicParam.ContainsKey(GS_WindowMng.KEY_C_ASSET_NAME))
        {
            if (transform.Find("Button/CenterButton/Button"))
            {
                var l_sAssetPath = "" as string;
                var l_sAssetName = "" as string;
                // The given asset name is used only together with a non-empty path; otherwise the
                // sprite comes from the "Common" set.
                if (dicParam.ContainsKey(GS_WindowMng.KEY_C_ASSET_PATH) && false == string.IsNullOrEmpty(dicParam[GS_WindowMng.KEY_C_ASSET_PATH]))
                {
                    l_sAssetPath = dicParam[GS_WindowMng.KEY_C_ASSET_PATH];
                    l_sAssetName = dicParam[GS_WindowMng.KEY_C_ASSET_NAME];
                }
                else
                {
                    l_sAssetPath = "";
                    l_sAssetName = "Common";
                }

                var l_sSpName = "" as string;
                if (!dicParam.ContainsKey(GS_WindowMng.KEY_C_SP_NAME))
                {
                    l_sSpName = "";
                }
                else
                {
                    l_sSpName = dicParam[GS_WindowMng.KEY_C_SP_NAME];
                }

                var spReturn = null as Sprite;
                // With no path, l_sSpName is looked up in the named set through GX_Sprite. With a
                // path but no sprite name, the asset named l_sAssetName is loaded from that asset
                // bundle. With both a path and a sprite name, the button gets no sprite.
                if (string.IsNullOrEmpty(l_sAssetPath))
                {
                    spReturn = Singleton<GX_Sprite>.Instance.getSprite(l_sAssetName, l_sSpName);
                }
                else if (string.IsNullOrEmpty(l_sSpName))
                {
                    spReturn = Singleton<GS_AssetBundleMng>.Instance.getAssetBundle(l_sAssetPath)
                                    .LoadAsset<Sprite>(l_sAssetName);
                }
                else
                {
                    spReturn = null;
                }

                transform.Find("Button/CenterButton/Button").GetComponent<Image>().sprite = spReturn;
            }
        }

        // 背景設定
        if (dicParam.ContainsKey(GS_WindowMng.KEY_BG_ASSET_NAME))
        {
            if (transform.Find("Button/CenterButton/Button"))
            {
                // The background sprite follows the same rules as the center button but is written
                // to the BG child.
                var l_sAssetPath = "" as string;
                var l_sAssetName = "" as string;
                if (dicParam.ContainsKey(GS_WindowMng.KEY_BG_ASSET_PATH) && false == string.IsNullOrEmpty(dicParam[GS_WindowMng.KEY_BG_ASSET_PATH]))
                {
                    l_sAssetPath = dicParam[GS_WindowMng.KEY_BG_ASSET_PATH];
                    l_sAssetName = dicParam[GS_WindowMng.KEY_BG_ASSET_NAME];
                }
                else
                {
                    l_sAssetPath = "";
                    l_sAssetName = "Common";
                }

                var l_sSpName = "" as string;
                if (!dicParam.ContainsKey(GS_WindowMng.KEY_BG_SP_NAME))
                {
                    l_sSpName = "";
                }
                else
                {
                    l_sSpName = dicParam[GS_WindowMng.KEY_BG_SP_NAME];
                }

                var spReturn = null as Sprite;
                if (string.IsNullOrEmpty(l_sAssetPath))
                {
                    spReturn = Singleton<GX_Sprite>.Instance.getSprite(l_sAssetName, l_sSpName);
                }
                else if (string.IsNullOrEmpty(l_sSpName))
                {
                    spReturn = Singleton<GS_AssetBundleMng>.Instance.getAssetBundle(l_sAssetPath)
                                    .LoadAsset<Sprite>(l_sAssetName);
                }
                else
                {
                    spReturn = null;
                }

                transform.Find("BG").GetComponent<Image>().sprite = spReturn;
            }
        }

        // SEセット
        if (dicParam.ContainsKey(GS_WindowMng.KEY_SE_L_CLICK))
        {
            // These override the inherited click and close sound names.
            sSeLeftClick = dicParam[GS_WindowMng.KEY_SE_L_CLICK];
        }
        if (dicParam.ContainsKey(GS_WindowMng.KEY_SE_R_CLICK))
        {
            sSeRightClick = dicParam[GS_WindowMng.KEY_SE_R_CLICK];
        }
        if (dicParam.ContainsKey(GS_WindowMng.KEY_SE_C_CLICK))
        {
            sSeCenterClick = dicParam[GS_WindowMng.KEY_SE_C_CLICK];
        }
        if (dicParam.ContainsKey(GS_WindowMng.KEY_SE_CLOSE))
        {
            sSeCloseClick = dicParam[GS_WindowMng.KEY_SE_CLOSE];
        }

        // ウィンドウサイズ調整
        var l_vecSize = gameObject.GetComponent<RectTransform>().sizeDelta;
        // Image scale applies when the optional Image child is wider than 518. It stays 1
        // otherwise, and also when an explicit height is given.
        var l_fScale = 1.0f;
        if (dicParam.ContainsKey(GS_WindowMng.KEY_WIN_SIZE_HEIGHT))
        {
            // An explicit height is used as is, skipping both the content fitting and the minimum;
            // non-numeric text throws.
            l_vecSize.y = int.Parse(dicParam[GS_WindowMng.KEY_WIN_SIZE_HEIGHT]);
        }
        else
        {
            // ウィンドウ高さ調整
            if (goTitle)
            {
                // Base height before content: 300 with a title object, 200 without.
                l_vecSize.y = 300f;
            }
            else
            {
                l_vecSize.y = 200f;
            }
            if (gameObject.transform.Find("Image"))
            {
                if (null != gameObject.transform.Find("Image").GetComponent<Image>().sprite)
                {
                    if (518f < gameObject.transform.Find("Image").GetComponent<RectTransform>().sizeDelta.x)
                    {
                        // Example: an image 1036 wide and 200 tall gets scale 0.5 and adds 100 to
                        // the height.
                        l_fScale = 518f / gameObject.transform.Find("Image").GetComponent<RectTransform>().sizeDelta.x;
                    }
                    l_vecSize.y += gameObject.transform.Find("Image").GetComponent<RectTransform>().sizeDelta.y * l_fScale;
                    gameObject.transform.Find("Image").localScale = new Vector3(l_fScale, l_fScale, 1f);
                }
                else
                {
                    // An Image child without a sprite is hidden and adds nothing.
                    gameObject.transform.Find("Image").gameObject.SetActive(false);
                }
            }
            l_vecSize.y += goMessage.GetComponent<Text>().preferredHeight;
            if (goTitle)
            {
                // Minimum heights are 450 with a title and 300 without. For example, no title, no
                // image and a message preferred height of 60 give 200 + 60 = 260, which is raised
                // to 300.
                if (450f > l_vecSize.y)
                {
                    l_vecSize.y = 450f;
                }
            }
            else
            {
                if (300f > l_vecSize.y)
                {
                    l_vecSize.y = 300f;
                }
            }
        }
        gameObject.GetComponent<RectTransform>().sizeDelta = l_vecSize;

        float l_fTop, l_fBottom;
        if (goTitle)
        {
            // Top and bottom are the limits of the message area relative to the window center: 110
            // and 170 in from the edges with a title, 10 and 120 without.
            l_fTop = gameObject.GetComponent<RectTransform>().sizeDelta.y / 2f - 110;
            l_fBottom = -gameObject.GetComponent<RectTransform>().sizeDelta.y / 2f + 170;
        }
        else
        {
            l_fTop = gameObject.GetComponent<RectTransform>().sizeDelta.y / 2f - 10f;
            l_fBottom = -gameObject.GetComponent<RectTransform>().sizeDelta.y / 2f + 120;
        }

        // メッセージ高さ調整
        if (gameObject.transform.Find("Image") && null != gameObject.transform.Find("Image").GetComponent<Image>().sprite)
        {
            // The image's scaled height comes off the top limit. With an explicit height the scale
            // is still 1, so the full image height is removed.
            l_fTop -= gameObject.transform.Find("Image").GetComponent<RectTransform>().sizeDelta.y * l_fScale;
        }
        // Example without title or image at height 300: top is 140 and bottom is -30, so the
        // message is centered at y 55.
        goMessage.GetComponent<RectTransform>().anchoredPosition = new Vector2(goMessage.GetComponent<RectTransform>().anchoredPosition.x, (l_fTop + l_fBottom) / 2);
        // While bottom is negative, which both minimum heights ensure, this height works out to
        // -130 without a title or -280 with one, less any image height, whatever the window
        // height.
        goMessage.GetComponent<RectTransform>().sizeDelta = new Vector2(goMessage.GetComponent<RectTransform>().sizeDelta.x, l_fTop + Mathf.Abs(l_fBottom) - gameObject.GetComponent<RectTransform>().sizeDelta.y);

        if (dicParam.ContainsKey(GS_WindowMng.KEY_ENABLE_ESCAPE))
        {
            // Only "1" enables escape; any other value disables it, and a missing key keeps the
            // inherited setting.
            if (dicParam[GS_WindowMng.KEY_ENABLE_ESCAPE] == "1")
            {
                bEnableEscape = true;
            }
            else
            {
                bEnableEscape = false;
            }
        }
    }

    //! Escapeキー押下
    public override void onClickEscape()
    {
        // Escape closes back to nPrevId when it is enabled and the window is either in PLAY or has
        // no draw action type.
        if (!bEnableEscape)
        {
            return;
        }

        // 操作可能状態なら処理
        if ((CP_DrawStyle.E_ACT_STATE.PLAY == GetComponent<CP_DrawStyle>().getState()) ||
            (CP_DrawStyle.E_ACT_TYPE.ACT_TYPE_NONE == GetComponent<CP_DrawStyle>().getActType()))
        {
            Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
        }
    }

    //! 左ボタンクリック
    public void onClick(int nBtn)
    {
        // 操作可能状態でないなら何もしない
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
        {
            return;
        }

        // クリックイベント
        onCenterClick.Invoke(gameObject, nBtn);
    }

    //! 閉じるボタンクリック
    public void onClose()
    {
        // 操作可能状態でないなら何もしない
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
        {
            return;
        }


        // クリックイベント
        if (null != onCloseClick)
        {
            // A registered close handler replaces the default close; the window closes itself back
            // to nPrevId only when there is no handler.
            onCloseClick.Invoke(gameObject, 0);
        }
        else
        {
            Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
        }
    }


    /// <summary>
    /// The pointer target is recorded before any early return, so onPointerUp can still act on it.
    /// While a press is in progress, the click is cancelled and the selection change waits for the
    /// pointer release.
    /// </summary>
    public void onEnter(GameObject go, PointerEventData eventData)
    {
        // ゲームマスターにExitイベントが先送りにされていたら消す
        pointerEnter = go.GetComponent<Button>();
        if (null != eventData.pointerClick)
        {
            eventData.eligibleForClick = false;
            return;
        }

        // 操作可能状態でないなら何もしない
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
        {
            return;
        }

        // 同じなら処理しない
        if (btnSelect.GetComponent<Button>() == go.GetComponent<Button>())
        {
            return;
        }

        // 処理
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor",GS_AudioMng.E_SE_PLAY_TYPE.LARGE) ;

        _moveSelect(go.GetComponent<Button>());
       
    }

    public void onExit(GameObject go, PointerEventData eventData)
    {
        pointerEnter = null;
    }

    //! マウスアップ
    public void onPointerUp(GameObject go, PointerEventData eventData)
    {
        // ゲームマスターに先送りにされていたら実行
        if (null == pointerEnter)
        {
            // Nothing happens when the release comes with the pointer outside every button.
            // Example: if an active press deferred onEnter for the right button and the release
            // reports go as the left button, the right button is selected below.
            return;
        }
        // 同じなら処理しない
        if (go == pointerEnter.gameObject)
        {
            // Releasing on the object passed as go leaves the selection alone.
            return;
        }

        // サウンド再生
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        // キーボード・パッドの操作を引き継ぐ
        _moveSelect(pointerEnter);
    }

    //! 更新
    public override void update()
    {
        // 操作可能状態でないなら何もしない
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
        {
            return;
        }

        //プレイヤー番号を定義
        GS_Input.E_TYPE btn_sel = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        // 入力判定
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, btn_sel))
        {
            // 選択ボタンを押す
            if (btnSelect)
            {
                // The A key plays the Click animation and fires the button's onClick. Cancel and
                // navigation are not checked in a frame where A is down, even when no button is
                // selected.
                btnSelect.GetComponent<Animator>().SetTrigger("Click");
                btnSelect.onClick?.Invoke();
                return;
            }
        }
        else
        {
            // Cancel goes through onClose, so a registered close handler sees it the same way as
            // the close button.
            if (GameInput.getCancelKey())
            {
                //Escapeで閉じる
                onClose();
                return;
            }

            // 選択ボタンの更新
            // 選択の移動
            Button l_btnMoveTo;
            // The cursor moves only when the reported button differs from the current selection.
            GameMaster.navigateButton(btn_sel, btnSelect, out l_btnMoveTo);
            // 更新があれば
            if (l_btnMoveTo != btnSelect)
            {
                // サウンド再生
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                // カーソル移動
                if (goCursor)
                {
                    // Same glide setup as _moveSelect, starting from wherever the cursor is now.
                    vecStartPos = goCursor.transform.localPosition;
                    vecEndPos = l_btnMoveTo.transform.localPosition;
                    fAnimStartTime = Time.time;
                    bMove = true;
                }

                btnSelect = l_btnMoveTo;
            }
        }
    }

    public override void drawStart()
    {
        // 更新
        base.drawStart();
    }
    public override void hideStart()
    {
        GetComponent<CP_DrawStyle>().getState();
        base.hideStart();
    }
}

//! EOF
