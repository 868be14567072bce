/*
 * Saved state of one illustration entry: its ID, an obtained flag and a new marker, starting empty
 * or 0.
 */
using UnityEngine;

/// <summary>
/// 図鑑
/// </summary>
[System.Serializable]
public class U_ILLUST
{
    public string ILLUST_ID { get; set; }
    public byte IS_GET { get; set; }
    public byte IS_NEW { get; set; }

    // コンストラクタ
    public U_ILLUST()
    {
        ILLUST_ID = "";
        IS_GET = 0;
        IS_NEW = 0;
    }

    public void setIsGet()
    {
        // Only the first call marks the entry new. Repeated calls return early.
        if (IS_GET == 1)
        {
            return;
        }
        IS_GET = 1;
        IS_NEW = 1;
    }

    public void resetIllust()
    {
        // Clearing both flags lets a later setIsGet mark the entry new again.
        IS_GET = 0;
        IS_NEW = 0;
    }

    /// <summary>
    /// new状態確認の処理
    /// </summary>
    public void checkNew()
    {
        IS_NEW = 0;
    }
}
