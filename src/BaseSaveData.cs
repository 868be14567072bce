/*
 * Holds one record of type T and stores it in a binary file named after T's type name. load keeps
 * the first element of the decoded list, or calls the subclass's _initData when decoding yields
 * null. save writes data as a one-item list, converted to a string and preceded by the byte value
 * 1.
 */
using System.Collections.Generic;

/// <summary>
/// セーブデータ管理基底クラス
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class BaseSaveData<T> where T : new() {
    protected T data;

    public BaseSaveData() {
        // Starts from new T(), so getData returns an object even before load or initData runs.
        data = new T();
    }

    public void load() {
        List<T> list = (List<T>)GS_Binary._convertSaveData_list<T>(GS_FileMng.loadData_binary(typeof(T).Name, ""));
        if (null != list) {
            //ロード成功
            data = list[0];
        }
        else {
            //新しいデータを作成
            _initData();
        }
    }

    public void save() {
        List<T> list = new List<T>();
        list.Add(data);
        object[] rsc = new object[] {
            (byte)1,
            GameMaster.convartString_fromClass<T>(list)
        };
        // Uses the same type-name file as load, so save and load round-trip the same record.
        GS_FileMng.saveData_binary(GS_Binary._convertBinary(rsc), typeof(T).Name, "");
    }

    public T getData() {
        return data;
    }

    public void setData(T data) {
        this.data = data;
    }

    protected abstract void _initData();
    public void initData() {
        _initData();
    }
}
