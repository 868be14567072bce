using UnityEngine;

/// <summary>
/// Scene component that publishes its serialized config assets through static fields, so any script
/// can reach them without a scene reference.
/// </summary>
public class Config : MonoBehaviour
{
    /// <summary> ゲーム設定 </summary>
    public static Conf_Game     game;
    /// <summary> 音楽設定 </summary>
    public static Conf_Music    music;
    /// <summary> 家具設定 </summary>
    public static Conf_House    house;
    /// <summary> デバッグメニュー設定</summary>
    public static Conf_DebugMenu debugMenu;

    /// <summary>
    /// プラットフォーム設定
    /// </summary>
    public static Conf_Platform platform;


    [SerializeField] private Conf_Game      _game;
    [SerializeField] private Conf_Music     _music;
    [SerializeField] private Conf_House     _house;
    [SerializeField] private Conf_DebugMenu _debugMenu;

    /// <summary>
    /// プラットフォーム設定
    /// </summary>
    [SerializeField] private Conf_Platform _platform;

    /// <summary> Awake </summary>
    private void Awake() {
        // 設定データ読み込み
        game   = _game;
        // The statics stay null until this Awake runs, so readers in another object's Awake may
        // see null depending on execution order.
        music  = _music;
        house  = _house;
        debugMenu = _debugMenu;

        platform = _platform;
    }
}
