/*
 * Fills a stage detail panel from save data: id, grid size, illustration name, best time and three
 * mission icons. The string entry points look up the U_STAGE record and also set the id and size.
 * The U_STAGE overload only goes through the clear check. initResult takes its own path, which
 * always shows cleared-style data. The name and size texts are optional and skipped when
 * unassigned; the other fields must be set.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;


public class PS_StageInfo : MonoBehaviour
{


	[SerializeField]
	private TextMeshProUGUI txtStageId;

	[SerializeField]
	private TextMeshProUGUI txtIllustName;

	[SerializeField]
	private TextMeshProUGUI txtBestTime;

	[SerializeField]
	private TextMeshProUGUI txtStageSize;

	[SerializeField]
	private Image imgMissionIcon1;

	[SerializeField]
	private Image imgMissionIcon2;

	[SerializeField]
	private Image imgMissionIcon3;

	[SerializeField]
	private TextMeshProUGUI txtMission3;


	private void _setInfo(string stageId)
	{
		this.txtStageId.SetText(stageId);
		if(null != this.txtStageSize)
		{
			this.txtStageSize.SetText(this.formatStageSizeTxt(stageId));
		}

		var stageData = Singleton<GameData>.Instance.StageData.getStageData(stageId);
		this._checkStageData(stageData);
	}


	private void _checkStageData(U_STAGE stageData)
	{
		// Only 0 counts as not cleared; any other value takes the cleared path.
		if(0 == stageData.IS_CLEAR)
		{
			this._setNotClearData();
			return;
		}

		this._setClearData(stageData);
	}


	/// <summary>
	/// Stage id and size text are left alone here. When called through changeStageInfo(U_STAGE), an
	/// uncleared stage therefore keeps the id and size of the stage shown before it.
	/// </summary>
	private void _setNotClearData()
	{
		if(null != this.txtIllustName)
		{
			this.txtIllustName.GetComponent<CP_LanguageText>().updateText("???");
		}
		this.txtBestTime.SetText("--:--:--");
		this.imgMissionIcon1.enabled = false;
		this.imgMissionIcon2.enabled = false;
		this.imgMissionIcon3.enabled = false;
	}


	private void _setClearData(U_STAGE stageData)
	{
		if(null != this.txtIllustName)
		{
			// updateLabel gets the stage id as a label key. The result path resolves the label
			// itself so it can swap in the raw id.
			this.txtIllustName.GetComponent<CP_LanguageText>().updateLabel(stageData.STAGE_ID);
		}
		this.txtStageId.SetText(stageData.STAGE_ID);
		if(null != this.txtStageSize)
		{
			this.txtStageSize.SetText(this.formatStageSizeTxt(stageData.STAGE_ID));
		}
		this.txtBestTime.SetText(this.formatTimeTxt(stageData.BEST_TIME));
		// Each icon maps to one flag and shows only when that flag is 1.
		this.imgMissionIcon1.enabled = 1 == stageData.IS_CLEAR;
		this.imgMissionIcon2.enabled = 1 == stageData.NO_HINT;
		this.imgMissionIcon3.enabled = 1 == stageData.MISSION_MISS;
	}

	/// <summary>
	/// Unlike _checkStageData, this never checks IS_CLEAR, so placeholders are never shown. An
	/// uncleared stage gets its stored time, and its icons follow the flags.
	/// </summary>
	private void _checkStageDataResult(U_STAGE stageData)
	{
		if(null != this.txtIllustName)
		{
			string stagename = Singleton<GameData>.Instance.getLabel(stageData.STAGE_ID);
			// For the SP character type, the raw stage id is shown instead of a label.
			if (Singleton<GameData>.Instance.LastSelectedStageCharaType == GameDef.E_STAGE.SP)
            {
				// そのままのステージIDを入れこむ
				stagename = stageData.STAGE_ID;
			}
			this.txtIllustName.GetComponent<CP_LanguageText>().updateText(stagename);
		}
		this.txtStageId.SetText(stageData.STAGE_ID);
		if(null != this.txtStageSize)
		{
			this.txtStageSize.SetText(this.formatStageSizeTxt(stageData.STAGE_ID));
		}
		this.txtBestTime.SetText(this.formatTimeTxt(stageData.BEST_TIME));
		this.imgMissionIcon1.enabled = 1 == stageData.IS_CLEAR;
		this.imgMissionIcon2.enabled = 1 == stageData.NO_HINT;
		this.imgMissionIcon3.enabled = 1 == stageData.MISSION_MISS;
	}
	private string formatStageSizeTxt(string stageId)
	{
		// The per-key table is indexed again by the same id to get the row. SizeX and SizeY are
		// cast to int, so 10 and 15 give "10×15".
		var stageTable = Singleton<GameData>.Instance.StageTable.getStageTablePerKey(stageId);
		var sizeX = (int)stageTable[stageId]["SizeX"];
		var sizeY = (int)stageTable[stageId]["SizeY"];
		return string.Format("{0}×{1}", sizeX, sizeY);
	}
	private string formatTimeTxt(int seconds)
	{
		// Only seconds are passed in; for example, 3725 gives "01:02:05".
		var ts = new TimeSpan(0, 0, seconds);
		var txtTime = ts.ToString(@"hh\:mm\:ss");
		return txtTime;
	}
	public void init(string firstSelectStageId)
	{
		this._setInfo(firstSelectStageId);
	}
	public void changeStageInfo(string stageId)
	{
		this._setInfo(stageId);
	}
	public void changeStageInfo(U_STAGE stageData)
	{
		this._checkStageData(stageData);
	}

	public void initResult(U_STAGE stageData)
    {
		this._checkStageDataResult(stageData);
    }

}
