/*
 * A dialog whose message is built from the stage clear count and the house level-up cost. Start
 * fills in the message and puts focus and the cursor on the default button. Input and clicks act
 * only while CP_DrawStyle reports the PLAY state, and they forward to the callbacks or close back
 * to the window nPrevId.
 */
using UnityEngine;
using UnityEngine.UI;


public class Win_NotEnoughClear : GS_WindowBase
{
    public int nBtnCount;

    public Button btnDefaulltSelect;
    [SerializeField]
    GameObject goTitle;
    [SerializeField]
    GameObject goMessage;

    Button btnSelect;

    [SerializeField]
    GameObject goCursor;
    public bool bMove;
    float fAnimStartTime;
    Vector2 vecStartPos;
    Vector2 vecEndPos;

    void Start()
    {
        // メッセージ
        int nLv = Singleton<GameData>.Instance.CommonData.getHouseLv();
        int nCost = Config.house.getLvUpCost(nLv);
        int nCount = Singleton<GameData>.Instance.StageData.getClearCount(false);
        // The label is a format string: {0} receives the clear count and {1} receives the level-up
        // cost for the current house level.
        string szText = string.Format(Singleton<GameData>.Instance.getLabel("WIN_NOT_ENOUGH_CLEAR_MSG"), nCount, nCost);
        goMessage.GetComponent<CP_LanguageText>().updateText(szText);

        if ( btnDefaulltSelect )
        {
            btnSelect = btnDefaulltSelect;
            btnSelect.Select();

            // Jumps the Selected animation to normalized time 1, so the button shows as selected
            // at once.
            btnSelect.animator.Play("Selected", 0, 1f);
            
           if ( goCursor )
            {
                goCursor.transform.localPosition = btnSelect.transform.localPosition;
            }
        }
    }

    void Update()
    {
        if( goCursor && bMove )
        {
            // fLate is the progress over a fixed 0.1 s move; 0.05 s after fAnimStartTime it is
            // 0.5, which puts the cursor halfway. Lerp clamps the value, so an overshoot lands on
            // vecEndPos.
            float fLate = (Time.time - fAnimStartTime) / 0.1f;
            goCursor.transform.localPosition = Vector3.Lerp( vecStartPos, vecEndPos, fLate );
            
            if( 1.0f <= fLate )
            {
                bMove = false;
            }
        }
    }

    //----------------------------------------------------
    // イベント
    public override void onClickEscape()
    {
        if (!bEnableEscape)
        {
            return;
        }

        // Returns only when the state is not PLAY and the act type is not MANUAL.
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() && CP_DrawStyle.E_ACT_TYPE.MANUAL != GetComponent<CP_DrawStyle>().getActType())
        {
            return;
        }

        Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
    }

    public void onClick(int nBtn)
    {
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
        {
            return;
        }

        // Button 1 calls onLeftClick, 2 calls onRightClick and 3 calls onCenterClick, each with
        // its own number. Any other number does nothing.
        if (2 == nBtn)
        {
            if (null != onRightClick)
            {
                onRightClick(this.gameObject, 2);
            }
        }

        if (1 == nBtn)
        {
            if (null != onLeftClick)
            {
                onLeftClick(this.gameObject, 1);
            }
        }


        if (3 == nBtn)
        {
            if (null != onCenterClick)
            {
                onCenterClick(this.gameObject, 3);
            }
        }
    }

    public void onClose()
    {
        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
        {
            return;
        }

        // When a close callback is set, it replaces the default close back to nPrevId.
        if ( onCloseClick != null)
        {
            onCloseClick(this.gameObject, 0);
        }
        else
        {
            Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
        }
    }

    public override void update()
    {

        if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
        {
            return;
        }

        GS_Input.E_TYPE eType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        // Both the A key and the cancel key press whichever button is currently selected.
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, eType) || GameInput.getCancelKey())
        {
            if (btnSelect)
            {
                btnSelect.onClick?.Invoke();
            }
        }

    }

    //----------------------------------------------------
    // 開く
    public override void drawStart()
    {
        base.drawStart();
    }

    //----------------------------------------------------
    // 閉じる
    public override void hideStart()
    {

        CP_DrawStyle.E_ACT_STATE eState = GetComponent<CP_DrawStyle>().getState();

        base.hideStart();
    }
}
