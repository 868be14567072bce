/*
 * Tracks which room-furniture items are owned and which are flagged as new, keyed by ids of the
 * form "Furniture_PP_DD" (part number, design number). The first run fills the dictionary with
 * every part/design pair and marks design 01 of each part as already owned. The query methods all
 * scan the same dictionary, so counts, completion checks and filtered views always reflect the
 * latest flag changes. The design enum's values are the first design number of each 8-design
 * colour block, which getDefaultDesignId and hasDesign rely on.
 */
using System.Linq;
using System.Collections.Generic;
using Constant;
using System.Text;

/// <summary>
/// 家具保存データ
/// </summary>
public class FurnitureSaveData : BaseSaveDataDictionary<U_FURNITURE>
{
    /// <summary>
    /// 家具説明用の色タイプ
    /// </summary>
    public enum E_COLOR
    {
        NONE = 0,
        MIKU,
        RIN,
        LEN,
        LUKA,
        MEIKO,
        KAITO,
        WHITE,
        BLACK,
        MAX
    }
    /// <summary>
    /// Each value is the first design number of an 8-wide block, e.g. 9 covers designs 9–16; MAX
    /// (49) is one past the last design, 48.
    /// </summary>
    public enum E_DESIGN
    {
        MIKU = 1,
        RIN = 9,
        LEN = 17,
        LUKA = 25,
        MEIKO = 33,
        KAITO = 41,
        MAX = 49,
    }

    /// <summary>
    /// True when every entry in the dictionary is owned, because the total entry count equals the
    /// owned count.
    /// </summary>
    public bool IsCompFurniture => getHasCount() == getMaxFurniture();
    
    protected override void _initData()
    {
        // Builds parts 1–24, each with designs 1–48, giving 1152 entries with zero-padded keys
        // such as "Furniture_03_07".
        for(int i = 1; i < 25; ++i)
        {
            // デザインは48
            for(int j = 1; j < (int)E_DESIGN.MAX; ++j)
            {
                var furniture = new U_FURNITURE();
                furniture.TYPE_ID = string.Format("Furniture_{0:00}_{1:00}", i, j);
                // 各パーツの最初のデザインはデフォルト家具として持っている
                if (i <= 25 && j == 1)
                {
                    furniture.IS_GET = (byte)C_BOOL.TRUE;
                    furniture.IS_NEW = (byte)C_BOOL.FALSE;
                }
                dicData.Add(furniture.TYPE_ID, furniture);
            }
        }
    }

    /// <summary>
    /// Block starts used by getDefaultDesignId; it depends on these staying in ascending order.
    /// </summary>
    private readonly E_DESIGN[] ArrayDesign = new E_DESIGN[]
    {
        E_DESIGN.MIKU,
        E_DESIGN.RIN,
        E_DESIGN.LEN,
        E_DESIGN.LUKA,
        E_DESIGN.MEIKO,
        E_DESIGN.KAITO,
    };
    
    public FurnitureSaveData(string keyName) : base(keyName)
    {
        
    }

    public bool isContainsKey(string id)
    {
        return dicData.ContainsKey(id);
    }

    /// <summary>
    /// 家具Idのデザインの先頭の家具Id。該当しなかったらミク色id
    /// </summary>
    /// <param name="checkId">家具Id</param>
    /// <returns></returns>
    public string getDefaultDesignId(string checkId)
    {
        // The id is expected to be "Furniture_PP_DD": index 1 is the part, kept as text, and index
        // 2 is the design, parsed as a number.
        var idArray = checkId.Split('_');
        var partsId = idArray[1];
        var designId = int.Parse(idArray[2]);
        // If no block start is greater than the design, the design falls in the last block and the
        // result is 41. For example, design 45 gives 41.
        var defaultDesignId = ArrayDesign[ArrayDesign.Length - 1];
        for (int i = 0; i < ArrayDesign.Length; ++i)
        {
            // 家具番号よりも大きかったら一つ前の色となる
            if ((int)ArrayDesign[i] > designId)
            {
                // For example, design 20 passes 1, 9 and 17, then stops at 25, so the result is
                // the previous entry, 17, and "Furniture_03_20" maps to "Furniture_03_17".
                defaultDesignId = ArrayDesign[i - 1];
                break;
            }
        }
        
        return  string.Format("Furniture_{0}_{1:00}",partsId,(int)defaultDesignId);
    }
    
    public bool hasObject(string id)
    {
        if(!isContainsKey(id))
        {
            return false;
        }
        // Unknown ids count as not owned instead of throwing.
        return dicData[id].IS_GET == (byte)C_BOOL.TRUE;
    }
    
    public void setGetFlag(string id,bool isGet = true)
    {
        if(!dicData.ContainsKey(id))
        {
            // うまくせつていされてなかったら
            return;
        }
        // The new flag follows the owned flag, so a freshly granted item shows as new and a
        // revoked one stops showing as new. Unknown ids are ignored.
        var setData = (byte)(isGet ? C_BOOL.TRUE : C_BOOL.FALSE);
        dicData[id].IS_GET =setData;
        dicData[id].IS_NEW =setData;
    }

    public bool isNew(string id)
    {
        // The dictionary indexer throws for an id that is not present, unlike hasObject.
        return dicData[id].IS_NEW == (byte)C_BOOL.TRUE;
    }
    
    /// <summary>
    /// 家具を新しく入手したか
    /// </summary>
    /// <returns></returns>
    public bool hasNew()
    {
        return dicData.Where(x => x.Value.IS_NEW == (byte)C_BOOL.TRUE).Count() > 0;
    }
    
    /// <summary>
    /// 判定用
    /// </summary>
    /// <param name="id"></param>
    public void checkNew(string id)
    {
        // Forwards to the entry's own checkNew. An unknown id throws here.
        dicData[id].checkNew();
    }
    
    /// <summary>
    /// 現在所持してる家具の数
    /// </summary>
    /// <returns></returns>
    public int getHasCount()
    {
        return dicData.Where(x => x.Value.IS_GET == (byte)C_BOOL.TRUE).Count();
    }
    
    /// <summary>
    /// 最大の家具数
    /// </summary>
    /// <returns></returns>
    public int getMaxFurniture()
    {
        return dicData.Count;
    }

    public bool[] hasDesign(PS_RoomParts.E_PARTS parts,E_DESIGN design)
    {
        // Returns eight flags for the eight consecutive designs starting at the given block start.
        // For example, part 3 with design 9 checks "Furniture_03_09" through "Furniture_03_16".
        bool[] designArray = new bool[8];
        StringBuilder id = new StringBuilder();
        int j = 0;
        for (int i = (int)design; i < (int)design + 8; ++i)
        {
            id.AppendFormat("Furniture_{0:00}_{1:00}",(int)parts,i);
            designArray[j] = hasObject(id.ToString());
            // The builder is cleared after each id so the next AppendFormat does not append to the
            // previous id.
            id.Clear();
            j++;
        }

        return designArray;
    } 
    
    public IReadOnlyDictionary<string,U_FURNITURE> getHasObject()
    {
        // Builds a new dictionary on every call, so callers get a snapshot that later flag changes
        // do not update.
        return dicData.Where(x => x.Value.IS_GET == (byte)C_BOOL.TRUE).ToDictionary(x => x.Key, x => x.Value);
    }
    
    public IReadOnlyDictionary<string,U_FURNITURE> getNotHasObject()
    {
        return dicData.Where(x => x.Value.IS_GET == (byte)C_BOOL.FALSE).ToDictionary(x => x.Key, x => x.Value);
    }
    
    /// <summary>
    /// 家具全部揃えているか
    /// </summary>
    /// <returns></returns>
    public bool isHasAll()
    {
        // True when no entry has the owned flag set to false.
        return dicData.Where(x => x.Value.IS_GET == (byte)C_BOOL.FALSE).Count() == 0;
    }
}
