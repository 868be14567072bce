/*
 * Runs a hint-use dialog that shows the remaining hints, moves a cursor over its buttons and
 * reports choices through the base window's callbacks. Mouse hover, pointer release and controller
 * navigation all change selectBtn. Update then slides goCursor toward the new button over 0.1
 * seconds while bMove is set. Clicks, closing, hover selection and per-frame input act only while
 * CP_DrawStyle is in PLAY state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class Win_UseHint : GS_WindowBase {
    [SerializeField]
    TextMeshProUGUI txtHintCount;
    [SerializeField]
    Button selectBtn;
    /// <summary>
    /// Button currently under the mouse, set by onEnter and cleared by onExit; onPointerUp moves
    /// the selection to it.
    /// </summary>
    Button pointerEnter = null;
    [SerializeField]
    GameObject goCursor;

    //移動処理系
    bool bMove;
    /// <summary>
    /// Written together by _moveSelect and update, and read by Update to animate one cursor slide.
    /// </summary>
    float fAnimStartTime;
    Vector2 vecStartPos, vecEndPos;

    void Start() {
        int remainHint = SingletonMono<PS_GameMng>.Instance.RemainingHints;
        // Shows the remaining hints over a fixed total of 3, for example "2/3".
        txtHintCount.SetText(string.Format("{0}/{1}", remainHint, 3), true);
        goCursor.transform.localScale = selectBtn.transform.localScale;
    }

    void Update() {
        if (bMove) {
            // rate is the elapsed time divided by 0.1 seconds, and Vector3.Lerp clamps it to 1. At
            // 0.05 s the cursor is halfway; past 0.1 s it sits on vecEndPos. The Vector2 positions
            // convert to Vector3 with z = 0.
            float rate = (Time.time - fAnimStartTime) / 0.1f;
            goCursor.transform.localPosition = Vector3.Lerp(vecStartPos, vecEndPos, rate);
            if (1 <= rate) {
                bMove = false;
            }
        }
    }

    /// <summary>
    /// 選択カーソルの移動
    /// </summary>
    /// <param name="btn"></param>
    public void _moveSelect(Button btn) {
        if (this.selectBtn == btn) {
            return;
        }
        // Unlike keyboard navigation in update, this slides on both axes to the button's position.
        this.vecStartPos = this.goCursor.transform.localPosition;
        this.vecEndPos = btn.transform.localPosition;

        //カーソル移動処理
        this.fAnimStartTime = Time.time;
        this.bMove = true;
        this.selectBtn = btn;
        this.selectBtn.Select();
    }

    /// <summary>
    /// 表示するときにセットする値
    /// </summary>
    /// <param name="dicParam"></param>
    public override void setParam(Dictionary<string, string> dicParam) {
        // Null leaves the escape flag unchanged. A value of "1" enables escape and any other value
        // disables it.
        if (null == dicParam) {
            return;
        }

        //escape有効設定
        if (dicParam.ContainsKey(GS_WindowMng.KEY_ENABLE_ESCAPE)) {
            if (dicParam[GS_WindowMng.KEY_ENABLE_ESCAPE] == "1") {
                bEnableEscape = true;
            }
            else {
                bEnableEscape = false;
            }
        }
    }

    /// <summary>
    /// 前の画面に戻る（escapeを許可してないウィンドウの場合はスルー）
    /// </summary>
    public override void onClickEscape() {
        if (false == bEnableEscape) {
            return;
        }

        //閉じるときのステート制御
        CP_DrawStyle draw = GetComponent<CP_DrawStyle>();
        CP_DrawStyle.E_ACT_STATE eState = draw.getState();
        // Proceeds when the window is in PLAY state or its act type is DRAW_START; otherwise the
        // escape is ignored.
        if (CP_DrawStyle.E_ACT_STATE.PLAY != eState && draw.getActType() != CP_DrawStyle.E_ACT_TYPE.DRAW_START) {
            return;
        }

        //前画面へ
        Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
    }

    public void onClick(int nBtn) {
        //閉じるときのステート制御
        CP_DrawStyle draw = GetComponent<CP_DrawStyle>();
        CP_DrawStyle.E_ACT_STATE eState = draw.getState();
        if (CP_DrawStyle.E_ACT_STATE.PLAY != eState) {
            return;
        }

        //ボタン押下時の処理
        if (null != onCenterClick) {
            // Passes nBtn through unchanged, together with this window's GameObject; nothing
            // happens without a handler.
            onCenterClick(this.gameObject, nBtn);
        }
    }

    /// <summary>
    /// 閉じる処理
    /// </summary>
    public void onClose() {

        //閉じるときのステート制御
        CP_DrawStyle draw = GetComponent<CP_DrawStyle>();
        CP_DrawStyle.E_ACT_STATE eState = draw.getState();
        if (CP_DrawStyle.E_ACT_STATE.PLAY != eState) {
            return;
        }

        // A registered close handler replaces the default close; without one, the window closes
        // back to nPrevId.
        if (null != this.onCloseClick) {
            onCloseClick(this.gameObject, 0);
        }
        else {
            Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
        }
    }

    /// <summary>
    /// マウスカーソルをボタンに乗せた時のコールバック
    /// </summary>
    /// <param name="go"></param>
    /// <param name="eventData"></param>
    public void onEnter(GameObject go, PointerEventData eventData) {
        this.pointerEnter = go.GetComponent<Button>();

        // If a press is already under way, its pending click is cancelled so that releasing over
        // this button does not fire it. The selection change is then left to onPointerUp.
        if (null != eventData.pointerClick) {
            eventData.eligibleForClick = false;
            return;
        }

        CP_DrawStyle draw = GetComponent<CP_DrawStyle>();
        if (CP_DrawStyle.E_ACT_STATE.PLAY != draw.getState()) {
            return;
        }

        // Hovering the already selected button plays no sound and moves nothing.
        if (this.selectBtn.GetComponent<Button>() == go.GetComponent<Button>()) {
            return;
        }
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

        //カーソル移動処理
        _moveSelect(go.GetComponent<Button>());
    }

    /// <summary>
    /// ボタンからカーソルを離れた時のコールバック
    /// </summary>
    /// <param name="go"></param>
    /// <param name="eventData"></param>
    public void onExit(GameObject go, PointerEventData eventData) {
        this.pointerEnter = null;
    }

    /// <summary>
    /// ボタンを離した時のコールバック
    /// </summary>
    /// <param name="go"></param>
    /// <param name="eventData"></param>
    public void onPointerUp(GameObject go, PointerEventData eventData) {
        if (null == this.pointerEnter) {
            return;
        }
        // Nothing happens when go is the hovered button itself; otherwise the selection moves to
        // the hovered button.
        if (go == this.pointerEnter.gameObject) {
            return;
        }

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        //カーソル移動処理
        _moveSelect(this.pointerEnter);
    }

    /// <summary>
    /// 定期更新
    /// </summary>
    public override void update() {
        //開くときのステート制御
        CP_DrawStyle draw = GetComponent<CP_DrawStyle>();
        CP_DrawStyle.E_ACT_STATE eState = draw.getState();
        if (CP_DrawStyle.E_ACT_STATE.PLAY != eState) {
            return;
        }

        GS_Input.E_TYPE input_type = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, input_type)) {
            //項目選択
            if (null != selectBtn) {
                Animator anim = selectBtn.GetComponent<Animator>();
                anim.SetTrigger("Click");

                selectBtn.onClick?.Invoke();
            }
        }
        else if (GameInput.getCancelKey()) {
            //Bボタンキャンセル
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            onClose();
        }
        else {
            Button dstBtn;
            // dstBtn is compared with selectBtn to detect whether navigation changed the
            // selection.
            GS_Input.E_KEY KeyType = GameMaster.navigateButton(input_type, selectBtn, out dstBtn);
            if (dstBtn != selectBtn) {
                selectBtn = dstBtn;

                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                // With a NEUTRAL key the selection changes but the cursor does not slide.
                // Otherwise the cursor slides only horizontally, because the end y is forced to
                // the current y.
                if (KeyType != GS_Input.E_KEY.NEUTRAL) {
                    vecStartPos = goCursor.transform.localPosition;
                    vecEndPos = selectBtn.transform.localPosition;
                    vecEndPos.y = vecStartPos.y;
                    fAnimStartTime = Time.time;
                    bMove = true;
                }
            }
        }
    }

    /// <summary>
    /// ウィンドウ表示時の処理
    /// </summary>
    public override void drawStart() {
        base.drawStart();
    }

    /// <summary>
    /// ウィンドウ非表示時の処理
    /// </summary>
    public override void hideStart() {
        CP_DrawStyle draw = GetComponent<CP_DrawStyle>();
        CP_DrawStyle.E_ACT_STATE eState = draw.getState();

        base.hideStart();
    }
}
