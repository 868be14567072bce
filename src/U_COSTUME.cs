/*
 * Saved ownership state of one costume: its ID, an owned flag and a new marker, starting empty or
 * 0.
 */
using UnityEngine;

/// <summary>
/// 衣装
/// </summary>
[System.Serializable]
public class U_COSTUME
{
    public string COSTUME_ID { get; set; }
    public byte HAS_COSTUME { get; set; }
    public byte IS_NEW { get; set; }

    // コンストラクタ
    public U_COSTUME()
    {
        COSTUME_ID = "";
        HAS_COSTUME = 0;
        IS_NEW = 0;
    }

    /// <summary>
    /// new状態確認の処理
    /// </summary>
    public void checkNew()
    {
        // Clears the new marker. Nothing in this class sets it back to non-zero.
        IS_NEW = 0;
    }
}
