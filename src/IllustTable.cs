/*
 * Reads illust rows from tableData by illust key: the writer text, a byte priority, and whether
 * the row is an all-clear target. The all-clear targets are counted once, when the table is
 * constructed.
 */
using System.Linq;

public class IllustTable : TableBase
{
    public const string ILLUST_KEY = "IllustKey";
    public const string WRITER = "Writer";
    public const string PRIORITY = "Priority";
    public const string ALL_CLEAR_TARGET = "AllClearTarget";
    public const string ADDITIONAL_ILLUST = "AdditionalIllust";

    public int MaxAllClearTargetCount
    {
        get;
        private set;
    }


    public IllustTable(string fileName) : base(fileName)
    {
        // Counted once, after the base constructor has run, so this value does not follow later
        // changes to tableData.
        MaxAllClearTargetCount = _getAllClearTargetCount();
    }


    private int _getAllClearTargetCount()
    {
        // Only a cell holding exactly 1 counts; a 0 or a 2 does not.
        return tableData.Where(x => (byte)x.Value[ALL_CLEAR_TARGET] == 1).Count();
    }

    public string getWritter(string illustKey)
    {
        return tableData[illustKey][WRITER].ToString();
    }

    public byte getPriority(string illustKey)
    {
        return (byte)tableData[illustKey][PRIORITY];
    }


    /// <summary>
    /// オールクリア対象イラストか
    /// </summary>
    public bool isAllClearTarget(string illustKey)
    {
        return (byte)tableData[illustKey][ALL_CLEAR_TARGET] == 1;
    }
}
