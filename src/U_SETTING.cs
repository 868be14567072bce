/// <summary>
/// ゲーム設定
/// </summary>
[System.Serializable]
public class U_SETTING
{
    /// <summary>
    /// Volume levels. The constructor starts both at 5, and no range is enforced here.
    /// </summary>
    public int VOLUME_BGM { get; set; }
    public int VOLUME_SE { get; set; }
    /// <summary>
    /// Track strings for each character's puzzles, other puzzles and the main menu. All of them
    /// start as empty strings.
    /// </summary>
    public string BGM_PUZZLE_MIKU { get; set; }
    public string BGM_PUZZLE_RIN { get; set; }
    public string BGM_PUZZLE_LEN { get; set; }
    public string BGM_PUZZLE_LUKA { get; set; }
    public string BGM_PUZZLE_MEIKO { get; set; }
    public string BGM_PUZZLE_KAITO { get; set; }
    public string BGM_PUZZLE_OTHER { get; set; }
    public string BGM_MAIN_MENU { get; set; }

    /// <summary>
    /// These byte settings are not set by the constructor, so they start at the type default of 0.
    /// </summary>
    public byte KEY_PAINT { get; set; }
    public byte KEY_CHECK { get; set; }
    public byte KEY_MARK { get; set; }
    public byte KEY_HINT { get; set; }
    public byte ASSIST_ON { get; set; }             // パズルアシストのオンオフ
    public byte FULLSCREEN { get; set; }
    public byte WINDOW_SIZE { get; set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public U_SETTING()
    {
        VOLUME_SE = 5;
        VOLUME_BGM = 5;
        BGM_PUZZLE_MIKU = "";
        BGM_PUZZLE_RIN = "";
        BGM_PUZZLE_LEN = "";
        BGM_PUZZLE_LUKA = "";
        BGM_PUZZLE_MEIKO = "";
        BGM_PUZZLE_KAITO = "";
        BGM_PUZZLE_OTHER = "";
        BGM_MAIN_MENU = "";
    }
}
