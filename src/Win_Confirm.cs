/*
 * Runs a confirmation dialog whose buttons can be chosen by keyboard, pad or pointer, with an
 * optional cursor object that slides to the selected button. The overridden update reads input
 * each frame. The A key clicks the selected button; cancel, ESC or the right mouse button act as
 * button 2; and directional input moves the selection through _moveSelect, which starts a short
 * cursor tween that Unity's Update then plays. onClick maps button numbers 1, 2 and 3 to the left,
 * right and center callbacks, and input is ignored unless the draw style is in its PLAY state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

// 確認ダイアログ.
public class Win_Confirm : GS_WindowBase
{
	public int   nBtnCount			= 0;		                                    // ボタンの数.
	public Button btnDefaulltSelect	= null;		                                    // デフォルトの選択.
	[SerializeField]
	private GameObject goTitle		= null;		                                    // タイトル.
	[SerializeField]
	private GameObject goMessage	= null;		                                    // 文章.
	private Button     btnSelect	= null;										    // 選択中のボタン.
	/// <summary>
	/// The button the pointer is over. It is recorded even while a mouse button is held, so
	/// onPointerUp can move the selection there on release.
	/// </summary>
	private Button      pointerEnter = null;

	[SerializeField]
	private GameObject goCursor     = null;
	/// <summary>
	/// True while the cursor tween started by _moveSelect is running; Update clears it once the
	/// tween completes.
	/// </summary>
	public  bool       bMove        = false;
	private float      fAnimStartTime;
	private Vector2    vecStartPos;
	private Vector2    vecEndPos;


    // Use this for initialization
    void Start()
    {
		if(btnDefaulltSelect)
		{
			btnSelect = btnDefaulltSelect;
			btnSelect.Select();
			// Playing the Selected state at normalized time 1 shows the default button fully
			// selected on the first frame, with no animation in.
			btnSelect.animator.Play("Selected", 0, 1.0f);

			if(goCursor)
			{
				goCursor.transform.localPosition = btnSelect.transform.localPosition;
				goCursor.transform.localScale = btnSelect.transform.localScale;
			}
		}
    }

    // Update is called once per frame
    void Update()
    {
		if(goCursor && bMove)
		{
			// The tween lasts 0.1 seconds. For example, 0.05 s after the start gives 0.5, which
			// puts the cursor halfway; Lerp clamps values above 1, so the cursor stops at the
			// target.
			float fRApe = (Time.time - fAnimStartTime) / 0.1f;
			goCursor.transform.localPosition = Vector3.Lerp(vecStartPos, vecEndPos, fRApe);
			if (1.0f <= fRApe)
			{
				bMove = false;
			}
		}		
    }

	/*! 選択を動かす.
	 * @param	btn	移動後のボタン.
	 */
	public void _moveSelect(Button btn)
	{
		// Choosing the button that is already selected does nothing, so the tween does not
		// restart.
		if (btnSelect == btn) return;
		if(goCursor)
		{
			vecStartPos = goCursor.transform.localPosition;
			vecEndPos = btn.transform.localPosition;
			fAnimStartTime = Time.time;
			bMove = true;
		}
		btnSelect = btn; btnSelect.Select();
	}

	// ウインドウの初期化
	public override void setParam( Dictionary<string,string> dicParam )
	{
		if (null == dicParam)
		{
			return;
		}
		// タイトル.
		if (dicParam.ContainsKey(GS_WindowMng.KEY_TITLE) && goTitle)
		{
			goTitle.GetComponent<CP_LanguageText>().updateText(dicParam[GS_WindowMng.KEY_TITLE]);
		}
	}
    public override void onClickEscape()
	{
		if (!bEnableEscape) return;
		// Escape goes ahead only when the state is PLAY or the act type is DRAW; otherwise it is
		// ignored.
		if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState()
			&& CP_DrawStyle.E_DRAW_ACT_TYPE.DRAW != GetComponent<CP_DrawStyle>().getActType()) return;
		// ウィンドウを削除する.
		Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
	}
	// ボタンを押す.
	public void onClick(int nBtn)
	{
		// 操作フェーズじゃない時は処理しない.
		if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState()) return;
		// Each check runs in turn, so a value other than 1, 2 or 3, or a callback that is not set,
		// leads to no call.
		if (2 == nBtn && onRightClick != null)
		{
			onRightClick(gameObject, 2);
		}
		if (1 == nBtn && onLeftClick != null)
		{
			onLeftClick(gameObject, 1);
		}
		if (3 == nBtn && onCenterClick != null)
		{
			onCenterClick(gameObject, 3);
		}
	}
	public void onClose()
	{
		// 操作フェーズじゃない時は処理しない.
		if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState()) return;
		// Nectdがあるかどうかでクローズ処理を分ける.
		if (onCloseClick != null)
		{
			onCloseClick(gameObject, 0);
		}
		else
		{
			Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
		}
	}

	// 毎フレームの更新処理.
	public override void update()
	{
		// 操作フェーズじゃない時は処理しない.
		if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState()) return;
		var eControlType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
		if (GameInput.getKeyDown(GS_Input.E_KEY.A, eControlType))
		{
			if(btnSelect)
			{
				btnSelect.GetComponent<Animator>().SetTrigger("Click");
				// Returning after the click skips navigation for this frame.
				btnSelect.onClick?.Invoke();
				return;
			}
		}
		else
		{
			if (GameInput.getCancelKey() || GameInput.getKeyDown(GS_Input.E_KEY.ESC, eControlType)
				|| GameInput.getMousePress(GS_Input.E_MOUSE.RIGHT, eControlType))
			{
				onClick(2);
				return;
			}
			// コマンド選択.
			Button btnWk;
			// navigateButton writes out the button reached from btnSelect; a different result
			// means the selection moved, so the cursor sound plays and the cursor tweens.
			GameMaster.navigateButton(eControlType, btnSelect, out btnWk);
			if(btnWk != btnSelect)
			{
				Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
				_moveSelect(btnWk);
			}
		}
	}

	// カーソルが入った時の処理.
	public void onEnter(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
	{
		pointerEnter = go.GetComponent<Button>();
		// マウスのクリックが押されている時は処理しない.
		if (null != eventData.pointerClick)
		{
			// While a click is held, the press stops counting as a click and the selection stays
			// as it is; pointerEnter was already recorded, so onPointerUp can select that button
			// on release.
			eventData.eligibleForClick = false;
			return;
		}
		if (btnSelect == go.GetComponent<Button>()) return;


		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		_moveSelect(go.GetComponent<Button>());
	}

	public void onExit(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
	{
		pointerEnter = null;
	}

	public void onPointerUp(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (pointerEnter == null) return;
		// Releasing over the same button that got the press leaves the selection alone.
		if (go == pointerEnter.gameObject) return;
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		_moveSelect(pointerEnter);		
	}

	// 描画開始時の処理(子供は必ずオーバーライドすること。且つ触るうなら親を呼ぶこと).
	public override void drawStart()
	{
		base.drawStart();
	}

	// 非表示開始時の処理
	public override void hideStart()
	{
		GetComponent<CP_DrawStyle>().getState();
		base.hideStart();
	}
}
