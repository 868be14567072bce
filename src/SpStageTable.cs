/*
 * Reads SP stage rows from tableData. getStageIdByChara and checkCharaType translate between the
 * character enum and the CharaType text stored in each row. getIllustKey and isAdditionalStage
 * answer per-stage lookups, with fallbacks for ids that are not in the table.
 */
using System.Linq;

/// <summary>
/// SPステージテーブル
/// </summary>
public class SpStageTable : TableBase
{
    public const string STAGE_ID = "StageID";
    public const string CHARA_TYPE = "CharaType";
    public const string ILLUST_KEY = "IllustKey";
    public const string ADDITIONAL_STAGE = "AdditionalStage";


    public SpStageTable(string fileName) : base (fileName)
    {
    }


    /// <summary>
    /// キャラクター名でステージIdリストを返す
    /// </summary>
    public string[] getStageIdByChara(GameDef.E_CHARA charaType)
    {
        // Any character outside the six named cases maps to "Other".
        string _typeName = charaType switch
        {
			GameDef.E_CHARA.MIKU => "Miku",
			GameDef.E_CHARA.RIN => "Rin",
			GameDef.E_CHARA.LEN => "Len",
			GameDef.E_CHARA.LUKA => "Luka",
			GameDef.E_CHARA.MEIKO => "Meiko",
			GameDef.E_CHARA.KAITO => "Kaito",
            _ => "Other",
		};

        // A row is kept only when its CharaType matches and its AdditionalStage reads "0"; results
        // follow the table's enumeration order.
        return tableData.Where(x => x.Value[CHARA_TYPE].ToString() == _typeName)
                        .Where(x => x.Value[ADDITIONAL_STAGE].ToString() == "0")
                        .Select(x => x.Value[STAGE_ID].ToString())
                        .ToList().ToArray();
    }
    

    /// <summary>
    /// キャラクタータイプをチェックし返す
    /// </summary>
    public GameDef.E_CHARA checkCharaType(string stageId)
    {
        // The stage id indexes tableData directly, with no presence check.
        var tmpCharaType = tableData[stageId][CHARA_TYPE].ToString();
        
        // "Other" and any unknown text both map to MAX.
        return tmpCharaType switch
        {
            "Miku" => GameDef.E_CHARA.MIKU,
			"Rin" => GameDef.E_CHARA.RIN,
			"Len" => GameDef.E_CHARA.LEN,
			"Luka" => GameDef.E_CHARA.LUKA,
			"Meiko" => GameDef.E_CHARA.MEIKO,
			"Kaito" => GameDef.E_CHARA.KAITO,
			"Other" => GameDef.E_CHARA.MAX,
			_ => GameDef.E_CHARA.MAX,
		};
	}
    

    /// <summary>
    /// IDからIllustキーを返す
    /// </summary>
    /// <param name="id">ステージId</param>
    public string getIllustKey(string id)
    {
        if (!tableData.ContainsKey(id))
        {
            return "";
        }
        return tableData[id][ILLUST_KEY].ToString();
    }


    /// <summary>
    /// 追加ステージか
    /// </summary>
    public bool isAdditionalStage(string id)
    {
        if (!tableData.ContainsKey(id))
        {
            return false;
        }

        // The cell is unboxed as a byte; any nonzero value counts as an additional stage.
        return (byte)tableData[id][ADDITIONAL_STAGE] != 0;
    }
}
