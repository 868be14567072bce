using UnityEngine;

/// <summary>
/// ステージ情報
/// </summary>
public class PS_StageData 
{
	/// <summary>
	/// ステージの識別名
	/// </summary>
	public string StageId { get; private set; }

	/// <summary>
	/// ステージの種類(サイズ)
	/// </summary>
	public int StageType { get; private set; }

	/// <summary>
	/// 描画用のステージ名
	/// </summary>
	public string StageName { get; private set; }

	public PS_StageData(string stageKey, int stageType)
	{
		StageId = stageKey;
		StageType = stageType;
		// Display name is the id with every "Q" and "SP" removed.
		StageName = StageId.Replace("Q", "").Replace("SP", "");
	}
}
