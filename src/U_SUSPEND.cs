/*
 * Snapshot of a suspended puzzle: stage ID, a puzzle state string, hint and miss counts, time and
 * a treasure value, all starting empty or 0. The two counts are bytes and hold 0–255.
 */
using UnityEngine;

/// <summary>
/// サスペンド
/// </summary>
[System.Serializable]
public class U_SUSPEND
{
    public string STAGE_ID { get; set; }
    public string PUZZLE_STATE { get; set; }
    public byte HINT_COUNT { get; set; }
    public byte MISS_COUNT { get; set; }
    public int TIME { get; set; }
    public byte TREASURE { get; set; }
    public U_SUSPEND()
    {
        STAGE_ID = "";
        PUZZLE_STATE = "";
        HINT_COUNT = 0;
        MISS_COUNT = 0;
        TIME = 0;
        TREASURE = 0;
    }
}
