/*
 * Holds the game's shared constants and lookup helpers, plus a static input facade. GameDef turns
 * a character or stage enum into the string keys used for prefabs, atlases, rooms, costumes and
 * stage files. For NONE, MAX and unknown values each switch falls back to a Miku value or an empty
 * string. The format strings here are templates for string.Format, so their placeholders must
 * match the arguments callers supply. GameInput keeps no state of its own: most members forward to
 * the SW_Input instance fetched through SingletonMono on every call, and the rest return fixed
 * values or do nothing.
 */
using UnityEngine;


//ゲーム内定義共通クラス
public class GameDef
{
    //サンプルフォントのパス一覧
    public const string ATLUS_CONTROLLER = "Controller_{0}";
    /// <summary>
    /// {0} appears twice, so one name fills both the folder and the file stem: "Name" gives
    /// "Name/Name SDF.asset".
    /// </summary>
    public const string ADDRESS_FONT_ASSET = "{0}/{0} SDF.asset";
    /// <summary>
    /// {0} is the folder and file stem and {1} the material suffix, so ("Name", "Outline") gives
    /// "Name/Name_Outline.mat".
    /// </summary>
    public const string ADDRESS_FONT_MAT = "{0}/{0}_{1}.mat";

    //共通テクスチャ
    public const string TEX_COMMON = "Common";

    //言語Atlusのベース名
    public const string ATLUS_LANGUAGE = "Language_{0}";

    //ローディングのテクスチャ
    public const string LOADING_TEX = "Loading_Pattern_{0}";

    //BGM再生時のデフォルトのフェードインフェードアウトの時間
    public const float DEFAULT_BGM_FADEIN_TIME = 1f;
    public const float DEFAULT_BGM_FADEOUT_TIME = 1f;

    //最大プレイ時間
    public const int MAX_PLAY_TIME = 999 * 60 * 60 + 59 * 60 + 59;

    //ヒント最大表示回数
    public const int MAX_HINT = 3;

    //挑戦可能ミス回数
    public const int MISS_MISSION_LIMIT = 3;

    //SP最大数
    public const int MAX_SP_STAGE = 33;

    //SPイラスト数
    public const int SP_ILLUST_SIZE = 25;

    //パズルのタイム最大
    public const int MAX_PUZZLE_TIME = 99 * 60 * 60 + 59 * 60 + 59;

    //ファイル先頭
    public const string STAGE_FILE_PREFIX       = "Q";
    /// <summary>
    /// STAGE_FILE_PREFIX gets a character number appended in convertStageLvKey, giving "Q1" to
    /// "Q6", while the SP prefix is returned bare.
    /// </summary>
    public const string STAGE_SP_FILE_PREFIX    = "SP";
    public const string ICON_FILE_PREFIX        = "I_";
    /// <summary>
    /// Both icon prefixes are the same string, so the prefix alone cannot tell an SP icon from a
    /// normal one.
    /// </summary>
    public const string ICON_SP_FILE_PREFIX        = "I_";

    //最初のステージ
    public const string TUTORIAL_STAGE_ID = "Q0_001";

    //１キャラあたりのパズル問題数
    public const int NUM_OF_QUESTIONS_PER_CHARA = 60;
    //ステージ選択１ページ問題数
    public const int IN_PAGE_QUESTION_COUNT = 15;
    /// <summary>
    /// Columns times rows equals IN_PAGE_QUESTION_COUNT (5 × 3 = 15), and the 60 questions per
    /// character fill exactly four such pages.
    /// </summary>
    public const int IN_PAGE_COL_COUNT = 5;
    public const int IN_PAGE_ROW_COUNT = 3;

    public const string CHARA_ILLUST_PREFIX = "CharaIllust_{0}";

    public const string ATLAS_ICON_PUZZLE_SP = "PuzzleIcon_Sp";

    //メニュー名
    public const string MENU_NAME_TXT = "MENU_{0}";

    //いじられ力を増やす時間
    public const float CHANGE_IDLE_TIME = 10f;

    //キャラのキー
    public const string KEY_CHARA_MIKU = "Chara_Miku";
    /// <summary>
    /// getCharaPrefabKey returns these keys, and GameMain.init preloads each of them through the
    /// addressables manager.
    /// </summary>
    public const string KEY_CHARA_RIN = "Chara_Rin";
    public const string KEY_CHARA_LEN = "Chara_Len";
    public const string KEY_CHARA_LUKA = "Chara_Luka";
    public const string KEY_CHARA_MEIKO = "Chara_Meiko";
    public const string KEY_CHARA_KAITO = "Chara_Kaito";

    //家具プリセット
    // 家具の数
    public const int MAX_FURNITURE_TYPE = 48;
    // 部屋に置ける家具のbtnに表示する家具の数
    public const int MAX_IN_PAGE_FURNITURE_TYPE = 16;
    /// <summary>
    /// Both numbers are zero-padded to two digits: (3, 12) gives "Furniture_03_12".
    /// </summary>
    public const string FURNITURE_PREFIX = "Furniture_{0:00}_{1:00}";
    /// <summary>
    /// The leading {0} has no format, so (3, 12) gives "3/Furniture_03_12.png", with an unpadded
    /// folder and a padded file name.
    /// </summary>
    public const string DETAIL_FURNITURE_PREFIX = "{0}/Furniture_{0:00}_{1:00}.png";
    public const string ATLAS_ICON_FURNITURE = "Icon_Furniture";
    //衣装アイコン
    public const string ATLAS_ICON_HEAD = "Icon_Head";
    public const string ATLAS_ICON_BODY = "Icon_Body";
    /// <summary>
    /// These are the ids of the empty head and body slots. isDefaultCos returns false for them
    /// because they are not among the per-character defaults.
    /// </summary>
    public const string EMPTY_COS_HEAD_ID = "Head_000";
    public const string EMPTY_COS_BODY_ID = "Body_000";

    //アイコン
    public const string ATLAS_ICON_ILLUST_CHARA = "CharaIllustIcon";
    public const string ATLAS_ICON_ILLUST_SP = "SpIllustIcon";
    public const string ATLAS_ICON_ILLUST_OTHER = "OtherIllustIcon";

    //立ち絵の総数
    public const int DEFAULT_ILLUST_COUNT = 2;
    public const int MAX_CHARA_ILLUST = 6;

    //楽曲
    public const string LABEL_COMPOSER = "COMPOSER_{0}";
    public const string LABEL_MUSIC_TITLE = "MUSIC_{0}";
    /// <summary>
    /// {0} is a base name: "Key" gives "Key_onVo", and the off-vocal and loop formats follow the
    /// same pattern.
    /// </summary>
    public const string FORMAT_ON_VOCAL = "{0}_onVo";
    public const string FORMAT_OFF_VOCAL = "{0}_offVo";
    public const string FORMAT_LOOP = "{0}_loop";

    //SE
    public const string SE_ENTER = "SE_Enter";
    public const string SE_CANCEL = "SE_Cancel";
    public const string SE_CURSOR = "SE_Cursor";
    public const string SE_CHANGE_TAB = "SE_ChangeTab";
    public const string SE_CHECK = "SE_Check";
    public const string SE_MARK = "SE_Mark";
    public const string SE_MISS = "SE_Miss";
    public const string SE_PAINT = "SE_Paint";
    public const string SE_COMPLETE_LINE = "SE_CompleteLine";
    public const string SE_TREASURE = "SE_Treasure";
    public const string SE_RESULT = "SE_Result";
    public const string SE_MISSION_CLEAR = "SE_MissionClear";
    public const string SE_STAMP = "SE_Stamp";
    public const string SE_PUZZLE_START = "SE_Puzzle_Start";
    public const string SE_PUZZLE_FINISH = "SE_Puzzle_Finish";
    public const string SE_TALK = "SE_Talk";
    public const string SE_CHANGE_CHARA = "SE_ChangeChara";
    public const string SE_CHANGE_COSTUME = "SE_ChangeCostume";
    public const string SE_CHANGE_FURNITURE = "SE_ChangeFurniture";

    /// <summary>
    /// The characters are numbered 1 to 6 and MAX is 7. OTHER is an alias carrying KAITO's value 6,
    /// and OTHER_2 carries MAX's value 7, so no switch or comparison can tell them apart. Loops
    /// from MIKU up to but not including MAX visit exactly the six characters.
    /// </summary>
    public enum E_CHARA
    {
        NONE = 0,
        MIKU,//ミク
        RIN,//リン
        LEN,//レン
        LUKA,//ルカ
        MEIKO,//メイコ
        KAITO,//カイト
        MAX,
        OTHER = KAITO, OTHER_2 = MAX,
    }
    /// <summary>
    /// The character stages share E_CHARA's values 1 to 6. SP is 7, the same number as E_CHARA.MAX,
    /// and MAX is 8, so casting between the two enums lines up only for the six characters.
    /// </summary>
    public enum E_STAGE{
        NONE = 0,
        MIKU,//ミク
        RIN,//リン
        LEN,//レン
        LUKA,//ルカ
        MEIKO,//メイコ   
        KAITO,//カイト
        SP,//SPパック
        MAX
    }

    //フェード
    public enum E_FADE
    {
        NORMAL = 0,    //通常フェード
        WHITE,        //ホワイトフェード
        PIECE,
    }

    /// <summary>
    /// Gives the per-character room name. NONE, MAX and any unlisted value fall back to Miku's
    /// room, so the result is never empty.
    /// </summary>
    public static string getRoomPrefName(E_CHARA chara)
    {
        switch (chara)
        {
            case E_CHARA.MIKU:
                return "Room_Miku";

            case E_CHARA.RIN:
                return "Room_Rin";

            case E_CHARA.LEN:
                return "Room_Len";

            case E_CHARA.LUKA:
                return "Room_Luka";

            case E_CHARA.MEIKO:
                return "Room_Meiko";

            case E_CHARA.KAITO:
                return "Room_Kaito";

            default:
                return "Room_Miku";
        }
    }
    /// <summary>
    /// Builds the stage key by appending the character's number as text: MIKU gives "Q" + 1 = "Q1"
    /// and KAITO gives "Q6". SP gives the bare "SP", and NONE, MAX or any other value gives an
    /// empty string.
    /// </summary>
    public static string convertStageLvKey(E_STAGE menuType)
    {
        // 文字列を比較
        switch (menuType)
        {
            case E_STAGE.MIKU: return STAGE_FILE_PREFIX + 1;
            case E_STAGE.RIN: return STAGE_FILE_PREFIX + 2;
            case E_STAGE.LEN: return STAGE_FILE_PREFIX + 3;
            case E_STAGE.LUKA: return STAGE_FILE_PREFIX + 4;
            case E_STAGE.MEIKO: return STAGE_FILE_PREFIX + 5;
            case E_STAGE.KAITO: return STAGE_FILE_PREFIX + 6;
            case E_STAGE.SP: return STAGE_SP_FILE_PREFIX;
            default: return "";
        }
    }
    /// <summary>
    /// Produces the same keys as the E_STAGE overload for the six characters. E_CHARA has no SP,
    /// and its OTHER alias yields "Q6" just like KAITO.
    /// </summary>
    public static string convertStageLvKey(E_CHARA charaType)
    {
        // 文字列を比較
        switch (charaType)
        {
            case E_CHARA.MIKU: return STAGE_FILE_PREFIX + 1;
            case E_CHARA.RIN: return STAGE_FILE_PREFIX + 2;
            case E_CHARA.LEN: return STAGE_FILE_PREFIX + 3;
            case E_CHARA.LUKA: return STAGE_FILE_PREFIX + 4;
            case E_CHARA.MEIKO: return STAGE_FILE_PREFIX + 5;
            case E_CHARA.KAITO: return STAGE_FILE_PREFIX + 6;
            default: return "";
        }
    }
    /// <summary>
    /// SP reuses ATLAS_ICON_PUZZLE_SP, and values outside the seven stages give an empty string.
    /// </summary>
    public static string getStageIconAtlasName(E_STAGE menuType)
    {
        // 文字列を比較
        switch (menuType)
        {
            case E_STAGE.MIKU: return "PuzzleIcon_Miku";
            case E_STAGE.RIN: return "PuzzleIcon_Rin";
            case E_STAGE.LEN: return "PuzzleIcon_Len";
            case E_STAGE.LUKA: return "PuzzleIcon_Luka";
            case E_STAGE.MEIKO: return "PuzzleIcon_Meiko";
            case E_STAGE.KAITO: return "PuzzleIcon_Kaito";
            case E_STAGE.SP: return ATLAS_ICON_PUZZLE_SP;
            default: return "";
        }
    }

    /// <summary>
    /// Non-character values give an empty string here rather than the Miku fallback used by
    /// getRoomPrefName.
    /// </summary>
    public static string getCharaPrefabKey(E_CHARA chara)
    {
        switch (chara)
        {
            case E_CHARA.MIKU:
                return KEY_CHARA_MIKU;
            case E_CHARA.RIN:
                return KEY_CHARA_RIN;
            case E_CHARA.LEN:
                return KEY_CHARA_LEN;
            case E_CHARA.LUKA:
                return KEY_CHARA_LUKA;
            case E_CHARA.MEIKO:
                return KEY_CHARA_MEIKO;
            case E_CHARA.KAITO:
                return KEY_CHARA_KAITO;
            default:
                return "";
        }
    }
    //性別判定
    public static int checkGender(E_CHARA charaType)
    {
        // Returns 1 for Miku, Rin, Luka and Meiko, 0 for Len and Kaito, and -1 for NONE, MAX or
        // any other value, so callers can detect a non-character.
        switch (charaType)
        {
            case E_CHARA.MIKU:
                return 1;
            case E_CHARA.RIN:
                return 1;
            case E_CHARA.LEN:
                return 0;
            case E_CHARA.LUKA:
                return 1;
            case E_CHARA.MEIKO:
                return 1;
            case E_CHARA.KAITO:
                return 0;
            default:
                return -1;
        }
    }
    //性別別デフォルト衣装
    public static string getDefaultHeadId(E_CHARA charaType)
    {
        // Unlisted values fall back to Miku's head id; the body getter below does the same with
        // Miku's body.
        switch (charaType)
        {
            case E_CHARA.MIKU:
                return "Head_Miku";
            case E_CHARA.RIN:
                return "Head_Rin";
            case E_CHARA.LEN:
                return "Head_Len";
            case E_CHARA.LUKA:
                return "Head_Luka";
            case E_CHARA.MEIKO:
                return "Head_Meiko";
            case E_CHARA.KAITO:
                return "Head_Kaito";
            default:
                return "Head_Miku";
        }
    }
    public static string getDefaultBodyId(E_CHARA charaType)
    {
        switch (charaType)
        {
            case E_CHARA.MIKU:
                return "Body_Miku";
            case E_CHARA.RIN:
                return "Body_Rin";
            case E_CHARA.LEN:
                return "Body_Len";
            case E_CHARA.LUKA:
                return "Body_Luka";
            case E_CHARA.MEIKO:
                return "Body_Meiko";
            case E_CHARA.KAITO:
                return "Body_Kaito";
            default:
                return "Body_Miku";
        }
    }

    /// <summary>
    /// Walks MIKU to KAITO and returns true at the first default head or body equal to cosId; for
    /// example, "Body_Len" matches on the LEN pass. Null, the EMPTY_COS ids and any other string
    /// give false, because string == compares by value and is false when only one side is null.
    /// </summary>
    public static bool isDefaultCos(string cosId)
    {
        for (var i = E_CHARA.MIKU; i < E_CHARA.MAX; i++)
        {
            //ヘッドチェック
            if (getDefaultHeadId(i) == cosId)
            {
                return true;
            }
            //ボディチェック
            if (getDefaultBodyId(i) == cosId)
            {
                return true;
            }
        }
        return false;
    }

    //キャラクターの名前を文字列で取得
    public static string getCharaStr(E_CHARA charaType)
    {
        switch (charaType)
        {
            case E_CHARA.MIKU:      return "Miku";
            case E_CHARA.RIN:       return "Rin";
            case E_CHARA.LEN:       return "Len";
            case E_CHARA.LUKA:      return "Luka";
            case E_CHARA.MEIKO:     return "Meiko";
            case E_CHARA.KAITO:     return "Kaito";

            // NONE, MAX and any other value give "Miku", never an empty string.
            default:                return "Miku";
        }
    }


    // 画面サイズ
    public static float SCREEN_SIZE_WIDTH = 640f;
    public static float SCREEN_SIZE_HEIGHT = 1136f;
    /// <summary>
    /// This is computed once, when the class is first initialised, from the two values declared
    /// just above: 1136 / 640 = 1.775. Because these fields are static but not readonly, changing
    /// the width or height later leaves this ratio unchanged.
    /// </summary>
    public static float SCREEN_SIZE_ASPECT = SCREEN_SIZE_HEIGHT / SCREEN_SIZE_WIDTH;
    /// <summary>
    /// The int 1080 divided by the float 810f is float division, giving 1.333…, which is the 4:3
    /// ratio.
    /// </summary>
    public static float SCREEN_SIZE_ASPECT_MIN = 1080 / 810f;   //4:3
    public static float SCREEN_SIZE_ASPECT_MAX = 2.3f;
    public static float SCREEN_BG_SIZE = 3.0f / 4f;

    public static int KEYBOARD_PLAYER_MAX = 1;
}

//ゲーム汎用実装クラス
public class GameInput
{
    // キータイプ
    public static GS_Input.E_KEY_TYPE KEY_TYPE
    {
        // Each accessor reads the SW_Input instance afresh through SingletonMono, so GameInput
        // caches nothing.
        get { return SingletonMono<SW_Input>.Instance.KEY_TYPE; }
    }
    public static GS_Input.E_KEY_TYPE PAD_TYPE
    {
        get { return SingletonMono<SW_Input>.Instance.PAD_TYPE; }
    }
    // エディタモード
    public static bool bEditorMode
    {
        get { return SingletonMono<SW_Input>.Instance.bEditorMode; }
    }
    //初期化処理
    public static void setup()
    {
        SingletonMono<SW_Input>.Instance.setup();
    }
    //キー入力
    public static bool getKeyDown(GS_Input.E_KEY eKey)
    {
        return SingletonMono<SW_Input>.Instance.getKeyDown(eKey);
    }
    public static bool getKeyDown(GS_Input.E_KEY eKey, GS_Input.E_TYPE eType)
    {
        return SingletonMono<SW_Input>.Instance.getKeyDown(eKey, eType);
    }
    public static bool getAnyKeyDown(GS_Input.E_TYPE eType)
    {
        return SingletonMono<SW_Input>.Instance.getAnyKeyDown(eType);
    }
    public static bool getCancelKey()
    {
        // Checks player NO1 only and is true if B or ESC reports down or the right mouse button
        // goes down. The || stops at the first true check, so the later ones are skipped.
        return getKeyDown(GS_Input.E_KEY.B, GS_Input.E_TYPE.NO1) || getKeyDown(GS_Input.E_KEY.ESC, GS_Input.E_TYPE.NO1) || getMouseDown(GS_Input.E_MOUSE.RIGHT, GS_Input.E_TYPE.NO1);
    }


    public static bool getKeyUp(GS_Input.E_KEY eKey, GS_Input.E_TYPE eType)
    {
        return SingletonMono<SW_Input>.Instance.getKeyUp(eKey, eType);
    }
    public static bool getKeyPress(GS_Input.E_KEY eKey, GS_Input.E_TYPE eType)
    {
        return SingletonMono<SW_Input>.Instance.getKeyPress(eKey, eType);
    }
    //マウス入力
    public static bool getMousePress(GS_Input.E_MOUSE eKey, GS_Input.E_TYPE eType = GS_Input.E_TYPE.NO1)
    {
        // eType defaults to NO1 here, unlike the other mouse getters, which require it.
        return SingletonMono<SW_Input>.Instance.getMousePress(eKey, eType);
    }
    public static bool getMouseDown(GS_Input.E_MOUSE eKey, GS_Input.E_TYPE eType)
    {
        return SingletonMono<SW_Input>.Instance.getMouseDown(eKey, eType);
    }
    public static bool getMouseUp(GS_Input.E_MOUSE eKey, GS_Input.E_TYPE eType)
    {
        return SingletonMono<SW_Input>.Instance.getMouseUp(eKey, eType);
    }

    //可変キー入力
    public static void setButton(GS_Input.E_TYPE eType, GS_Input.E_KEY eKey, GS_Input.E_KEY eButton)
    {
        SingletonMono<SW_Input>.Instance.setButton(eType, eKey, eButton);
    }
    public static GS_Input.E_KEY getButton(GS_Input.E_TYPE eType, GS_Input.E_KEY eKey)
    {
        return SingletonMono<SW_Input>.Instance.getButton(eType, eKey);
    }
    public static bool changeInputType()
    {
        return SingletonMono<SW_Input>.Instance.changeInputType();
    }
    //キープリセット
    ///////////////////////////////

    //キープリセット_ボタン変更
    public static void updateKeyPreset(Conf_Game.E_KEY_PRISET nPreset)
    {
        // Writes the preset straight into SW_Input's PRESET_MODE, which getKeyPreset reads back.
        SingletonMono<SW_Input>.Instance.PRESET_MODE = nPreset;
    }
    //キープリセット_ボタンプリセット取得
    public static Conf_Game.E_KEY_PRISET getKeyPreset()
    {
        return SingletonMono<SW_Input>.Instance.PRESET_MODE;
    }
    //キープリセット_ボタンプリセット切り替え
    public static bool changeKeyPreset()
    {
        return SingletonMono<SW_Input>.Instance.changeKeyPreset();
    }

    // キーリピート
    public static bool getKeyRepeat(GS_Input.E_KEY eKey, GS_Input.E_TYPE eType, GS_Input.E_REPEAT eRepeatInit = GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT eRepeatMax = GS_Input.E_REPEAT.GEAR_2)
    {
        // Without explicit gears this passes GEAR_1 as eRepeatInit and GEAR_2 as eRepeatMax. The
        // overload below also hands back nCount.
        return SingletonMono<SW_Input>.Instance.getKeyRepeat(eKey, eType, eRepeatInit, eRepeatMax);
    }
    public static bool getKeyRepeat(GS_Input.E_KEY eKey, GS_Input.E_TYPE eType, GS_Input.E_REPEAT eRepeatInit, GS_Input.E_REPEAT eRepeatMax, out int nCount)
    {
        return SingletonMono<SW_Input>.Instance.getKeyRepeat(eKey, eType, eRepeatInit, eRepeatMax, out nCount);
    }

    //クロスキー入力変換
    public static void clossButton(GS_Input.E_TYPE eType, System.Action<GS_Input.E_KEY> act)
    {
        SingletonMono<SW_Input>.Instance.clossButton(eType, act);
    }
    public static void clossButtonRepeat(GS_Input.E_TYPE eType, GS_Input.E_REPEAT eRepeatInit, GS_Input.E_REPEAT eRepeatMax, System.Action<GS_Input.E_KEY> act)
    {
        SingletonMono<SW_Input>.Instance.clossButtonRepeat(eType, eRepeatInit, eRepeatMax, act);
    }

    //アナログデータ
    public static Vector2 getAnalogL(GS_Input.E_TYPE eType)
    {
        return SingletonMono<SW_Input>.Instance.getAnalogL(eType);
    }
    public static Vector2 getAnalogR(GS_Input.E_TYPE eType)
    {
        return SingletonMono<SW_Input>.Instance.getAnalogR(eType);
    }


    //振動
    public static void sendVib(GS_Input.E_TYPE eType, float fTime, float fValueLow, float fValueHigh)
    {
        // The argument order changes on the way through, with the time moved last. Each strength
        // is cast to ushort, which drops the fraction, so 0.9f becomes 0 and 300.7f becomes 300.
        SingletonMono<SW_Input>.Instance.sendVib(eType, (ushort)fValueLow, (ushort)fValueHigh, fTime);
    }

    //キーコード変更
    public static void setKeycode(GS_Input.E_TYPE eType, GS_Input.E_KEY eKey, UnityEngine.InputSystem.Key eKeycode)
    {
        SingletonMono<SW_Input>.Instance.setKeycode(eType, eKey, eKeycode);
    }
    public static UnityEngine.InputSystem.Key getKeycode(GS_Input.E_TYPE eType, GS_Input.E_KEY eKey)
    {
        return SingletonMono<SW_Input>.Instance.getKeycode(eType, eKey);
    }

    //リンクしていないとき何を入力の対象にしますか
    public static GS_Input.E_TYPE getNotLinkInput()
    {
        // Returns NONE without consulting SW_Input; the device-link queries below also return
        // fixed values.
        return GS_Input.E_TYPE.NONE;
    }
    public static bool isNotLinkDevice()
    {
        return false;
    }
    public static bool isGamepadLinked(int nDeviceId)
    {
        return false;
    }
    //デバイス未接続時に操作を受け付けるデバイスを指定する
    public static GS_Input.E_TYPE linkDevice(int nDeviceId)
    {
        return GS_Input.E_TYPE.NONE;
    }

    //振動のOn/Off
    public static void setVibration(bool bEnable)
    {
        SingletonMono<SW_Input>.Instance.setVibration(bEnable);
    }

    //決定ボタン
    public static void setEnterKey(int eEnter)
    {
    }
    /// <summary>
    /// The enter key is always reported as A, and setEnterKey above ignores its argument.
    /// </summary>
    public static GS_Input.E_ENTER getEnterKey()
    {
        return GS_Input.E_ENTER.A;
    }

    public GS_Input.E_TYPE getInputType(int nPlayer)
    {
        // Casts the player number straight to E_TYPE, so the caller's numbering must match the
        // enum's. Unlike its neighbours, this is an instance method.
        return (GS_Input.E_TYPE)nPlayer;
    }

    //最後に入力があったプレイヤー
    public static GS_Input.E_TYPE getLastInputIdx()
    {
        // Always returns NO1, and the static getInputType below also returns NO1 whatever eType is
        // passed.
        return GS_Input.E_TYPE.NO1;
    }
    public static GS_Input.E_TYPE getInputType(GS_Input.E_TYPE eType = GS_Input.E_TYPE.NO1)
    {
        return GS_Input.E_TYPE.NO1;
    }

    public static void updateConnectDevice()
    {
    }

    public static GS_Input.E_KEY getFirstButton(GS_Input.E_TYPE eType)
    {
        return SingletonMono<SW_Input>.Instance.getFirstButton(eType);
    }
    public static UnityEngine.InputSystem.Key getFirstKeycode()
    {
        return SingletonMono<SW_Input>.Instance.getFirstKeycode();
    }

    public static bool isLostController(GS_Input.E_TYPE eType)
    {
        return SingletonMono<SW_Input>.Instance.isLostController(eType);
    }
    //カーソルモード
    public static bool isCursorMode()
    {
        return SingletonMono<SW_Input>.Instance.IS_CURSOR_MODE;
    }
    public static void forceChangeInput()
    {
        // Only ever sets the flag to true; nothing in GameInput clears it.
        SingletonMono<SW_Input>.Instance.IS_CHANGEINPUT = true;
    }
    public static string getButtonName(GS_Input.E_TYPE eType, GS_Input.E_KEY eCode)
    {
        return SingletonMono<SW_Input>.Instance.getButtonName(eType, eCode);
    }

    public static void setLightBarColor(GS_Input.E_TYPE eType, GameDef.E_CHARA eChara)
    {
    }

    public static void forceResetInput()
    {
        SingletonMono<SW_Input>.Instance.forceResetInput();
    }
    public static void forceCursorFilter(bool bFilter)
    {
        SingletonMono<SW_Input>.Instance.forceCursorFilter(bFilter);
    }
}
