/// <summary>
/// お気に入り衣装管理データ
/// </summary>
public class FavoriteCosData : BaseSaveDataDictionary<U_FAVORITE_COSTUME> {
    //お気に入りにセット出来る定数
    public enum E_COSTUME_SET {
        /// <summary>
        /// NONE and MAX only bound the range; the stored sets run from SET_1 to SET_6.
        /// </summary>
        NONE            = 0,        //なし
        SET_1,                      //1セット目
        SET_2,                      //2セット目
        SET_3,                      //3セット目
        SET_4,                      //4セット目
        SET_5,                      //5セット目
        SET_6,                      //6セット目
        MAX
    }

    protected override void _initData() {
        // Creates six empty favourites keyed by the set's numeric value, for example SET_3 becomes
        // key "3". No Clear runs first, so the dictionary must be empty.
        for (E_COSTUME_SET i = E_COSTUME_SET.SET_1; i < E_COSTUME_SET.MAX; ++i) {
            string key = ((byte)i).ToString();
            U_FAVORITE_COSTUME data = new U_FAVORITE_COSTUME((byte)i, "", "");

            dicData.Add(key, data);
        }
    }

    public FavoriteCosData(string key) : base(key) {
    }

    /// <summary>
    /// データ設定
    /// </summary>
    /// <param name="setId"></param>
    /// <param name="bodyId"></param>
    /// <param name="headId"></param>
    public void setFavoriteData(E_COSTUME_SET setId, string bodyId, string headId) {
        // NONE and MAX map to "0" and "7", which have no entry, so such calls do nothing.
        string key = ((byte)setId).ToString();
        if (!dicData.ContainsKey(key)) {
            return;
        }
        dicData[key].setFavorite(bodyId, headId);
    }

    /// <summary>
    /// お気に入り衣装データ取得
    /// </summary>
    /// <param name="setId"></param>
    /// <returns></returns>
    public U_FAVORITE_COSTUME getFavoriteData(E_COSTUME_SET setId) {
        string key = ((byte)setId).ToString();
        // Returns null for ids with no entry, so callers must check the result.
        if (!dicData.ContainsKey(key)) {
            return null;
        }
        return dicData[key];
    }
}
