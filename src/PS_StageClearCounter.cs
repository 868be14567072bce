/*
 * Writes "cleared/total" text for stage progress in three forms: normal stages summed over six
 * characters, SP stages, and a star count against three stars per stage.
 */
using TMPro;
using UnityEngine;


public class PS_StageClearCounter : MonoBehaviour
{


	[SerializeField]
	private TextMeshProUGUI txtCount;

	[SerializeField]
	private Conf_House confHouse;


	public void setStageClearCount()
	{
		// The total is the table count for key "Q" minus one; for example, 31 entries give 30. The
		// cleared count adds up six separate character counts.
		var totalCount = Singleton<GameData>.Instance.StageTable.getStageCount("Q") - 1;
		var clearCount = 0;
		clearCount += Singleton<GameData>.Instance.StageData.getCharaStageClearCount(GameDef.E_STAGE.MIKU);
		clearCount += Singleton<GameData>.Instance.StageData.getCharaStageClearCount(GameDef.E_STAGE.RIN);
		clearCount += Singleton<GameData>.Instance.StageData.getCharaStageClearCount(GameDef.E_STAGE.LEN);
		clearCount += Singleton<GameData>.Instance.StageData.getCharaStageClearCount(GameDef.E_STAGE.LUKA);
		clearCount += Singleton<GameData>.Instance.StageData.getCharaStageClearCount(GameDef.E_STAGE.MEIKO);
		clearCount += Singleton<GameData>.Instance.StageData.getCharaStageClearCount(GameDef.E_STAGE.KAITO);
		txtCount.SetText(string.Format("{0}/{1}", clearCount, totalCount));
	}


	public void setSpStageClearCount()
	{
		// This total comes from the save data entries under "SP", not from the stage table.
		var totalCount = Singleton<GameData>.Instance.StageData.getStageDataPerKey("SP").Count;
		var clearCount = Singleton<GameData>.Instance.StageData.getCharaStageClearCount(GameDef.E_STAGE.SP);
		txtCount.SetText(string.Format("{0}/{1}", clearCount, totalCount));
	}


	public void setCountMusic()
	{
		var totalCount = Singleton<GameData>.Instance.StageData.getTotalStageCount(true);
		var star_count = Singleton<GameData>.Instance.StageData.getSumStar();
		// The total is multiplied by three, so 40 stages and 57 stars show "57/120". The size tag
		// makes the total render smaller in TextMeshPro.
		this.txtCount.SetText(string.Format("{0}/<size=30>{1}", star_count, totalCount*3));
	}
}
