/*
 * Saved appearance of one character: its ID plus head and body costume IDs. The parameterless
 * constructor sets all three to empty strings instead of null.
 */
using UnityEngine;

/// <summary>
/// キャラ
/// </summary>
[System.Serializable]
public class U_CHARA
{
    public string CHARA_ID { get; set; }
    public string HEAD_ID { get; set; }
    public string BODY_ID { get; set; }

    // コンストラクタ
    public U_CHARA()
    {
        CHARA_ID = "";
        HEAD_ID = "";
        BODY_ID = "";
    }
    public U_CHARA(string charaId, string headId, string bodyId)
    {
        CHARA_ID = charaId;
        HEAD_ID = headId;
        BODY_ID = bodyId;
    }
}
