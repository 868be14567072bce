/// <summary>
/// キャラデータ
/// </summary>
public class CharaSaveData : BaseSaveDataDictionary<U_CHARA> {

    /// <summary>
    /// Default head and body part ids for each character, used by _initData to seed fresh data.
    /// </summary>
    public const string DEFAULT_MIKU_HEAD = "Head_Miku";
    public const string DEFAULT_MIKU_BODY = "Body_Miku";

    public const string DEFAULT_RIN_HEAD = "Head_Rin";
    public const string DEFAULT_RIN_BODY = "Body_Rin";

    public const string DEFAULT_LEN_HEAD = "Head_Len";
    public const string DEFAULT_LEN_BODY = "Body_Len";

    public const string DEFAULT_LUKA_HEAD = "Head_Luka";
    public const string DEFAULT_LUKA_BODY = "Body_Luka";

    public const string DEFAULT_MEIKO_HEAD = "Head_Meiko";
    public const string DEFAULT_MEIKO_BODY = "Body_Meiko";

    public const string DEFAULT_KAITO_HEAD = "Head_Kaito";
    public const string DEFAULT_KAITO_BODY = "Body_Kaito";

    /// <summary>
    /// Clears first so that re-initialising a populated dictionary does not make Add throw on
    /// duplicate keys; then builds one U_CHARA per character.
    /// </summary>
    protected override void _initData() {
        dicData.Clear();

        // The three arrays are index-aligned: charaTypes[i] gets heads[i] and bodys[i]. Adding a
        // character means adding it at the same position in all three.
        GameDef.E_CHARA[] charaTypes = new GameDef.E_CHARA[] {
            GameDef.E_CHARA.MIKU,
            GameDef.E_CHARA.RIN,
            GameDef.E_CHARA.LEN,
            GameDef.E_CHARA.LUKA,
            GameDef.E_CHARA.MEIKO,
            GameDef.E_CHARA.KAITO,
        };
        string[] heads = new string[] {
            DEFAULT_MIKU_HEAD,
            DEFAULT_RIN_HEAD,
            DEFAULT_LEN_HEAD,
            DEFAULT_LUKA_HEAD,
            DEFAULT_MEIKO_HEAD,
            DEFAULT_KAITO_HEAD,
        };
        string[] bodys = new string[] {
            DEFAULT_MIKU_BODY,
            DEFAULT_RIN_BODY,
            DEFAULT_LEN_BODY,
            DEFAULT_LUKA_BODY,
            DEFAULT_MEIKO_BODY,
            DEFAULT_KAITO_BODY,
        };

        for (int i = 0; i < charaTypes.Length; i++) {
            // Keys are the enum member names, for example E_CHARA.RIN gives "RIN", which matches
            // the lookup in getCharaData.
            string key = charaTypes[i].ToString();
            U_CHARA data = new U_CHARA(key, heads[i], bodys[i]);
            dicData.Add(key, data);
        }
    }

    public CharaSaveData(string key) : base(key) {
    }

    /// <summary>
    /// キャラデータ取得
    /// </summary>
    /// <param name="charaType"></param>
    public U_CHARA getCharaData(GameDef.E_CHARA charaType) {
        string key = charaType.ToString();
        // Throws KeyNotFoundException if the character has no entry, for example after loading
        // data that lacks it.
        return dicData[key];
    }

    /// <summary>
    /// キャラデータ設定
    /// </summary>
    /// <param name="data"></param>
    public void setCharaData(U_CHARA data) {
        // Unknown CHARA_ID values are ignored, so this replaces existing entries and never adds
        // characters.
        if (!dicData.ContainsKey(data.CHARA_ID)) {
            return;
        }
        dicData[data.CHARA_ID] = data;
    }
}
