/*
 * Shows a quit-confirmation window: its shutdown button plays the enter sound and calls
 * Application.Quit, and closing plays the cancel sound and passes to onCloseClick or GS_WindowMng.
 * Selection follows keyboard navigation and mouse hover through _moveSelect, which also starts the
 * 0.1-second cursor glide run by Update. Pointer handlers keep the hovered button in pointerEnter,
 * so a press dragged onto another button does not click it but moves the selection there on
 * release. Most handlers act only while CP_DrawStyle reports PLAY, and setParam reads nothing, so
 * escape keeps the inherited setting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.Events;


public class Win_AppShutdown : GS_WindowBase
{
    #region 変数
    public int nBtnCount = 0;
    public Button btnDefaulltSelect = null;

    private Button btnSelect = null;
    /// <summary>
    /// Button under the pointer, or null after it leaves; onPointerUp uses it.
    /// </summary>
    private Button pointerEnter = null;

    [SerializeField]
    private GameObject goCursor = null;
    public bool bMove = false;
    private float fAnimStartTime = 0.0f;

    private Vector2 vecStartPos;
    private Vector2 vecEndPos;
    #endregion

    #region MonoBehaviourコールバック
    private void Awake()
    {
    }
    // Start is called before the first frame update
    private void Start()
    {
        if (btnDefaulltSelect)
        {
            btnSelect = btnDefaulltSelect;
            btnSelect.Select();
            // Normalized time 1.0 shows the Selected state's final frame immediately.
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
                // Glide over 0.1 seconds: 0.05 s gives 0.5, halfway; Lerp clamps past 1 and the
                // local z becomes 0.
                float fPos = (Time.time - fAnimStartTime) / 0.1f;
                goCursor.transform.localPosition = Vector2.Lerp(vecStartPos, vecEndPos, fPos);
                if (fPos >= 1.0f)
                    bMove = false;
            }
        }
    }
    #endregion

    #region ゲッター&セッター
    #endregion

    #region メソッド
    /// <summary>
    /// 選択されているボタンの更新
    /// </summary>
    /// <param name="btn">対象のボタン</param>
    public void _moveSelect(Button btn)
    {
        // Re-selecting the current button does nothing, so no glide restarts.
        if (btnSelect == btn)
            return;

        // The cursor glide runs only when a cursor object is assigned, as in Start and update.
        if (goCursor)
        {
            vecStartPos = goCursor.transform.localPosition;
            vecEndPos = btn.transform.localPosition;
            fAnimStartTime = Time.time;
            bMove = true;
        }

        btnSelect = btn;
        // Select() makes the EventSystem's selection follow the tracked button, so its highlight
        // matches the cursor.
        btnSelect.Select();
    }
    /// <summary>
    /// パラメーターセット（必要に応じて上書き）
    /// </summary>
    public override void setParam(Dictionary<string, string> dicParam)
    {

    }
    #endregion

    #region イベント
    /// <summary>
    /// 戻るメッセージ
    /// </summary>
    public override void onClickEscape()
    {
        if (!bEnableEscape) return;
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() &&
            CP_DrawStyle.E_ACT_TYPE.OPEN != GetComponent<CP_DrawStyle>().getActType()) return;
        Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
    }

    /// <summary>
    /// 終了ボタン押下時
    /// </summary>
	public void onClickShutdown()
	{
        // Ignored unless in PLAY state, so the window cannot quit while opening or closing.
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
            return;

		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

		// Application.Quit is ignored in the Unity Editor, where the window stays open.
		Application.Quit();

	}

    /// <summary>
    /// ウィンドウ閉じる
    /// </summary>
    public void onClose()
    {
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
            return;

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        if (null != onCloseClick)
            onCloseClick.Invoke(gameObject, 0);
        else
        {
            Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
        }
    }

    /// <summary>
    /// ポインターの入場
    /// </summary>
    public void onEnter(GameObject go, PointerEventData eventData)
    {
        // The hovered button is recorded before any other check, so onPointerUp sees it even when
        // the selection is not moved here.
        pointerEnter = go.GetComponent<Button>();

        // pointerClick is set while a press is in progress; marking the event ineligible keeps the
        // release from counting as a click, and the selection change waits for onPointerUp.
        if (eventData.pointerClick != null)
        {
            eventData.eligibleForClick = false;
            return;
        }

        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() || 
            btnSelect == go.GetComponent<Button>())
            return;

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        _moveSelect(go.GetComponent<Button>());
    }

    /// <summary>
    /// ポインターの退場
    /// </summary>
    public void onExit(GameObject go, PointerEventData eventData)
    {
        pointerEnter = null;
    }

    /// <summary>
    /// ポインターの上げた時
    /// </summary>
    public void onPointerUp(GameObject go, PointerEventData eventData)
    {
        if (pointerEnter == null)
            return;

        // Releasing over the object passed as go leaves the selection alone; otherwise the button
        // last hovered becomes selected.
        if (go == pointerEnter.gameObject)
            return;

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        _moveSelect(pointerEnter);
    }
    #endregion

    #region 更新系
    /// <summary>
    /// 更新
    /// </summary>
    public override void update()
    {
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
            return;

        GS_Input.E_TYPE typeInput = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        if (GameInput.getKeyDown(GS_Input.E_KEY.A, typeInput))
        {
            if (btnSelect)
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                // Invoking onClick directly skips the Button's own pointer transition, so the
                // Click trigger plays the press animation.
                btnSelect.GetComponent<Animator>().SetTrigger("Click");
                if (btnSelect.onClick != null)
                    btnSelect.onClick.Invoke();
            }
        }
        else if (GameInput.getCancelKey())
        {
            // onClose plays the cancel sound.
            onClose();
        }
        else
        {
            Button ret = null;
            GameMaster.navigateButton(typeInput, btnSelect, out ret);

            // Only navigation that lands on a new button plays the cursor sound; staying put is
            // silent.
            if (ret != btnSelect)
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                // _moveSelect starts the glide, records ret and selects it in the EventSystem.
                _moveSelect(ret);

                if (goCursor)
                {
                    fAnimStartTime = Time.time;
                    bMove = true;
                }

                btnSelect = ret;
            }
        }

    }
    #endregion

    #region 描画系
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
