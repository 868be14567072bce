/*
 * A window for choosing how a track plays: vocal on, vocal off or loop, which are buttons 1 to 3.
 * Each option is previewed as it is highlighted. setParam sets the window up for one track or for
 * shuffle (MusicId 0). For a track not yet opened, it turns on the lock UI and forces the loop
 * version. The selection moves by gamepad in update, or by pointer in onEnter and onPointerUp.
 * Each of these calls onSelect and starts goCursor gliding, which Update animates. Confirming goes
 * through onClick to the callbacks set on the base window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using System.Text;

public class Win_SelectMusicType : GS_WindowBase
{
	public int nBtnCount;
	public Button btnDefaulltSelect;

	[SerializeField]
	private TextMeshProUGUI txtTitle;
	[SerializeField]
	private GameObject txtTitleShuffle;
	[SerializeField]
	private TextMeshProUGUI txtComposer;
	[SerializeField]
	private TextMeshProUGUI txtMessage;
	[SerializeField]
	private GameObject[] goLockUIs;
	/// <summary>
	/// The highlighted button: the target of the A key and the starting point for navigation.
	/// </summary>
	private Button btnSelect;
	/// <summary>
	/// Reused buffer for the BGM resource key. It is cleared after each play so every onSelect
	/// starts empty.
	/// </summary>
	private StringBuilder sbMusicResourceKey;
	/// <summary>
	/// The button under the pointer, set on enter and cleared on exit. onPointerUp uses it to move
	/// the selection to where the pointer was released.
	/// </summary>
	private Button pointerEnter;

	private string musicKey;
	private bool isShuffle;
	private bool isLock;

	[SerializeField]
	private GameObject goCursor;
	public bool bMove;
	private float fAnimStartTime;
	private Vector2 vecStartPos;
	private Vector2 vecEndPos;

	private void Start()
	{
		if (btnDefaulltSelect)
		{
			btnSelect = btnDefaulltSelect;
			btnSelect.Select();
			// Starting at normalized time 1.0 shows the Selected state at its end, without playing
			// the transition.
			btnSelect.animator.Play("Selected",0, 1.0f);
			if (goCursor)
			{
				goCursor.transform.localPosition = btnSelect.transform.localPosition;
				goCursor.transform.localScale = btnSelect.transform.localScale;
			}
		}
	}
	private void Update()
	{
		if (goCursor && bMove)
		{
			// The cursor glides over 0.1 seconds; 0.05 seconds in gives a rate of 0.5 and the
			// midpoint. Vector2.Lerp clamps rates above 1 to the end position, and bMove then
			// stops the motion.
			float fRate = (Time.time - fAnimStartTime) / 0.1f;
			goCursor.transform.localPosition = Vector2.Lerp(vecStartPos, vecEndPos, fRate);
 			if (1.0f <= fRate)
				bMove = false;
		}
	}
	private void _checkOpen()
	{
		if (isLock)
		{
			for (int i = 0; i < goLockUIs.Length; i++)
			{
				goLockUIs[i].SetActive(true);
			}
		}
		else 
		{
			for (int i = 0; i < goLockUIs.Length; i++)
			{
				goLockUIs[i].SetActive(false);
			}
		}
	}

	public override void setParam(Dictionary<string, string> dicParam)
	{
		if (null == dicParam)
			return;

		if (dicParam.ContainsKey("MusicId"))
		{
			int id = int.Parse(dicParam["MusicId"]);

			// Id 0 is the shuffle entry: no title or composer, never locked, and its key is the
			// settings scene BGM key.
			isShuffle = id == 0;
			if (isShuffle)
			{
				isLock = false;
				_checkOpen();
				txtTitle.gameObject.SetActive(false);
				txtComposer.SetText("");

				musicKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.SETTINGS);
				// Both paths start by previewing button 3, the loop option.
				onSelect(3);
				return;
			}

			// The track is locked when the save data has not opened this id.
			isLock = Singleton<GameData>.Instance.MusicSaveData.isOpen(id.ToString()) == false;
			_checkOpen();
			txtTitleShuffle.SetActive(false);

			string strTitle = Singleton<GameData>.Instance.MusicTable.getTitle(id);
			txtTitle.SetText(strTitle);

			string strComposer = Singleton<GameData>.Instance.MusicTable.getComposer(id);
			txtComposer.SetText(strComposer);

			musicKey = Singleton<GameData>.Instance.MusicTable.getResourceKey(id);
			onSelect(3);
		}
	}
	public override void onClickEscape()
	{
		if (false == bEnableEscape)
			return;

		// Returns only when the window is neither playing nor in its IN act, so escape also works
		// during the draw-in.
		if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState()
			&& CP_DrawStyle.E_ACT_TYPE.IN != GetComponent<CP_DrawStyle>().getActType())
			return;

		Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
	}
	public void onClick(int nBtn)
	{
		if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
			return;

		if (isLock)
		{
			// A locked track allows only button 3. Buttons 1 and 2 play the cancel sound and stop
			// there.
			if (nBtn == 1 || nBtn == 2)
			{
				Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
				return;
			}
		}

		if (2 == nBtn && onRightClick != null)
			onRightClick(gameObject, nBtn);

		if (1 == nBtn && onLeftClick != null)
			onLeftClick(gameObject, nBtn);

		if (3 == nBtn && onCenterClick != null)
			onCenterClick(gameObject, nBtn);
	}
	public void onSelect(int nBtn)
	{
		// In shuffle mode only the description changes; no preview is loaded or played.
		if (isShuffle)
		{
			switch (nBtn)
			{
				case 1:
					// ON_SHUFFLE
					txtMessage.GetComponent<CP_LanguageText>().updateLabel("SETTINGS_VOCAL_ON_SHUFFLE_SUMARY");
					break;
				case 2:
					// OFF_SHUFFLE
					txtMessage.GetComponent<CP_LanguageText>().updateLabel("SETTINGS_VOCAL_OFF_SHUFFLE_SUMARY");
					break;
				case 3:
					// LOOP_SHUFFLE
					txtMessage.GetComponent<CP_LanguageText>().updateLabel("SETTINGS_LOOP_SHUFFLE_SUMARY");
					break;
			}
			return;
		}

		if (null == sbMusicResourceKey)
			sbMusicResourceKey = new StringBuilder();

		// The key is musicKey plus a suffix, so musicKey "M01" with button 2 builds "M01_offVo".
		switch (nBtn)
		{
			case 1:
				sbMusicResourceKey.AppendFormat("{0}_onVo", musicKey);
				txtMessage.GetComponent<CP_LanguageText>().updateLabel("SETTINGS_VOCAL_ON_SUMMARY");
				break;
			case 2:
				sbMusicResourceKey.AppendFormat("{0}_offVo", musicKey);
				txtMessage.GetComponent<CP_LanguageText>().updateLabel("SETTINGS_VOCAL_OFF_SUMMARY");
				break;
			case 3:
				sbMusicResourceKey.AppendFormat("{0}_loop", musicKey);
				txtMessage.GetComponent<CP_LanguageText>().updateLabel("SETTINGS_LOOP_SUMMARY");
				break;
		}
		// A locked track always previews the loop version, whatever the description says.
		if (isLock)
		{
			sbMusicResourceKey.Clear();
			sbMusicResourceKey.AppendFormat("{0}_loop", musicKey);
		}

		// Loads the clip under the built key, then plays it with loop mode NONE.
		Singleton<GS_AudioMng>.Instance.loadAudioClip(sbMusicResourceKey.ToString(), GS_AudioMng.E_LOAD_TYPE.GAME);
		Singleton<GS_AudioMng>.Instance.playBGM(sbMusicResourceKey.ToString(), GS_AudioMng.E_BGM_LOOP_MODE.NONE);
		sbMusicResourceKey.Clear();
	}
	public void onClose()
	{
		if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
			return;

		// An assigned close callback replaces the default close.
		if (null != onCloseClick)
		{
			onCloseClick(gameObject, 0);
			return;
		}
		
		Singleton<GS_WindowMng>.Instance.closeWindow(nPrevId);
	}

	public override void update()
	{
		if (CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState())
			return;

		GS_Input.E_TYPE eType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
		if (GameInput.getKeyDown(GS_Input.E_KEY.A, eType))
		{
			if (btnSelect)
			{
				// The A key mirrors a pointer click: it fires the button's Click trigger, then
				// invokes its onClick listeners.
				btnSelect.GetComponent<Animator>().SetTrigger("Click");
				btnSelect.onClick?.Invoke();
			}
		} 
		else if (GameInput.getCancelKey())
		{
			onClose();
		}
		else 
		{
			Button btn;
			// navigateButton gives the button reached from btnSelect in the pressed direction.
			// When nothing moved, it equals btnSelect and the block below is skipped.
			GameMaster.navigateButton(eType, btnSelect, out btn);

			if (btn != btnSelect)
			{
				Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

				if (goCursor)
				{
					vecStartPos = goCursor.transform.localPosition;
					vecEndPos = btn.transform.localPosition;
					fAnimStartTime = Time.time;
					bMove = true;
				}

				// Button names map to onSelect numbers. Any other name moves the selection without
				// a preview.
				switch (btn.name)
				{
					case "Btn_OnVo":
						onSelect(1);
						break;
					case "Btn_OffVo":
						onSelect(2);
						break;
					case "Btn_Loop":
						onSelect(3);
						break;
				}
				btnSelect = btn;
			}
		}
	}

	public void onEnter(GameObject go, PointerEventData eventData)
	{
		pointerEnter = go.GetComponent<Button>();
		// pointerClick is set while a press is under way. Entering another button mid-press then
		// only records pointerEnter and blocks the click; the selection follows on release in
		// onPointerUp.
		if (null != eventData.pointerClick)
		{
			eventData.eligibleForClick = false;
			return;
		}

		if (go.GetComponent<Button>() != btnSelect)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

			if (goCursor)
			{
				vecStartPos = goCursor.transform.localPosition;
				vecEndPos = go.transform.localPosition;
				fAnimStartTime = Time.time;
				bMove = true;
			}

			switch (go.name)
			{
				case "Btn_OnVo":
					onSelect(1);
					break;
				case "Btn_OffVo":
					onSelect(2);
					break;
				case "Btn_Loop":
					onSelect(3);
					break;
			}
			btnSelect = go.GetComponent<Button>();
		}
	}

	public void onExit(GameObject go, PointerEventData eventData)
	{
		pointerEnter = null;
	}

	public void onPointerUp(GameObject go, PointerEventData eventData)
	{
		if (null == pointerEnter)
			return;
		// Releasing over the pressed button needs nothing. Otherwise the selection moves to the
		// button under the pointer.
		if (go == pointerEnter.gameObject)
			return;

		go = pointerEnter.gameObject;
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

		if (goCursor)
		{
			vecStartPos = goCursor.transform.localPosition;
			vecEndPos = go.transform.localPosition;
			fAnimStartTime = Time.time;
			bMove = true;
		}

		switch (go.name)
		{
			case "Btn_OnVo":
				onSelect(1);
				break;
			case "Btn_OffVo":
				onSelect(2);
				break;
			case "Btn_Loop":
				onSelect(3);
				break;
		}
		btnSelect = go.GetComponent<Button>();
	}

	public override void drawStart()
	{
		base.drawStart();
	}
	public override void hideStart()
	{
		GetComponent<CP_DrawStyle>().getState();
		base.hideStart();
	}
}
