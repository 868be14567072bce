/*
 * Holds save data shared across the whole game: a unique ID, the selected character, house level,
 * play time, a last-played string and a set of byte flags for tutorial, guide, clear and newly
 * added content states. The constructor sets every flag to 0 and SELECT_CHARA to 1, so a fresh
 * save starts with character 1 selected and every flag at 0.
 */
using UnityEngine;

/// <summary>
/// 共通
/// </summary>
[System.Serializable]
public class U_COMMON
{
    public string UNIQUE_ID { get; set; }
    public int SELECT_CHARA { get; set; }
    public int HOUSE_LV { get; set; }
    public int PLAY_TIME { get; set; }
    public string LAST_PLAY { get; set; }
    public int LAST_PLAY_TAB_SP { get; set; }// 最後にプレイしているタブID
    public byte IS_END_TUTORIAL { get; set; }
    public byte IS_CHECKED_GUIDE_ASSIST { get; set; }
    public byte IS_ALL_CLEAR { get; set; }
    public byte IS_SP_ALL_CLEAR { get; set; }// 隠しキャラ全クリしたか？
    public byte IS_MIKU_STAGE_CLEAR { get; set; }// 初音ステージをクリアしたか
    public byte IS_RIN_STAGE_CLEAR { get; set; }// 鏡音リンのステージをクリアしたか
    public byte IS_LEN_STAGE_CLEAR { get; set; }// 鏡音レンのステージをクリアしたか
    public byte IS_LUKA_STAGE_CLEAR { get; set; }// ルカのステージをクリアしたか
    public byte IS_MEIKO_STAGE_CLEAR { get; set; }// MEIKOのステージをクリアしたか
    public byte IS_KAITO_STAGE_CLEAR { get; set; }// KAITOのステージをクリアしたか

    /// <summary>
    /// These four also have property initializers of 0, which the constructor then repeats, so
    /// either alone would give the same start value.
    /// </summary>
    public byte IS_ADDED_MIKU_LOGI { get; set; } = 0;// 追加された初音ミクロジック問を遊んだことがあるか
    public byte IS_ADDED_MIKU_JIGSAW { get; set; } = 0;// 追加された初音ミクのジグソーを遊んだことがあるか
    public byte IS_ADDED_TAMAGOTORI { get; set; } = 0;// 追加されたこえ玉はこび玉を遊んだことがあるか
    public byte IS_ADDED_MIKU_HOSHI { get; set; } = 0;// 追加された初音ミクふたつ星を遊んだことがあるか
    public U_COMMON()
    {
        UNIQUE_ID = "";
        // The only non-zero default in this class.
        SELECT_CHARA = 1;
        HOUSE_LV = 0;
        PLAY_TIME = 0;
        LAST_PLAY = "";
        LAST_PLAY_TAB_SP = 0;
        IS_END_TUTORIAL = 0;
        IS_CHECKED_GUIDE_ASSIST = 0;
        IS_ALL_CLEAR = 0;
        IS_SP_ALL_CLEAR = 0;
        IS_MIKU_STAGE_CLEAR = 0;
        IS_RIN_STAGE_CLEAR = 0;
        IS_LEN_STAGE_CLEAR = 0;
        IS_LUKA_STAGE_CLEAR = 0;
        IS_MEIKO_STAGE_CLEAR = 0;
        IS_KAITO_STAGE_CLEAR = 0;
        IS_ADDED_MIKU_LOGI = 0;
        IS_ADDED_MIKU_JIGSAW = 0;
        IS_ADDED_TAMAGOTORI = 0;
        IS_ADDED_MIKU_HOSHI = 0;
    }
}
