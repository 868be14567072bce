/*
 * Saved collection state of one furniture type: whether it has been obtained and whether it still
 * shows as new.
 */
using UnityEngine;

/// <summary>
/// 家具
/// </summary>
[System.Serializable]
public class U_FURNITURE
{
    public string TYPE_ID { get; set; }
    public byte IS_GET { get; set; }
    public byte IS_NEW { get; set; }

    // コンストラクタ
    public U_FURNITURE()
    {
        TYPE_ID = "";
        IS_GET = 0;
        IS_NEW = 0;
    }

    /// <summary>
    /// 図鑑入手処理
    /// </summary>
    public void getIllust()
    {
        // Only the first acquisition sets the new marker. Later calls return early, so a marker
        // cleared by checkNew stays cleared.
        if (IS_GET == 1)
        {
            return;
        }
        IS_GET = 1;
        IS_NEW = 1;
    }

    /// <summary>
    /// new状態確認の処理
    /// </summary>
    public void checkNew()
    {
        IS_NEW = 0;
    }
}
