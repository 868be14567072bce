/*
 * Game-wide settings kept as an inspector-edited asset: the boot scene with its frame rate and
 * vsync level, starting volumes and volume tables, key-repeat timing, the analog deadzone, key
 * presets, window sizes and the player limit. The enums fix the order of several tables. E_SCENE
 * lines up with SceneName, and E_KEY_PRISET labels the KeyPreset entries.
 */
using System;
using UnityEngine;


/// <summary>
/// ゲーム設定
/// </summary>
[CreateAssetMenu(fileName = "Conf_Game", menuName = "VELVAZO/Create ConfigFile(Game)")]
public class Conf_Game : ScriptableObject {

    /// <summary> VSYNCレベル </summary>
    public enum E_VSYNC {
        DONT_SYNC,
        EVERY_V_BLANK,
        EVERY_SECOND_V_BLANK,
    };

    /// <summary> FPSレベル </summary>
    public enum E_FPS {
        /// <summary>
        /// Each member's value is the frame rate itself, not a level number. Casting LV4 gives 60
        /// and LV5 gives 120, not 3 or 4.
        /// </summary>
        LV1 = 20 ,  
        LV2 = 30 ,  
        LV3 = 45 ,  
        LV4 = 60 ,  
        LV5 = 120,  
    };

    /// <summary> ゲーム設定の階層(同階層の者はキーが重複して割り当てられない) </summary>
    public enum E_GAME_HIERARCHY {
        ALL,    // 全体
        SCENE,  // シーン
        WINDOW, // ウィンドウ
        TUTORIAL,//チュートリアル
    };

    /// <summary> シーン </summary>
    public enum E_SCENE {
        /// <summary>
        /// Members up to CREDIT (0 to 20) line up one-to-one with the 21 SceneName entries. NONE is
        /// 21 and has no name, so SceneName[(int)NONE] would fall past the end of the array.
        /// </summary>
        BOOT,
        SPLASH,

        TITLE,
        MAIN_MENU,
        STAGE_SELECT,
        STAGE_SELECT_SP,
        MUSIC,
        GALLERY,
        SETTINGS,

        PUZZLE,

        PLAY_DATA,
        ITEM_MENU,
        PREVIEW_HOUSE,
        POSTER,
        CHARA_MENU,
        DATA_MENU,
        COSTUME,
        SETTING_MENU,
        SETTING_MENU_STEAM,
        SETTING_MENU_STEAMDECK,
        CREDIT,
        NONE,
    };

    /// <summary> シーン名 </summary>
    static public string[]  SceneName   = {
        "Boot",
        "Splash",

        "Scene/Title",
        "Scene/MainMenu",
        "Scene/StageSelect",
        "Scene/StageSelectSp",
        "Scene/Music",
        "Scene/Gallery",
        "Scene/Settings",

        "Scene/Puzzle",

        "Scene/PlayData",
        "Scene/ItemMenu",
        "Scene/PreviewHouse",
        "Scene/Poster",
        "Scene/CharaMenu",
        "Scene/DataMenu",
        "Scene/Costume",
        "Scene/SettingMenu",
        "Scene/SettingMenuSteam",
        "Scene/SettingMenuSteamDeck",
        "Scene/Credit",
    };

    /// <summary> キープリセット </summary>
    public enum E_KEY_PRISET {
        /// <summary>
        /// These members label the KeyPreset array through its EnumIndex attribute. A preset is
        /// therefore found by casting the member to an index, for example DEFAULT_WINDOW is entry
        /// 2.
        /// </summary>
        ANY,                // 任意
        DEFAULT_SCENE,
        DEFAULT_WINDOW,     // キー設定
        TUTORIAL,           // チュートリアル
        NONE,               // 存在しない
    };

    /// <summary> キーコンフィグのプリセット情報 </summary>
    [Serializable] public class ButtonPriset {
        public E_GAME_HIERARCHY Hierarchy;  // ゲーム階層
        public GS_Input.E_KEY[] Key;        // 対応キー
    }


    [Header( "BOOT設定" ), SerializeField]
    public E_SCENE      BootScene ;
    [SerializeField]
    public E_FPS        BootFps   ;
    [SerializeField]
    public E_VSYNC      BootVsync ;

    [Header( "初期情報" ), SerializeField]
    public int          InitBgmVolume;
    [SerializeField]
    public int          InitSeVolume;

    [Header( "ボリューム設定" ), SerializeField]
    public float[]      VolumeBGM;
    [SerializeField]
    public float[]      VolumeSE;

    [Header( "インプット設定" ), SerializeField]
    public float[]              InputRepeatDelay ;  // キーリピートディレイ
    [SerializeField]
    public float[]              InputRepeatRate  ;  // キーリピートレート
    [SerializeField]
    public float                AnalogDeadzone   ;  // アナログ入力許容範囲

    //キーコンフィグのプリセット情報
    [SerializeField, EnumIndex(typeof(E_KEY_PRISET))] 
    public ButtonPriset[]       KeyPreset;          

    [Header( "ウィンドウ設定"  ), SerializeField]
    public Vector2Int[]         WindowSize;  // 解像度

    /// <summary>
    /// The initializer of 1 applies only until the asset is saved. After that, the value stored in
    /// the asset replaces it.
    /// </summary>
    [Header("Game設定"), SerializeField]
    public int                  PlayerMax        = 1; // プレイヤー上限(１か２)
}
