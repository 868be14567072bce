/*
 * Drives a general message dialog. It fills its title, message, button labels and sprites, sounds
 * and size from a string dictionary, then handles confirm, cancel and directional input while its
 * CP_DrawStyle reports the PLAY state. Start selects the default button and puts the cursor on it.
 * update moves the selection through GameMaster.navigateButton and records start and end
 * positions, which Update uses to glide the cursor over 0.1 seconds. Button presses go to the
 * onLeftClick, onRightClick and onCenterClick callbacks with indices 1, 2 and 3. Closing goes to
 * onCloseClick, or straight to GS_WindowMng.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class WinCommon : GS_WindowBase
{
    #region 変数
    public int nBtnCount = 0;
    public Button btnDefaulltSelect = null;

    [SerializeField]
    private GameObject goTitle;
    [SerializeField]
    private GameObject goMessage;

    /// <summary>
    /// The button that confirm input acts on; in this class it changes only in Start and update,
    /// not through the EventSystem's own selection.
    /// </summary>
    private Button btnSelect = null;

    [SerializeField]
    private GameObject goCursor = null;
    /// <summary>
    /// True while the cursor glide is running; Update clears it once the glide completes.
    /// </summary>
    public bool bMove = false;
    private float fAnimStartTime = 0.0f;

    private Vector2 vecStartPos;
    private Vector2 vecEndPos;
    private Vector2 vecStartSize;
    private Vector2 vecEndSize;
    #endregion

    #region MonoBehaviourコールバック
    private void Awake()
    {
    }
    // Start is called before the first frame update
    private void Start()
    {
        // Without a default button, btnSelect stays null, so confirm does nothing until navigation
        // sets it.
        if (btnDefaulltSelect)
        {
            btnSelect = btnDefaulltSelect;
            // Normalized time 1.0 jumps to the end of the Selected state, so the highlight shows
            // at once instead of animating in.
            btnSelect.Select();
            btnSelect.animator.Play("Selected", 0, 1.0f);

            if (goCursor)
                goCursor.transform.localPosition = btnSelect.transform.localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (goCursor)
        {
            if (bMove)
            {
                // Progress runs from 0 to 1 over 0.1 seconds, so 0.05 s after the start gives 0.5,
                // halfway. Lerp clamps values above 1, so the cursor ends exactly on the target,
                // and assigning the Vector2 sets the local z to 0.
                float fPos = (Time.time - fAnimStartTime) / 0.1f;
                goCursor.transform.localPosition = Vector2.Lerp(vecStartPos, vecEndPos, fPos);
                if (fPos >= 1.0f)
                    bMove = false;
            }
        }
    }
    #endregion

    #region ゲッター&セッター

    /// <summary>
    /// パラメーターセット（必要に応じて上書き）
    /// </summary>
    public override void setParam(Dictionary<string, string> dicParam)
    {
        // A null dictionary leaves everything untouched, including the size and layout computed
        // below.
        if (null == dicParam)
            return;

        // Each key is applied only when present, so an absent key keeps what the prefab already
        // shows.
        if (dicParam.ContainsKey(GS_WindowMng.KEY_TITLE))
        {
            if (goTitle)
                goTitle.GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_TITLE];

        }

        // goMessage is used without a null check here and in the layout below, so the message
        // object must be assigned.
        if (dicParam.ContainsKey(GS_WindowMng.KEY_MESSAGE))
            goMessage.GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_MESSAGE];

        // The value is the integer of a TextAnchor member, e.g. "4" for MiddleCenter; int.Parse
        // throws FormatException on non-numeric text.
        if (dicParam.ContainsKey(GS_WindowMng.KEY_MESSAGE_ALIGNMENT))
            goMessage.GetComponent<Text>().alignment = (TextAnchor)int.Parse(dicParam[GS_WindowMng.KEY_MESSAGE_ALIGNMENT]);

        // Labels are found by fixed child paths under Button; a missing path skips that label
        // silently.
        if (dicParam.ContainsKey(GS_WindowMng.KEY_L_BTN))
        {
            if (transform.Find("Button/LeftButton/Text"))
                transform.Find("Button/LeftButton/Text").GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_L_BTN];
        }

        if (dicParam.ContainsKey(GS_WindowMng.KEY_R_BTN))
        {
            if (transform.Find("Button/RightButton/Text"))
                transform.Find("Button/RightButton/Text").GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_R_BTN];
        }

        if (dicParam.ContainsKey(GS_WindowMng.KEY_C_BTN))
        {
            if (transform.Find("Button/CenterButton/Text"))
                transform.Find("Button/CenterButton/Text").GetComponent<Text>().text = dicParam[GS_WindowMng.KEY_C_BTN];
        }

        // A type of "0" gives the NO sprite from the Common atlas; any other value, including an
        // empty one, gives the YES sprite.
        if (dicParam.ContainsKey(GS_WindowMng.KEY_L_TYPE))
        {
            if (transform.Find("Button/LeftButton/Button"))
                transform.Find("Button/LeftButton/Button").GetComponent<Image>().sprite = Singleton<GX_Sprite>.Instance.getSprite("Common", "0" == dicParam[GS_WindowMng.KEY_L_TYPE] ? GS_WindowMng.BTN_COMMON_NO : GS_WindowMng.BTN_COMMON_YES);
        }

        if (dicParam.ContainsKey(GS_WindowMng.KEY_R_TYPE))
        {
            if (transform.Find("Button/RightButton/Button"))
                transform.Find("Button/RightButton/Button").GetComponent<Image>().sprite = Singleton<GX_Sprite>.Instance.getSprite("Common", "0" == dicParam[GS_WindowMng.KEY_R_TYPE] ? GS_WindowMng.BTN_COMMON_NO : GS_WindowMng.BTN_COMMON_YES);
        }

        if (dicParam.ContainsKey(GS_WindowMng.KEY_C_TYPE))
        {
            if (transform.Find("Button/CenterButton/Button"))
                transform.Find("Button/CenterButton/Button").GetComponent<Image>().sprite = Singleton<GX_Sprite>.Instance.getSprite("Common", "0" == dicParam[GS_WindowMng.KEY_C_TYPE] ? GS_WindowMng.BTN_COMMON_NO : GS_WindowMng.BTN_COMMON_YES);
        }

        // The center button's sprite comes from one of three sources. Without an asset path, the
        // KEY_C_ASSET_NAME value is not used: the sprite named by KEY_C_SP_NAME (empty if absent)
        // is looked up in the Common atlas. With a path and no sprite name, the asset named by
        // KEY_C_ASSET_NAME is loaded as a Sprite from that asset bundle. With both a path and a
        // sprite name, the sprite is null.
        if (dicParam.ContainsKey(GS_WindowMng.KEY_C_ASSET_NAME))
        {
            if (transform.Find("Button/CenterButton/Button"))
            {
                string strAssetbundle = "";
                string strAsset = "";
                string strSprite = "";

                // アセットバンドル未指定 = Commonアセットバンドルを指定する
                if (false == dicParam.ContainsKey(GS_WindowMng.KEY_C_ASSET_PATH) ||
                    true == string.IsNullOrEmpty(dicParam[GS_WindowMng.KEY_C_ASSET_PATH]))
                {
                    strAssetbundle = "";
                    strAsset = "Common";
                }
                else
                {
                    strAssetbundle = dicParam[GS_WindowMng.KEY_C_ASSET_PATH];
                    strAsset = dicParam[GS_WindowMng.KEY_C_ASSET_NAME];
                }

                // アトラス内のSprite名（省略時はアセットバンドルから直接取得）
                if (false == dicParam.ContainsKey(GS_WindowMng.KEY_C_SP_NAME))
                    strSprite = "";
                else
                    strSprite = dicParam[GS_WindowMng.KEY_C_SP_NAME];

                Sprite sp;
                if (string.IsNullOrEmpty(strAssetbundle))
                    sp = Singleton<GX_Sprite>.Instance.getSprite(strAsset, strSprite);
                else
                {
                    if (string.IsNullOrEmpty(strSprite))
                        sp = Singleton<GS_AssetBundleMng>.Instance.getAssetBundle(strAssetbundle).LoadAsset<Sprite>(strAsset);
                    else
                        sp = null;
                }

                // The resolved sprite is assigned even when null, replacing whatever sprite the
                // button had.
                transform.Find("Button/CenterButton/Button").GetComponent<Image>().sprite = sp;
            }
        }

        // Resolves a sprite by the same three rules as the center button, using the BG keys, and
        // puts it on the BG child's image.
        if (dicParam.ContainsKey(GS_WindowMng.KEY_BG_ASSET_NAME))
        {
            if (transform.Find("Button/CenterButton/Button"))
            {
                string strAssetbundle = "";
                string strAsset = "";
                string strSprite = "";

                // アセットバンドル未指定 = Commonアセットバンドルを指定する
                if (false == dicParam.ContainsKey(GS_WindowMng.KEY_BG_ASSET_PATH) ||
                    true == string.IsNullOrEmpty(dicParam[GS_WindowMng.KEY_BG_ASSET_PATH]))
                {
                    strAssetbundle = "";
                    strAsset = "Common";
                }
                else
                {
                    strAssetbundle = dicParam[GS_WindowMng.KEY_BG_ASSET_PATH];
                    strAsset = dicParam[GS_WindowMng.KEY_BG_ASSET_NAME];
                }

                // アトラス内のSprite名（省略時はアセットバンドルから直接取得）
                if (false == dicParam.ContainsKey(GS_WindowMng.KEY_BG_SP_NAME))
                    strSprite = "";
                else
                    strSprite = dicParam[GS_WindowMng.KEY_BG_SP_NAME];

                Sprite sp;
                if (string.IsNullOrEmpty(strAssetbundle))
                    sp = Singleton<GX_Sprite>.Instance.getSprite(strAsset, strSprite);
                else
                {
                    if (string.IsNullOrEmpty(strSprite))
                        sp = Singleton<GS_AssetBundleMng>.Instance.getAssetBundle(strAssetbundle).LoadAsset<Sprite>(strAsset);
                    else
                        sp = null;
                }

                transform.Find("BG").GetComponent<Image>().sprite = sp;
            }
        }

        // Sound names are only stored into inherited fields here; nothing is played.
        if (dicParam.ContainsKey(GS_WindowMng.KEY_SE_L_CLICK))
            sSeLeftClick = dicParam[GS_WindowMng.KEY_SE_L_CLICK];

        if (dicParam.ContainsKey(GS_WindowMng.KEY_SE_R_CLICK))
            sSeRightClick = dicParam[GS_WindowMng.KEY_SE_R_CLICK];

        if (dicParam.ContainsKey(GS_WindowMng.KEY_SE_C_CLICK))
            sSeCenterClick = dicParam[GS_WindowMng.KEY_SE_C_CLICK];

        if (dicParam.ContainsKey(GS_WindowMng.KEY_SE_CLOSE))
            sSeCloseClick = dicParam[GS_WindowMng.KEY_SE_CLOSE];

        // Stays 1 unless the height is computed and the Image child is wider than 518; it then
        // scales both the image and the height it adds.
        float fPlusSize = 1.0f;
        Vector2 vecSize = gameObject.GetComponent<RectTransform>().sizeDelta;

        // An explicit height replaces the whole computed path, so the Image child is then neither
        // scaled nor hidden; the width read from the RectTransform is kept either way.
        if (dicParam.ContainsKey(GS_WindowMng.KEY_WIN_SIZE_HEIGHT))
			vecSize.y = int.Parse(dicParam[GS_WindowMng.KEY_WIN_SIZE_HEIGHT]);
        else
        {
            // Computed height: a base of 300 with a title or 200 without, plus the scaled Image
            // height and the message's preferred height, then raised to at least 450 or 300.
            if (goTitle)
                vecSize.y = 300;
			else
				vecSize.y = 200;

            if (gameObject.transform.Find("Image"))
            {
                // An Image child without a sprite is hidden and adds no height.
                if (null != gameObject.transform.Find("Image").GetComponent<Image>().sprite)
                {
                    // Wider images are shrunk to fit 518: a 1036 by 400 image gets fPlusSize 0.5,
                    // adds 200 to the height and is drawn at half scale.
                    if (518.0f < gameObject.transform.Find("Image").GetComponent<RectTransform>().sizeDelta.x)
                    {
                        fPlusSize = (518.0f / gameObject.transform.Find("Image").GetComponent<RectTransform>().sizeDelta.x);
                    }

                    vecSize.y += gameObject.transform.Find("Image").GetComponent<RectTransform>().sizeDelta.y * fPlusSize;
                    gameObject.transform.Find("Image").localScale = new Vector3(fPlusSize, fPlusSize, 1);
                }
                else
                    gameObject.transform.Find("Image").gameObject.SetActive(false);
            }

			// preferredHeight measures the message text and alignment set above, so those have to
			// be applied before this line.
			vecSize.y += goMessage.GetComponent<Text>().preferredHeight;

            if (goTitle)
            {
                if (vecSize.y < 450)
                    vecSize.y = 450;
            }
            else
            {
                if (vecSize.y < 300)
                    vecSize.y = 300;
            }
        }

        // Only the y of sizeDelta changes; x stays at the value read earlier.
        gameObject.GetComponent<RectTransform>().sizeDelta = vecSize;

        float fTopPos;
        float fUnderPos;
        // fTopPos and fUnderPos bound the message area relative to the window's centre: with a
        // title, 110 below the top edge and 170 above the bottom edge; without one, 10 and 120.
        if (goTitle)
        {
			fTopPos = (gameObject.GetComponent<RectTransform>().sizeDelta.y / 2.0f) - 110.0f;
			fUnderPos = (-gameObject.GetComponent<RectTransform>().sizeDelta.y / 2.0f) + 170.0f;
		}
		else
        {
            fTopPos = (gameObject.GetComponent<RectTransform>().sizeDelta.y / 2.0f) - 10.0f;
            fUnderPos = (-gameObject.GetComponent<RectTransform>().sizeDelta.y / 2.0f) + 120.0f;
        }

        if (gameObject.transform.Find("Image") && null != gameObject.transform.Find("Image").GetComponent<Image>().sprite)
        {
            // The image takes the top of the area, so the message band's top moves down by the
            // image's scaled height.
            fTopPos -= gameObject.transform.Find("Image").GetComponent<RectTransform>().sizeDelta.y * fPlusSize;
        }

        // The message is centred between the two bounds. With a title, height 450 and no image:
        // top 225 − 110 = 115, under −225 + 170 = −55, centre y 30.
        goMessage.GetComponent<RectTransform>().anchoredPosition = new Vector2(goMessage.GetComponent<RectTransform>().anchoredPosition.x, ((fTopPos + fUnderPos) / 2.0f));
        // The height term is top + |under| − window height; in the example 115 + 55 − 450 = −280.
        // On the computed path the minimums of 450 and 300 keep fUnderPos negative, so this comes
        // to −280 with a title and −130 without, minus any scaled image height.
        goMessage.GetComponent<RectTransform>().sizeDelta = new Vector2(goMessage.GetComponent<RectTransform>().sizeDelta.x, fTopPos + Mathf.Abs(fUnderPos) - gameObject.GetComponent<RectTransform>().sizeDelta.y);

        // Escape is enabled only by the exact value "1"; any other value disables it, and an
        // absent key keeps the inherited setting.
        if (dicParam.ContainsKey(GS_WindowMng.KEY_ENABLE_ESCAPE))
        {
            if (dicParam[GS_WindowMng.KEY_ENABLE_ESCAPE] == "1")
                bEnableEscape = true;
            else
                bEnableEscape = false;
        }

    }

    /// <summary>
    /// 戻るメッセージ
    /// </summary>
    public override void onClickEscape()
    {
        // Closes when escape is enabled and the window is either in PLAY state or running its OPEN
        // action, so escape also works while the window is opening.
        if (!bEnableEscape) return;
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() &&
            CP_DrawStyle.E_ACT_TYPE.OPEN != GetComponent<CP_DrawStyle>().getActType()) return;
        Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);        
    }

    /// <summary>
    /// ボタン押下時
    /// </summary>
    public void onClick(int nBtn)
    {
        // Presses are ignored unless the draw state is PLAY.
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
            return;

        // nBtn 1, 2 and 3 pick the left, right and center callbacks, each receiving this window
        // and the same index; any other value, or an unset callback, does nothing.
        if (2 == nBtn)
        {
            if (null != onRightClick)
                onRightClick.Invoke(gameObject, 2);
        }
        if (1 == nBtn)
        {
            if (null != onLeftClick)
                onLeftClick.Invoke(gameObject, 1);
        }
        if (3 == nBtn)
        {
            if (null != onCenterClick)
                onCenterClick.Invoke(gameObject, 3);
        }
    }

    /// <summary>
    /// ウィンドウ閉じる
    /// </summary>
    public void onClose()
    {
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
            return;

        // An onCloseClick callback takes over closing completely and receives index 0; only
        // without one does the window close itself through GS_WindowMng.
        if (null != onCloseClick)
            onCloseClick.Invoke(gameObject, 0);
        else
        {
            Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void update()
    {
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
            return;

        // Input is read for the device type assigned to player NO1.
        GS_Input.E_TYPE typeInput = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        if (GameInput.getKeyDown(GS_Input.E_KEY.A, typeInput))
        {
            // Confirm invokes the tracked button's onClick listeners directly, so it acts on
            // btnSelect even if the EventSystem has another button selected.
            if (btnSelect)
            {
                if (btnSelect.onClick != null)
                    btnSelect.onClick.Invoke();
            }
        }
        else if (GameInput.getCancelKey())
        {
            // Cancel goes through onClose, so an onCloseClick callback also handles it.
            onClose();
        }
        else
        {
            Button ret;
            GameMaster.navigateButton(typeInput, btnSelect, out ret);

            // On a change the glide starts from where the cursor is now, so a move during a
            // running glide continues from its current point.
            if (ret != btnSelect)
            {
                if (goCursor)
                {
                    vecStartPos = goCursor.transform.localPosition;
                    vecEndPos = ret.transform.localPosition;
                    vecStartSize = goCursor.GetComponent<RectTransform>().sizeDelta;
                    vecEndSize = ret.GetComponent<RectTransform>().sizeDelta;
                    fAnimStartTime = Time.time;
                    bMove = true;
                }

                // btnSelect updates whether or not a cursor exists; the EventSystem selection is
                // not changed here.
                btnSelect = ret;
            }
        }
    }

    /// <summary>
    /// ウィンドウ表示開始
    /// </summary>
    public override void drawStart()
    {
        base.drawStart();
    }

    /// <summary>
    /// ウィンドウ閉じ開始
    /// </summary>
    public override void hideStart()
    {
        GetComponent<CP_DrawStyle>().getState();

        base.hideStart();
    }
    #endregion
}
