/*
 * Saved result of one stage: a clear flag, a no-hint flag, a mission-miss flag and a best time,
 * all starting at 0.
 */
using UnityEngine;

/// <summary>
/// ステージ
/// </summary>
[System.Serializable]
public class U_STAGE
{
    public string STAGE_ID { get; set; }
    public byte IS_CLEAR { get; set; }
    public byte NO_HINT { get; set; }
    public byte MISSION_MISS { get; set; }
    public int BEST_TIME { get; set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public U_STAGE()
    {
        STAGE_ID = "";
        IS_CLEAR = 0;
        NO_HINT = 0;
        MISSION_MISS = 0;
        BEST_TIME = 0;
    }

    /// <summary>
    /// クローン
    /// </summary>
    /// <returns></returns>
    public U_STAGE Clone()
    {
        // MemberwiseClone is shallow, but every field is a value type or an immutable string, so
        // the clone can be changed without affecting the original.
        var cloneShallow = (U_STAGE)this.MemberwiseClone();

        return cloneShallow;
    }
}
