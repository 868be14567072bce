/*
 * Dictionary counterpart of BaseSaveData: holds string-keyed records of T in one binary file named
 * after T's type name. load passes the constructor's key to the dictionary decoder and replaces
 * dicData with its result, or calls the subclass's _initData when that result is null. save
 * serializes the whole dictionary behind the byte value 1.
 */
using System.Collections.Generic;

/// <summary>
/// セーブデータ管理基底クラス
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class BaseSaveDataDictionary<T> where T : new() {
    protected Dictionary<string, T> dicData;
    protected string key;

    public BaseSaveDataDictionary(string key) {
        dicData = new Dictionary<string, T>();
        this.key = key;
    }

    public void load() {
        Dictionary<string, T> data = (Dictionary<string, T>)GS_Binary._convertSaveData_dic<T>(GS_FileMng.loadData_binary(typeof(T).Name, ""), key);
        if (null != data) {
            //ロード成功
            dicData = data;
        }
        else {
            //新しいデータを作成
            _initData();
        }
    }

    public void save() {
        object[] rsc = new object[] {
            (byte)1,
            GameMaster.convartString_fromClassDic<T>(dicData)
        };
        GS_FileMng.saveData_binary(GS_Binary._convertBinary(rsc), typeof(T).Name, "");
    }

    public Dictionary<string, T> getData() {
        return dicData;
    }

    public void setData(Dictionary<string, T> data) {
        // Stores the given reference, so later edits made through that dictionary show up in this
        // object and in the next save.
        this.dicData = data;
    }

    protected abstract void _initData();
    public void initData() {
        _initData();
    }
}
