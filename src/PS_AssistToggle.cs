/*
 * Drives an on/off switch for assist mode on the stage-select screens. init reads the saved
 * setting once. After that the owner must call update each frame. The Y key or onClick flips the
 * setting through _changeAssist, which stores it in SettingData and sets targetPos; update then
 * places the highlight there. The first flip ever also pauses the current stage-select scene and
 * opens a guide window, and _onWindowClick undoes the pause and restores the guide button when
 * that window is clicked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class PS_AssistToggle : MonoBehaviour
{


	[SerializeField]
	private Transform highlight;

	[SerializeField]
	private Image imgBg;

	[SerializeField]
	private Color colorOn;

	[SerializeField]
	private Color colorOff;

	[SerializeField]
	private Transform transformPosOn;

	[SerializeField]
	private Transform transformPosOff;


	private PS_BtnGuideController btnGuideController;

	/// <summary>
	/// Position the highlight should sit at. _changeAssist sets it, and init and every update call
	/// apply it.
	/// </summary>
	private Vector3 targetPos;

	private void _changeAssist(bool isOn)
	{
		this.targetPos = isOn ?
			this.transformPosOn.localPosition :
			this.transformPosOff.localPosition;
		this.imgBg.color = isOn ?
			this.colorOn :
			this.colorOff;
		Singleton<GameData>.Instance.SettingData.setAssistMode(isOn);
	}


	/// <summary>
	/// Which scene class is current is inferred from the last main menu button: STAGE_SELECT means
	/// StageSelect, and any other value means StageSelectSp. _unPause uses the same test, so the
	/// two must stay in step.
	/// </summary>
	private void _pause()
	{
		if(Conf_Game.E_SCENE.STAGE_SELECT == Singleton<GameData>.Instance.LastSelectedMainMenuBtn)
		{
			Singleton<GS_SceneMng>.Instance.getCurrentScene<StageSelect>().pause();
		}
		else
		{
			Singleton<GS_SceneMng>.Instance.getCurrentScene<StageSelectSp>().pause();
		}
	}


	private void _unPause()
	{
		if(Conf_Game.E_SCENE.STAGE_SELECT == Singleton<GameData>.Instance.LastSelectedMainMenuBtn)
		{
			Singleton<GS_SceneMng>.Instance.getCurrentScene<StageSelect>().unpause();
		}
		else
		{
			Singleton<GS_SceneMng>.Instance.getCurrentScene<StageSelectSp>().unpause();
		}
	}


	private void _onWindowClick(GameObject go, int eType)
	{
		// Only the guide window opened by this class is handled; clicks from any other window fall
		// through.
		if("Win_GuideAssist" == go.name)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

			// Reverses the steps taken when the guide window was opened: the guide animation comes
			// back and the scene resumes before the window closes.
			this.btnGuideController.IsPlayAnim = true;
			this.btnGuideController.gameObject.SetActive(true);
			this._unPause();
			Singleton<GS_WindowMng>.Instance.closeWindow(0);
		}
	}


	public void init(PS_BtnGuideController btnGuideController)
	{
		this.btnGuideController = btnGuideController;

		var isAssist = Singleton<GameData>.Instance.SettingData.isAssistModeOn();
		this._changeAssist(isAssist);

		// Places the highlight straight away, so it is correct even before the first update call.
		this.highlight.localPosition = this.targetPos;
	}


	public void update()
	{
		if(GameInput.getKeyDown(GS_Input.E_KEY.Y, GameInput.getInputType(GS_Input.E_TYPE.NO1)))
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

			if(Singleton<GameData>.Instance.SettingData.isAssistModeOn())
			{
				this._changeAssist(false);
			}
			else
			{
				this._changeAssist(true);
			}

			// Runs only once. Setting the checked flag makes later toggles skip this block, and
			// saving the U_COMMON part keeps the flag across sessions. While the window is up, the
			// guide animation is stopped and the scene is paused.
			if(false == Singleton<GameData>.Instance.CommonData.isCheckedGuideAssist())
			{
				btnGuideController.IsPlayAnim = false;
				this._pause();
				Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_GuideAssist", null, _onWindowClick);
				Singleton<GameData>.Instance.CommonData.setCheckedGuideAssist(true);
				Singleton<GameData>.Instance.saveData(new GameData.E_DATA[] { GameData.E_DATA.U_COMMON });
			}
		}
		
		this.highlight.localPosition = this.targetPos;
	}


	public void onClick()
	{
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
		// Same toggle as the Y key path in update, written as a negation.
		this._changeAssist(!Singleton<GameData>.Instance.SettingData.isAssistModeOn());

		// Same first-time guide logic as in update; a change to one copy needs the same change in
		// the other.
		if(false == Singleton<GameData>.Instance.CommonData.isCheckedGuideAssist())
		{
			btnGuideController.IsPlayAnim = false;
			this._pause();
			Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_GuideAssist", null, _onWindowClick);
			Singleton<GameData>.Instance.CommonData.setCheckedGuideAssist(true);
			Singleton<GameData>.Instance.saveData(new GameData.E_DATA[] { GameData.E_DATA.U_COMMON });
		}
	}
}
