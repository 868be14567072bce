/*
 * A one-button notice that the player lacks stars for the next music level. Start fills the
 * message with the stars owned and the cost for the current level, then selects the default button
 * and places the cursor on it. Update glides the cursor over 0.1 seconds whenever bMove is set.
 * The confirm key and the cancel key both invoke the selected button. Closing follows the same
 * PLAY-state checks as the other dialog windows.
 */
using UnityEngine;
using UnityEngine.UI;

public class Win_NotEnoughStar : GS_WindowBase
{
	/// <summary>
	/// ボタンが１つの場合はbtnDefaulltSelectのみ
	/// </summary>
	public int nBtnCount;
	public Button btnDefaulltSelect;
	[SerializeField] private GameObject goTitle;
	[SerializeField] private GameObject goMessage;
	
	// カーソルの移動用
	// 選択してるボタン
	private Button btnSelect;
	
	[SerializeField] private GameObject goCursor;
	public bool bMove;
	private float fAnimStartTime;
	private Vector2 vecStartPos;
	private Vector2	vecEndPos;	
	
	void Start()
    {
        // 段位レベル
        int level = Singleton<GameData>.Instance.MusicSaveData.MusicLv;

        // 次の段位レベル開放に必要な★数
        int cost = Config.music.getCost(level);

        // 今持ってる星の数
        int star = Singleton<GameData>.Instance.StageData.getSumStar();

        // 文章調整
        string message = string.Format(Singleton<GameData>.Instance.getLabel("MUSIC_WIN_NOTENOUGH_MSG"), star, cost);
        // The label is a format string that takes star as {0} and cost as {1}. The finished text
        // goes to CP_LanguageText rather than straight to a Text.
        goMessage.GetComponent<CP_LanguageText>().updateText(message);

        // カーソルを移動 G
        // カーソルの初期選択ボタン
        if (btnDefaulltSelect)
        {
            btnSelect = btnDefaulltSelect;
            btnSelect.Select();
            // Normalized time 1 shows the selected look immediately.
            btnSelect.animator.Play("Selected", 0, 1);

            if (goCursor)
            {
                goCursor.transform.localPosition = btnSelect.transform.localPosition;
            }
        }
    }

    // カーソルの補間
    void Update()
    {
        if (goCursor && bMove)
        {
            // The glide lasts 0.1 seconds, and Lerp clamps t, so the cursor ends exactly on the
            // target.
            float time = (Time.time - fAnimStartTime) / 0.1f;
            goCursor.transform.localPosition = Vector3.Lerp(vecStartPos, vecEndPos, time);

            if (time >= 1.0f)
            {
                bMove = false;
            }
        }
    }

    // エスケープの処理
    public override void onClickEscape()
	{
		if ( false == bEnableEscape ) return;
		// Closes when the state is PLAY or the act type is HIDE.
		if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() &&
			CP_DrawStyle.E_ACT_TYPE.HIDE != GetComponent<CP_DrawStyle>().getActType() ) return;

		Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
	}

	// ボタン押下
	public void onClick(int nBtn)
	{
		// 表示中のみ反応する
		if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) return;

		// 1 is left, 2 is right and 3 is centre; other values do nothing.
		if ( 2 == nBtn && null != onRightClick)
		{
			onRightClick(gameObject,2);
		}

		if ( 1 == nBtn && null != onLeftClick)
		{
			onLeftClick(gameObject,1);
		}

		if ( 3 == nBtn && null != onCenterClick)
		{
			onCenterClick(gameObject,3);
		}
	}

	// ×ボタン押下
	public void onClose()
	{
		// 表示中のみ反応する
		if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) return;

		if ( null != onCloseClick)
		{
			onCloseClick(gameObject,0);
		}
		else 
		{
			Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
		}
	}

	/// <summary>
	/// Unity Callback | Update.
	/// </summary>
	public override void update()
	{
		// 表示中のみ反応する
		if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) return;

		GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
		// With a single button, confirm and cancel do the same thing: both invoke its onClick
		// listeners, and nothing happens when no button is selected.
		if ( GameInput.getKeyDown(GS_Input.E_KEY.A, inputType) || GameInput.getCancelKey() )
		{
			if ( btnSelect )
			{
				btnSelect.onClick?.Invoke();
			}
		}

	}


	/// <summary>
	/// 表示開始
	/// </summary>
	public override void drawStart()
	{
		base.drawStart();
	}

	/// <summary>
	/// 非表示処理開始
	/// </summary>
	public override void hideStart()
	{
		base.hideStart();
	}
}
