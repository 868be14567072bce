/*
 * Looks up costume rows in tableData by costume id: a gender setting and a per-character pattern
 * value, both read as boxed bytes, plus filtered views of every row whose key contains "Head" or
 * "Body". Ids not in the table give NONE or 0 instead of a cell lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CostumeTable : TableBase
{
    public enum E_GENDER_TYPE
    {
        SHEARED = 0,
        SEPARATELY = 1,
        NONE = 2,
        /// <summary>
        /// BOTH shares the value 0 with SHEARED, so a stored 0 compares equal to either name.
        /// </summary>
        BOTH = SHEARED,
    }

    public const string COS_ID = "CosID";
    public const string GENDER = "Gender";

    public CostumeTable(string fileName) : base (fileName)
    {
    }


    /// <summary>
    /// 性別取得
    /// </summary>
    public E_GENDER_TYPE getGenderType(string costumeId)
    {
        if (!tableData.ContainsKey(costumeId))
        {
            return E_GENDER_TYPE.NONE;
        }
        // The cast unboxes, so the Gender cell must hold a byte; a stored 1 gives SEPARATELY.
        return (E_GENDER_TYPE)((byte)tableData[costumeId][GENDER]);
    }


    /// <summary>
    /// ヘッド絵柄の取得
    /// </summary>
    public int getHiddenPattern(string costumeId, GameDef.E_CHARA chara)
    {
        if (!tableData.ContainsKey(costumeId))
        {
            return 0;
        }
        
        // The character's string from GameDef names the column read from the costume row.
        var tmpChara = GameDef.getCharaStr(chara);

        return (byte)tableData[costumeId][tmpChara];
    }


    /// <summary>
    /// ヘッド着せ替え情報
    /// </summary>
    public IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> getHeadTableData()
    {
        // The key match is an ordinal, case-sensitive substring test: "Head_01" is included and
        // "head_01" is not. A new dictionary is built on each call.
        return tableData.Where(x => x.Key.Contains("Head"))
            .ToDictionary(x => x.Key, x => (IReadOnlyDictionary<string, object>)x.Value);
    }


    /// <summary>
    /// ボディの着せ替え情報
    /// </summary>
    public IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> getBodyTableData()
    {
        return tableData.Where(x => x.Key.Contains("Body"))
            .ToDictionary(x => x.Key, x => (IReadOnlyDictionary<string, object>)x.Value);
    }
}
