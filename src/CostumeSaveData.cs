/*
 * Tracks, for each costume id, whether the player owns it and whether it is newly obtained, and
 * answers count and completion queries over these flags. Fresh data gets one entry per row of the
 * costume table, and the two starting costumes are marked owned. Head and body costumes are told
 * apart only by whether the id contains "Head" or "Body". An id containing neither counts toward
 * the overall totals but toward neither category. The head and body totals are cached on first
 * request.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 衣装データ
/// </summary>
public class CostumeSaveData : BaseSaveDataDictionary<U_COSTUME> {
    //キャッシュ
    int cashMaxHead;
    /// <summary>
    /// Both caches use -1 to mean "not yet computed". Once set they are not recomputed, even if
    /// load or setData later replaces dicData.
    /// </summary>
    int cashMaxBody;

    protected override void _initData() {
        // Uses Add, so an id that appears twice in the table, or a call on a non-empty dictionary,
        // throws ArgumentException.
        foreach (KeyValuePair<string, IReadOnlyDictionary<string, object>> item in Singleton<GameData>.Instance.CostumeTable.getTableData()) {
            U_COSTUME data = new U_COSTUME();
            data.COSTUME_ID = item.Value["CosID"].ToString();
            data.IS_NEW = (int)eFlag.OFF;

            dicData.Add(data.COSTUME_ID, data);
        }

        //初期衣装は開放しておく
        dicData["Head_000"].HAS_COSTUME = (int)eFlag.ON;
        // Head_000 and Body_000 must exist among the table's CosID values, otherwise the indexer
        // throws KeyNotFoundException.
        dicData["Body_000"].HAS_COSTUME = (int)eFlag.ON;
    }

    public CostumeSaveData(string key) : base(key) {
        cashMaxHead = -1;
        cashMaxBody = -1;
    }

    /// <summary>
    /// データ設定
    /// </summary>
    /// <param name="costumeId"></param>
    /// <param name="hasCostume"></param>
    public void setCostumeData(string costumeId, bool hasCostume) {
        // Unlike hasCostume, an unknown id throws here.
        U_COSTUME data = dicData[costumeId];

        byte nHasCostume = (byte)(hasCostume == true ? (int)eFlag.ON : (int)eFlag.OFF);
        // IS_NEW is raised only on an OFF-to-ON change. Granting an unowned costume sets it, while
        // re-granting an owned one or removing one clears it.
        bool bNewCostume = (data.HAS_COSTUME == (int)eFlag.OFF && nHasCostume == (int)eFlag.ON) ? true : false;

        data.HAS_COSTUME = nHasCostume;
        data.IS_NEW = (byte)(bNewCostume ? (int)eFlag.ON : (int)eFlag.OFF);

        dicData[costumeId] = data;
    }

    /// <summary>
    /// 衣装を持っているか取得
    /// </summary>
    /// <param name="costumeId"></param>
    /// <returns></returns>
    public bool hasCostume(string costumeId) {
        if (!dicData.ContainsKey(costumeId)) {
            return false;
        }

        return (dicData[costumeId].HAS_COSTUME == (int)eFlag.ON);
    }

    /// <summary>
    /// 新規かどうか
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool isNew(string id) {
        // Throws KeyNotFoundException for an unknown id, whereas checkNew ignores one.
        return (dicData[id].IS_NEW == (int)eFlag.ON);
    }
    /// <summary>
    /// 髪型衣装に新規持ちがいるかどうか
    /// </summary>
    public bool hasNewHead() {
        return dicData.Where(x => x.Key.Contains("Head")).Where(x => x.Value.IS_NEW == (int)eFlag.ON).Count() > 0;
    }
    /// <summary>
    /// 服衣装に新規持ちがいるかどうか
    /// </summary>
    public bool hasNewBody() {
        return dicData.Where(x => x.Key.Contains("Body")).Where(x => x.Value.IS_NEW == (int)eFlag.ON).Count() > 0;
    }
    /// <summary>
    /// 新規チェックをクリア
    /// </summary>
    /// <param name="id"></param>
    public void checkNew(string id) {
        if (!dicData.ContainsKey(id)) {
            return;
        }
        dicData[id].checkNew();
    }

    /// <summary>
    /// ヘッドアクセサリ取得数
    /// </summary>
    /// <returns></returns>
    public int getHasHeadCount() {
        return dicData.Where(x => x.Key.Contains("Head")).Where(x => x.Value.HAS_COSTUME == (int)eFlag.ON).Count();
    }

    /// <summary>
    /// ヘッドアクセサリ総数取得
    /// </summary>
    /// <returns></returns>
    public int getMaxHeadCount() {
        if (-1 == cashMaxHead) {
            cashMaxHead = dicData.Where(x => x.Key.Contains("Head")).Count();
        }
        return cashMaxHead;
    }

    /// <summary>
    /// 衣装取得数
    /// </summary>
    /// <returns></returns>
    public int getHasBodyCount() {
        return dicData.Where(x => x.Key.Contains("Body")).Where(x => x.Value.HAS_COSTUME == (int)eFlag.ON).Count();
    }

    /// <summary>
    /// 衣装総数取得
    /// </summary>
    /// <returns></returns>
    public int getMaxBodyCount() {
        if (-1 == cashMaxBody) {
            cashMaxBody = dicData.Where(x => x.Key.Contains("Body")).Count();
        }
        return cashMaxBody;
    }

    /// <summary>
    /// 衣装取得数
    /// </summary>
    /// <returns></returns>
    public int getHasCount() {
        return dicData.Where(x => x.Value.HAS_COSTUME == (int)eFlag.ON).Count();
    }

    /// <summary>
    /// 衣装総数
    /// </summary>
    /// <returns></returns>
    public int getMaxCostume() {
        return (dicData.Count());
    }

    /// <summary>
    /// オールコンプかどうかを取得
    /// </summary>
    /// <returns></returns>
    public bool isHasAll() {
        // True when no entry is OFF, including for an empty dictionary. For example, 10 entries
        // that are all ON give 0 OFF, so the result is true.
        return dicData.Where(x => x.Value.HAS_COSTUME == (int)eFlag.OFF).Count() == 0;
    }
}
