/// <summary>
/// 現在のパズルスコアを保持しておくクラス
/// </summary>
public class PS_PuzzleScore
{
    public string ClearTime { get; private set; }
    public int MissCount { get; private set; }
    public int HintCount { get; private set; }

    /// <summary>
    /// Starts empty and at zero. The setters are private, and only this constructor assigns them.
    /// </summary>
    public PS_PuzzleScore()
    {
        ClearTime = "";
        MissCount = 0;
        HintCount = 0;
    }
}
