/*
 * Reads stage rows from the table the base class loaded and selects them by a substring of the row
 * key, returning either the matching rows or how many there are.
 */
using System.Collections.Generic;
using System.Linq;

public class StageTable : TableBase
{
    public const string STAGE_ID = "StageID";
    public const string STAGE_TYPE = "StageType";
    public const string SIZE_X = "SizeX";
    public const string SIZE_Y = "SizeY";

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fileName"></param>
    public StageTable(string fileName) : base(fileName)
    {
    }

    /// <summary>
    /// ステージ単位取得
    /// </summary>
    public IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> getStageTablePerKey(string key)
    {
        // Keeps rows whose row key contains key anywhere, so "A" matches both "A1" and "BA2", and
        // an empty key matches every row. The row dictionaries are passed through as read-only
        // views, not copied.
        return tableData.Where(x => x.Key.Contains(key)).ToDictionary(x => x.Key, x => (IReadOnlyDictionary<string, object>)x.Value);
    }

    /// <summary>
    /// ステージ数取得
    /// </summary>
    public int getStageCount(string key)
    {
        // Builds the whole filtered dictionary only to count its entries.
        return getStageTablePerKey(key).Count();
    }
}
