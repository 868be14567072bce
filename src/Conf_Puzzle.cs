/*
 * Puzzle settings. Stage skins sit in an array ordered by PS_StageSkin.E_SKIN. Stage size settings
 * are found by searching a list for a matching StageType. A drop rate percentage defaults to 30
 * unless the asset stores another value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Conf_Puzzle", menuName = "VELVAZO/Create ConfigFile(Puzzle)")]
public class Conf_Puzzle : ScriptableObject
{
    public enum E_SIZE
    {
        _5x5,
        _10x10,
        _15x15,
        _20x20,
    }
    [Space(10)]
    [SerializeField, EnumIndex(typeof(PS_StageSkin.E_SKIN))] private PS_StageSkin[] stageSkin;

    /// <summary>
    /// ステージサイズ設定取得
    /// </summary>
    /// <param name="stageType">取得するステージのサイズ</param>
    public PS_StageSize getStageSettings(int stageType)
    {
        // This is a linear search on StageType, not on list position. It returns the first match
        // in list order, or the type's default when nothing matches, so the E_SIZE labels on the
        // list do not affect the result.
        return stageSettingList.Where(x => x.StageType == stageType).FirstOrDefault();
    }

    public PS_StageSkin getStageSkin(PS_StageSkin.E_SKIN skinType)
    {
        // Reads the array directly by the enum value, so the array order has to follow E_SKIN.
        return stageSkin[(int)skinType];
    }

    /// <summary> ドロップ発生率[%] </summary>
    [field: SerializeField]
    public int DropRate { get; set; } = 30;

    /// <summary> ステージ設定情報 </summary>
    [SerializeField, EnumIndex(typeof(E_SIZE))]
    private List<PS_StageSize> stageSettingList = new List<PS_StageSize>();
}
