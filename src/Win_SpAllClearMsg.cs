/*
 * Runs a message window on top of GS_WindowBase. Start selects the default button and moves the
 * cursor onto it, and Update slides the cursor while bMove is set. The button handlers act only
 * while the window's CP_DrawStyle is in PLAY. They pass button numbers 1, 2 and 3 to the left,
 * right and center callbacks, or close the window back to nPrevId.
 */
using UnityEngine;

public class Win_SpAllClearMsg : GS_WindowBase
{
	public int nBtnCount;
	public UnityEngine.UI.Button btnDefaulltSelect;

	[SerializeField]
	private GameObject goTitle;
	[SerializeField]
	private GameObject goMessage;

	private UnityEngine.UI.Button btnSelect;
	[SerializeField]
	private GameObject goCursor;
	public bool bMove;
	private float fAnimStartTime;
	private Vector2 vecStartPos;
	private Vector2 vecEndPos;

	// Use this for initialization
	void Start()
	{
		if (btnDefaulltSelect)
		{
			btnSelect = btnDefaulltSelect;
			btnSelect.Select();
			// Normalized time 1 shows the Selected animation at its end state at once.
			btnSelect.animator.Play("Selected", 0, 1.0f);
			if (goCursor)
			{
				goCursor.transform.localPosition = btnSelect.transform.localPosition;
			}
		}
	}

	void Update()
	{
		if (goCursor && bMove)
		{
			float fRate;
			// The move lasts 0.1 s: 0.05 s after the start, fRate is 0.5, which is halfway.
			fRate = (Time.time - fAnimStartTime) / 0.1f;
			// Lerp clamps fRate at 1, and the Vector2 end points give a z of 0.
			goCursor.transform.localPosition = Vector3.Lerp(vecStartPos, vecEndPos, fRate);
			if (1 <= fRate)
			{
				bMove = false;
			}
		}
	}


	/// <summary>
	/// クリック(Escape)
	/// </summary>
	public override void onClickEscape()
	{
		if (false == bEnableEscape)
		{
			return;
		}
		// Escape is refused during the in or out animation, but it is allowed at any time when the
		// act type is NONE.
		if (CP_DrawStyle.E_ACT_STATE.PLAY != this.GetComponent<CP_DrawStyle>().getState() &&
			this.GetComponent<CP_DrawStyle>().getActType() != CP_DrawStyle.E_ACT_TYPE.NONE)
		{
			return;
		}

		Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
	}

	/// <summary>
	/// ボタンでウィンドウを閉じる
	/// </summary>
	public void onClick(int nBtn)
	{
		if (CP_DrawStyle.E_ACT_STATE.PLAY != this.GetComponent<CP_DrawStyle>().getState())
		{
			return;
		}

		// 右ボタン押下
		if (2 == nBtn)
		{
			if (null != this.onRightClick)
			{
				this.onRightClick(this.gameObject, 2);
			}
		}
		// 左ボタン押下
		if (1 == nBtn)
		{
			if (null != this.onLeftClick)
			{
				this.onLeftClick(this.gameObject, 1);
			}
		}
		// 中央ボタン押下
		if (3 == nBtn)
		{
			if (null != this.onCenterClick)
			{
				this.onCenterClick(this.gameObject, 3);
			}
		}
	}

	/// <summary>
	/// クローズボタン
	/// </summary>
	public void onClose()
	{
		if (CP_DrawStyle.E_ACT_STATE.PLAY != this.GetComponent<CP_DrawStyle>().getState())
		{
			return;
		}

		// クローズボタン
		if (null != this.onCloseClick)
		{
			// A close callback replaces the default close, and it receives 0 as the button number.
			this.onCloseClick(this.gameObject, 0);
		}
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
		if (CP_DrawStyle.E_ACT_STATE.PLAY != this.GetComponent<CP_DrawStyle>().getState())
		{
			return;
		}

		var kInput = GameInput.getInputType(GS_Input.E_TYPE.NO1);
		// A and the cancel key both press the selected button. With no default button, btnSelect
		// stays null and nothing happens.
		if (GameInput.getKeyDown(GS_Input.E_KEY.A, kInput) || GameInput.getCancelKey())
		{
			if (btnSelect)
			{
				btnSelect.onClick?.Invoke();
			}
		}
	}

	/// <summary>
	/// 開く開始
	/// </summary>
	public override void drawStart()
	{
		base.drawStart();
	}

	/// <summary>
	/// 閉じる開始
	/// </summary>
	public override void hideStart()
	{
		base.hideStart();
	}
}
