/*
 * Music data: a BGM key for each scene, the result BGM, the BGMs a player can select, and the star
 * cost to unlock each track. Both lookups index their arrays directly, with no range check.
 */
using UnityEngine;

/// <summary>
/// ミュージック解放情報を管理するコンフィグファイル
/// </summary>
[CreateAssetMenu(fileName = "Conf_Music", menuName = "VELVAZO/Create ConfigFile(Music)")]
public class Conf_Music : ScriptableObject
{
    [Header( "各シーンのBGM" ), EnumIndex(typeof(Conf_Game.E_SCENE))]
    public string[] DefaultSceneBGM;

    [Header( "リザルトBGM" )]
    public string ResultBGM;

    [Header( "デフォルトBGM(設定可能なBGM)" ), EnumIndex(typeof(SettingSaveData.E_BGM_SETTING))]
    public string[] DefaultSettingBGMs;


    [Header( "楽曲解放コスト" )]
    [SerializeField] private int[] cost; // 解放に必要な星の数

    /// <summary>
    /// 次のLVに必要な星の数を取得
    /// </summary>
    /// <param name="lv">現在のLV</param>
    public int getCost(int lv) {
        // Any lv outside the cost array throws, because nothing guards the index.
        return cost[lv];
    }

    public string getSceneBgmKey(Conf_Game.E_SCENE scene)
    {
        // The array is labelled by E_SCENE, so its order has to match that enum. E_SCENE.NONE, for
        // example, reads index 21.
        return DefaultSceneBGM[(int)scene];
    }
}
