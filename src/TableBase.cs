/*
 * Base for the data tables: the constructor loads the named file once through
 * TextReader.readCsvDic into a dictionary of rows keyed by string, each row mapping column names
 * to values, and subclasses query that dictionary.
 */
using System.Collections.Generic;
using System.Linq;

public abstract class TableBase
{
    protected Dictionary<string, Dictionary<string, object>> tableData;

    /// <summary>
    /// 破棄
    /// </summary>
    ~TableBase()
    {
        if (tableData != null)
        {
            tableData.Clear();
            tableData = null;
        }
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fileName"></param>
    protected TableBase(string fileName)
    {
        //テーブルデータロード
        tableData = TextReader.readCsvDic(fileName);
    }

    public IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> getTableData()
    {
        // Each call allocates a new outer dictionary, but the row dictionaries inside are the
        // table's own objects, only typed as read-only.
        return tableData.ToDictionary(x => x.Key, x => (IReadOnlyDictionary<string, object>)x.Value);
    }
}
