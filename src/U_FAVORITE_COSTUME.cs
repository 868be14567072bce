/*
 * One favourite outfit slot, identified by SET_ID, holding a body costume ID and a head costume
 * ID.
 */
using UnityEngine;

/// <summary>
/// お気に入り衣装
/// </summary>
[System.Serializable]
public class U_FAVORITE_COSTUME
{
    public byte SET_ID { get; set; }
    public string BODY_ID { get; set; }
    public string HEAD_ID { get; set; }

    // コンストラクタ
    public U_FAVORITE_COSTUME()
    {
        SET_ID = 0;
        BODY_ID = "";
        HEAD_ID = "";
    }
    /// <summary>
    /// Parameter order is body then head, the reverse of U_CHARA's head-then-body constructor. Both
    /// IDs default to empty strings.
    /// </summary>
    public U_FAVORITE_COSTUME(byte setId, string bodyId = "", string headId = "")
    {
        SET_ID = setId;
        BODY_ID = bodyId;
        HEAD_ID = headId;
    }

    /// <summary>
    /// お気に入り衣装をセット
    /// </summary>
    /// <param name="bodyId">ボディー衣装ID</param>
    /// <param name="headId">ヘッド衣装ID</param>
    public void setFavorite(string bodyId, string headId)
    {
        // Overwrites both IDs together and leaves the slot ID unchanged.
        BODY_ID = bodyId;
        HEAD_ID = headId;
    }
}
