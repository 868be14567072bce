/*
 * Keeps the owned and new flags for each single illustration, keyed by the IllustKey from the
 * game's illustration table. The first run adds only rows that are not marked as additional, and
 * it starts the title background as owned. The count methods can either count every stored entry
 * or leave out the additional illustrations by checking the table again. checkAllClear derives the
 * "Illust_AllClear" entry from the other entries, so it has to be called again after ownership
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constant;

/// <summary>
/// 一枚絵セーブデータ
/// </summary>
public class IllustSaveData : BaseSaveDataDictionary<U_ILLUST>
{
    protected override void _initData()
    {
        var illustData = Singleton<GameData>.Instance.IllustTable.getTableData();
        foreach(var id in illustData.Keys)
        {
            // 追加分は除く
            if ((byte)(illustData[id]["AdditionalIllust"]) == (byte)C_BOOL.TRUE)
            {
                continue;
            }
            var key = (string) illustData[id]["IllustKey"];
            var data = new U_ILLUST();
            data.ILLUST_ID = key;
            dicData.Add(key,data);
        }
        // タイトル背景は最初から持ってる
        dicData["Illust_Title_1"].setIsGet();
        // 入ってるときはフラグ無くす
        dicData["Illust_Title_1"].checkNew();
        
       
    }
    
    public IllustSaveData(string key) : base(key) {}
    
    public IReadOnlyDictionary<string, U_ILLUST> getIllustData()
    {
        // Returns a copy, so callers cannot add or remove entries in the save dictionary.
        return dicData.ToDictionary(x => x.Key, x => x.Value);
    }
    
    public int getMaxIllustCount(bool isOpenSel = true)
    {
        if(isOpenSel)
        {
            return dicData.Count;
        }

        // Subtracts the stored entries whose table row is marked as additional. Table rows with no
        // stored entry are not counted.
        var illustTable = Singleton<GameData>.Instance.IllustTable.getTableData();
        int additionalIllustCount = 0;
        foreach(var id in illustTable.Keys)
        {
            if ((byte)(illustTable[id]["AdditionalIllust"]) == (byte)C_BOOL.TRUE)
            {
                var key = (string) illustTable[id]["IllustKey"];
                if (dicData.ContainsKey(key))
                {
                    additionalIllustCount++;
                }
            }
        }
        
        return dicData.Count - additionalIllustCount;
    }

    public int getHasIllustCount(bool isOpenSel = true)
    {
        if(isOpenSel)
        {
            return dicData.Where(x => x.Value.IS_GET == (byte)C_BOOL.TRUE).Count();
        }
        var illustTable = Singleton<GameData>.Instance.IllustTable.getTableData();
        int hasIllustCount = 0;
        foreach(var id in illustTable.Keys)
        {
            if ((byte)(illustTable[id]["AdditionalIllust"]) != (byte)C_BOOL.TRUE)
            {
                // Here the dictionary is indexed with the table's row key rather than its
                // IllustKey column.
                if (dicData[id].IS_GET == (byte)C_BOOL.TRUE)
                {
                    hasIllustCount++;
                }
            }
        }
        return hasIllustCount;
    }

    public bool isGet(string illustId)
    {
        // Unknown ids throw, unlike setIsGet, resetIllust and checkNew, which ignore them.
        return dicData[illustId].IS_GET == (byte)C_BOOL.TRUE;
    }

    public bool isNew(string illustId)
    {
        return dicData[illustId].IS_NEW == (byte)C_BOOL.TRUE;
    }

    public bool hasNew()
    {
        return dicData.Where(x => x.Value.IS_NEW == (byte)C_BOOL.TRUE).Count() > 0;
    }

    public void setIsGet(string illustId)
    {
        if(!dicData.ContainsKey(illustId))
        {
            // 該当しない一枚絵を取得しようとしたら
            return;
        }    
        dicData[illustId].setIsGet();
    }
    
    public void resetIllust(string illustId)
    {
        if(!dicData.ContainsKey(illustId))
        {
            // 該当しない一枚絵を取得しようとしたら
            return;
        }    
        dicData[illustId].resetIllust();
    }

    public void checkNew(string illustId)
    {
        if(!dicData.ContainsKey(illustId))
        {
            // 該当しない一枚絵を新規取得判断しようとしたら
            return;
        }        
        dicData[illustId].checkNew();
    }

    public void checkAllClear()
    {
        var count = 0;
        foreach (var data in dicData)
        {
            // Counts owned entries that the table marks as all-clear targets.
            if (Singleton<GameData>.Instance.IllustTable.isAllClearTarget(data.Value.ILLUST_ID ) && data.Value.IS_GET == (byte) C_BOOL.TRUE)
            {
                count++;
            }    
        }
        // Grants "Illust_AllClear" only when the number of owned targets equals the table's target
        // total, and revokes it otherwise, so losing a target also removes it.
        if (count == Singleton<GameData>.Instance.IllustTable.MaxAllClearTargetCount)
        {
            setIsGet("Illust_AllClear");
            return;
        }
        resetIllust("Illust_AllClear");

    }

    public bool has39()
    {
        // True once at least 39 illustrations are owned, counting every stored entry, additional
        // ones included.
        return 39 <= dicData.Where(x => x.Value.IS_GET == (byte)C_BOOL.TRUE).Count();
    }
}
