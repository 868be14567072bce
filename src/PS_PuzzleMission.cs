/*
 * Shows or hides three icons from three flags. PS_GameMng passes the stored record's clear,
 * no-hint and miss flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_PuzzleMission : MonoBehaviour
{
    [SerializeField]
    private Image imgMissionIcon1;
    [SerializeField]
    private Image imgMissionIcon2;
    [SerializeField]
    private Image imgMissionIcon3;

    /// <summary>
    /// # 実績アイコンの表示を切替
    /// </summary>
    public void init(bool isClear1, bool isClear2, bool isClear3)
    {
        imgMissionIcon1.enabled = isClear1;
        imgMissionIcon2.enabled = isClear2;
        imgMissionIcon3.enabled = isClear3;
    }
}
