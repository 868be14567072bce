/*
 * Shows the puzzle background for a stage type. init picks an addressables key from the type,
 * loads the sprite under it and assigns it to the image; releaseData frees the same key, so init
 * must come first. SP stages use the last SP tab's type, as in PS_GameMng.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// # パズルの背景を制御するクラス
/// </summary>
public class PS_PuzzleBg : MonoBehaviour
{
    [SerializeField]
    private Image imgBg = null;

    /// <summary>
    /// Empty until init; releaseData releases whatever key init stored.
    /// </summary>
    private string currentBgKey = "";

    public void init(GameDef.E_STAGE stage)
    {
        // ステージに応じたBGを読み込む
        if (stage == GameDef.E_STAGE.SP)
        {
            stage = (GameDef.E_STAGE)(Singleton<GameData>.Instance.CommonData.getLastPlayTabSp() + 1);
        }

        currentBgKey = stage switch
        {
            GameDef.E_STAGE.MIKU  => "Bg_Puzzle_Miku",
            GameDef.E_STAGE.RIN   => "Bg_Puzzle_Rin",
            GameDef.E_STAGE.LEN   => "Bg_Puzzle_Len",
            GameDef.E_STAGE.LUKA  => "Bg_Puzzle_Luka",
            GameDef.E_STAGE.MEIKO => "Bg_Puzzle_Meiko",
            GameDef.E_STAGE.KAITO => "Bg_Puzzle_Kaito",
            GameDef.E_STAGE.SP    => "Bg_Puzzle_Other",
        };

        SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>(currentBgKey);

        Sprite sprite = SingletonMono<GS_AddressablesMng>.Instance.getData(currentBgKey) as Sprite;
        imgBg.sprite = sprite;
    }

    public void releaseData()
    {
        SingletonMono<GS_AddressablesMng>.Instance.release(currentBgKey);
    }
}
