/// <summary>
/// ハウスセーブデータ
/// </summary>
public class HouseSaveData : BaseSaveDataDictionary<U_HOUSE>
{
    // プリセット番号 ("0" = 現在の部屋, "1"～"6" = お気に入り).
    public enum E_DATA_NO { THIS = 0, SET_1, SET_2, SET_3, SET_4, SET_5, SET_6 }

    /// <summary>
    /// Creates seven presets with keys "0" to "6". Only presets 1–6 are passed through resetData;
    /// preset 0, the current room, keeps a freshly constructed U_HOUSE.
    /// </summary>
    protected override void _initData()
    {
        for(byte i = 0; i <= 6; ++i)
        {
            U_HOUSE data = new U_HOUSE();
            data.PRESET_ID = i;
            if(i > 0)
            {
                data.resetData();
            }
            dicData.Add(data.PRESET_ID.ToString(), data);
        }
    }
    
    public HouseSaveData(string keyName) : base(keyName)
    {
        
    }
    
    public U_HOUSE getHouseData(int presetId)
    {
        if(!dicData.ContainsKey(presetId.ToString()))
        {
            // Returns null for a preset number outside 0–6 instead of throwing.
            return null;
        }
        return dicData[presetId.ToString()];
    }
    
    public void setHouseData(U_HOUSE data)
    {
        // The target slot comes from the data's own PRESET_ID. Data with an unknown preset is
        // silently dropped, and no new key is added.
        var key = data.PRESET_ID.ToString();
        if(dicData.ContainsKey(key))
        {
            dicData[key] = data;    
        }
    }
    
    public void resetHouseData(int presetId)
    {
        if(!dicData.ContainsKey(presetId.ToString()))
        {
            return;
        }
        // Resets the stored object in place, so any caller already holding it sees the change.
        dicData[presetId.ToString()].resetData();
    }
}
