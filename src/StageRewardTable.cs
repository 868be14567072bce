/*
 * Looks up the costume ID attached to a stage by scanning the loaded reward rows for a matching
 * stage column.
 */
using System.Linq;

/// <summary>
/// ステージ報酬
/// </summary>
public class StageRewardTable : TableBase
{
    public const string STAGE_ID = "StageID";
    public const string COS_ID = "CosID";

    public StageRewardTable(string fileName) : base(fileName)
    {
    }

    public string getCostumeIdFromStageId(string stageId)
    {
        // Linear scan over every row, comparing the string form of each row's stage column. The
        // first match in enumeration order wins, so duplicate stage IDs resolve to only one row.
        var tableData = this.tableData.Values.Where(x => x[STAGE_ID].ToString() == stageId).FirstOrDefault();

        // A stage with no matching row yields an empty string rather than null.
        if (tableData == null) { return ""; }
        return tableData[COS_ID].ToString();

    }

}
