/*
 * Holds the star counts needed for each furniture level. The level cap is the length of that
 * table. Lookups return -1 once the cap is reached, and a range check reports whether a new star
 * total crossed any threshold.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// 家具解放情報を管理するコンフィグファイル
/// </summary>
[CreateAssetMenu(fileName = "Conf_House", menuName = "VELVAZO/Create ConfigFile(House)")]
public class Conf_House : ScriptableObject {
    [Header( "次のLVに必要な星の数" ), SerializeField]
    private int[] lvUpCost;      // LevelUpに必要な星の数

    /// <summary> 最大レベル </summary>
    public int MaxLv { get { return lvUpCost.Length; } }

    /******************************************//**
     * LVUPのために必要な星を取得
     *
     * @arg lv      現在のレベル
     * @return      次のレベルに必要な星の数
     *//******************************************/
    public int getLvUpCost( int lv ) {
        // When lv equals MaxLv there is no next level, so -1 is returned. Example: with costs {3,
        // 8, 15}, MaxLv is 3, getLvUpCost(1) gives 8 and getLvUpCost(3) gives -1. A negative lv,
        // or one above MaxLv, goes past the array bounds.
        if( lv == MaxLv ) { return -1; }
        return lvUpCost[ lv ];
    }

    /******************************************//**
     * 新規取得情報があるか確認
     * 
     * 前回レベルと今回レベルの差分があればtrue
     * @param   前回の達成数
     * @param   今回の達成数
     * @return  レベル変動の有無
     *//******************************************/
    public bool checkNewGet( int prevClear, int currentClear ) {
        for( int i = 0; i < lvUpCost.Length; ++i ) {
            int val = lvUpCost[i];
            // A threshold counts only if it lies in the range (prevClear, currentClear]. With
            // thresholds {3, 8, 15}, going from 5 to 8 returns true because 8 is crossed, while
            // going from 8 to 10 returns false. Equal counts always return false.
            if( val > prevClear && val <= currentClear )
                return true;
        }
        return false;
    }
}
