/*
 * Shows two progress counters for the stage group chosen in the inspector: cleared stages out of
 * all stages, and stars earned out of the maximum. init fills both from the stage data in
 * GameData.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PS_PuzzlePlayData : MonoBehaviour
{
    [SerializeField] private GameDef.E_STAGE stageType;
    [SerializeField] private TextMeshProUGUI txtQuestion;
    [SerializeField] private TextMeshProUGUI txtMission;

    // クエスト数をセット
    private void _setQuestionData()
    {
        // クエスト数
        string stageKey = GameDef.convertStageLvKey(stageType);
        var stageDataPerLv = Singleton<GameData>.Instance.StageData.getStageDataPerKey(stageKey);
        int questionMAX = stageDataPerLv.Count;

        // 現在のクエスト達成数
        int nQestionCount = stageDataPerLv.Where(x => x.Value.IS_CLEAR == (int)E_CLEAR.YES).Count();

        // テキスト更新
        var text = "{0}/{1}";
        // Counts entries whose IS_CLEAR equals E_CLEAR.YES; for example, 4 cleared entries out of
        // 10 shows 4/10.
        txtQuestion.SetText(string.Format(text, nQestionCount, questionMAX));
    }

    /// <summary>
    /// ミッション
    /// </summary>
    private void _setMissionData()
    {
        // クエスト数
        string stageKey = GameDef.convertStageLvKey(stageType);
        var stageDataPerLv = Singleton<GameData>.Instance.StageData.getStageDataPerKey(stageKey);
        int questionMAX = stageDataPerLv.Count;

        // 現在のクエストの★総数(max * 3)
        int sumStar = Singleton<GameData>.Instance.StageData.getSumStarByLv(stageType);

        // テキスト更新
        var text = "{0}/{1}";
        // The maximum is three stars per stage, so with 10 stages and 17 stars earned the text
        // reads 17/30.
        txtMission.SetText(string.Format(text, sumStar, questionMAX * 3));
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void init()
    {
        _setQuestionData();
        _setMissionData();
    }
}
