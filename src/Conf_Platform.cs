/*
 * Platform-wide tables: app ids, achievements, languages, font materials and fonts. Static string
 * tables are read by casting the matching enum to an index, so each enum must keep the same order
 * as its table. The serialized part holds the Steam input action names, the list of supported
 * languages, and a font chosen for each language through the Font array.
 */
using UnityEngine;

/// <summary> 言語やフォントの情報 </summary>
[CreateAssetMenu(fileName = "Conf_Platform", menuName = "VELVAZO/Create Conf_Platform")]
public class Conf_Platform : ScriptableObject
{
    /// <summary> アプリID </summary>
    public enum E_APP_ID {
        /// <summary>
        /// The four members index both APP_ID and APP_NAME, which also have four entries each in
        /// the same order.
        /// </summary>
        MIKULOGIS,
        MIKUTORI,
        MIKUJIGSOW,
        MIKUHOSHI,
    }

    /// <summary> リーダーボード </summary>
    public enum E_LEADERBOARD
    {
        /// <summary>
        /// MAX is the only member, so its value is 0. A count based on MAX therefore yields no
        /// leaderboards.
        /// </summary>
        MAX,
    };

    /// <summary> 実績 </summary>
    public enum E_ACHIEVEMENT
    {
        /// <summary>
        /// Values run without gaps from WELCOME = 0 to MEISTER = 23, so MAX equals 24 and works as
        /// the achievement count. Adding a member before MAX shifts MAX up by one.
        /// </summary>
        WELCOME        = 0 ,  
        MIKU_FAN           , 
        RIN_FAN            , 
        LEN_FAN            , 
        LUKA_FAN           , 
        MEIKO_FAN          , 
        KAITO_FAN          , 
        MIKU_HOLIC         , 
        RIN_HOLIC          , 
        LEN_HOLIC          , 
        LUKA_HOLIC         , 
        MEIKO_HOLIC        , 
        KAITO_HOLIC        , 
        YUKINE_LOVE        , 
        PUZZLE_MASTER      , 
        DRESS_UP           , 
        DECORATION         , 
        FAVORITE_SONG      , 
        MUSIC_FAN          , 
        MUSIC_COLLECTOR    , 
        ROOMITEM_COLLECTOR , 
        COSTUME_COLLECTOR  , 
        THANKYOU           , 
        MEISTER            ,
        MAX                ,
    };

    /// <summary> 言語 </summary>
    public enum E_LANGUAGE {
        /// <summary>
        /// Members are numbered from japanese = 0 to ukrainian = 31, so MAX equals 32. The Font
        /// array is indexed by this enum. For example, arabic (22) reads Font[22], so Font needs an
        /// entry for each index up to the highest supported language.
        /// </summary>
        japanese ,  
        english  ,  
        french   ,   
        spanish  ,
        german   ,
        italian  ,
        dutch    ,
        portuguese ,
        russian  ,
        koreana  ,          // 韓国（韓国語）Korean
        tchinese ,          // 台湾（中国語）Traditional Chinese
        schinese ,          // 中国（中国語）Chinese Simplified
        bulgarian,
        finnish  ,
        swedish  ,
        danish   ,
        norwegian,
        polish   ,
        brazilian,
        british  ,
        turkish  ,
        latam    ,
        arabic   ,
        canadian ,
        czech    , 
        hungarian,
        greek    ,
        romanian ,
        thai     , 
        vietnamese,
        indonesian, 
        ukrainian,
        MAX      ,
    };

    /// <summary> マテリアル </summary>
    public enum E_FONTMATERIAL {
        DEFAULT               ,
        SDF                   ,
        Footer                ,
        Header                ,
        Mission_KAITO         ,
        Mission_Len           ,
        Mission_Luka          ,
        Mission_MEIKO         ,
        Mission_Miku          ,
        Mission_Rin           ,
        Outline               ,
        Pause_Select          ,
        Pause_Title           ,
        Pause_Title_Shadow    ,
        Result                ,
        Time                  ,
        Writter               ,
    }

    /// <summary> フォント </summary>
    public enum E_FONT {
        /// <summary>
        /// The eight members index the eight FONT_NAME entries in order. The table strings use
        /// hyphens and do not always match the member spelling, so look names up through the table
        /// rather than from the member name.
        /// </summary>
        FOT_YurukaStd_UB = 0 ,
        FOT_FWArabic_DB      ,
        FOT_FWThai_B         ,
        FOTC_ARTTeyuanGBHeavy,
        FOTC_aryuanb5extrabold,
        FOTK_YoonGothic790   ,
        Roboto_Medium        ,
        FOT_UDMarugo_SmallPr6N_B,
    }
    /// <summary> フォント名 </summary>
    public static string[] FONT_NAME = {
        "FOT-YurukaStd-UB"          ,
        "FOT-FWArabic-DB"           ,
        "FOT-FWThai-B"              ,
        "FOTC-ARTeyuanGBHeavy"      ,
        "FOTC-aryuanb5extrabold"    ,
        "FOTK-YoonGothic790"        ,
        "Roboto-Medium"             ,
        "FOT-UDMarugo_SmallPr6N-B"  ,
    };


    /// <summary> アプリID </summary>
    public static string[] APP_ID = {
        "YOUR_STEAM_APP_ID_1" ,
        ""        ,
        ""        ,
        "YOUR_STEAM_APP_ID_2" ,
    };

    /// <summary> アプリ名 </summary>
    public static string[] APP_NAME = {
        "Hatsune Miku Logic Paint S" ,
        ""                           ,
        ""                           ,
        "Hatsune Miku - The Planet Of Wonder And Fragments Of Wishes" ,
    };


    /// <summary>
    /// These are plain name strings set in the inspector. This class stores them but does no
    /// lookups with them.
    /// </summary>
    [Header("STEAM"),SerializeField]
    public string       InputActionSet;
    [SerializeField]
    public string[]     DigitalAction;
    [SerializeField]
    public string       AnalogAction;

    /// <summary>
    /// LanguageSupport lists which languages are offered. Font is indexed by E_LANGUAGE no matter
    /// which languages appear in that list.
    /// </summary>
    [Header("言語"),SerializeField]
    public E_LANGUAGE[] LanguageSupport ;        // 対応言語
    [SerializeField, EnumIndex(typeof(E_LANGUAGE))]
    public E_FONT[]     Font            ;        // フォント
}
