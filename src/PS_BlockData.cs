/// <summary>
/// タイルのデータを管理します
/// </summary>
public class PS_BlockData
{
    /// <summary>
    /// 正解データ
    /// </summary>
    public enum E_ANSWER
    {
        NONE, // 不使用
        PAINT, // 塗りつぶす
    }

    // 塗りつぶし状態のフラグ
    public enum E_STATE
    {
        NONE, // 未塗りつぶし
        PAINT, // 塗りつぶし
        TMP_PAINT, // 仮塗りつぶし
        CROSS, // バツ印
        MISS, // 間違い
        MAX,
    }

    public E_STATE State { get; private set; }

    /// <summary>
    /// Starts true and becomes false once a PAINT request is applied or fixState runs; nothing sets
    /// it back to true.
    /// </summary>
    public bool IsChangeable { get; private set; }

    public bool CanPaint { get => ANSWER == E_ANSWER.PAINT; }

    private readonly E_ANSWER ANSWER = E_ANSWER.NONE;

    public PS_BlockData(E_ANSWER answer)
    {
        ANSWER = answer;
        State = E_STATE.NONE;
        IsChangeable = true;
    }

    /// <summary>
    /// 塗りつぶしを行います
    /// </summary>
    /// <param name="state">塗りつぶし状態</param>
    public void paint(ref E_STATE state)
    {
        // Only PAINT locks the tile. On a blank answer PAINT becomes MISS through the ref
        // parameter, so the caller sees the rewritten state. CROSS, TMP_PAINT and NONE are stored
        // as given.
        if (state == E_STATE.PAINT)
        {
            IsChangeable = false;

            if (CanPaint == false)
            {
                state = E_STATE.MISS;
            }
        }

        State = state;
    }

    /// <summary>
    /// タイルの状態を固定します
    /// </summary>
    public void fixState()
    {
        IsChangeable = false;

        if (ANSWER == E_ANSWER.PAINT)
        {
            State = E_STATE.PAINT;
            return;
        }

        // A blank tile becomes CROSS, but an earlier MISS is kept.
        if (State != E_STATE.MISS)
        {
            State = E_STATE.CROSS;
        }
    }
}
