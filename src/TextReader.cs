/*
 * Loads text assets by key through the GS_AddressablesMng singleton and splits them into tables.
 * readCsv returns raw rows of comma-split cells. readCsvDic and readCsvTabDic read a comma- or
 * tab-separated table whose first line names the columns and whose second line gives each column's
 * type. They return a dictionary of rows keyed by each row's first cell, with byte, int and float
 * cells parsed and other cells kept as strings. Both dictionary readers release the asset after
 * parsing; readCsv does not.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.IO;
using System;



public static class TextReader
{
    public static string[][] readCsv(string key)
    {
        if (SingletonMono<GS_AddressablesMng>.Instance.isRegisterdKey(key))
        {
            //  ロード済み
            SingletonMono<GS_AddressablesMng>.Instance.getData(key);
        }

        // 読み込んでない場合は、とりあえず'''同期処理'''で読み込む
        SingletonMono<GS_AddressablesMng>.Instance.load(key);

        // The as cast gives null when the loaded data is not a TextAsset.
        TextAsset _data = SingletonMono<GS_AddressablesMng>.Instance.getData(key) as TextAsset;

        // Null means nothing usable was loaded. Otherwise, trailing CR and LF are trimmed before
        // splitting, so "a,b\r\nc\r\n" yields the rows [a,b] and [c] with no empty last row.
        if (_data == null)
        {
            return null;
        }
       
        // CSVはカンマ区切りで改行単位で分割する
        string[] _line = _data.text.TrimEnd('\r', '\n').Split('\n');
        // 返却用の変数を初期化
        string[][] _result = new string[_line.Length][];
  
        // 1行ずつ処理していく
        for (int i = 0; i < _line.Length; i++)
        {
            // 行頭に\rが残っている事があるので、消す
            _result[i] = _line[i].Replace("\r", "").Split(',');
        }
  
        // ここで返す
        return _result;
    }

    public static Dictionary<string, Dictionary<string, object>> readCsvDic(string key)
    {
        // When isRegisterdKey reports the key, nothing is parsed and null is returned.
        if (SingletonMono<GS_AddressablesMng>.Instance.isRegisterdKey(key))
        {
            return null;
        }

        // 読み込んでない場合は、とりあえず'''同期処理'''で読み込む
        SingletonMono<GS_AddressablesMng>.Instance.load(key);

        int nLoopCount = 0;

        // 返却用の変数を初期化
        Dictionary<string, Dictionary<string, object>> _result;

        TextAsset _data = SingletonMono<GS_AddressablesMng>.Instance.getData(key) as TextAsset;

        // The bool test uses UnityEngine.Object's null check, so a missing asset returns null.
        if (!_data)
        {
            return null;
        }
        string _srcStr = _data.text;

        {
            // 返却用の変数を初期化
            _result = new Dictionary<string, Dictionary<string, object>>();
            // CSVはカンマ区切りで改行単位で分割する
            string[] _line = _srcStr.Split('\n');
            // 先頭は、説明行（キー属性）
            string[] _Key = _line[nLoopCount++].Replace("\r", "").Split(',');
            // 先頭は、説明行（型属性）
            string[] _Type = _line[nLoopCount++].Replace("\r", "").Split(',');

            // 1行ずつ処理していく
            for (; nLoopCount < _line.Length; nLoopCount++)
            {
                // 行頭に\rが残っている事があるので、消す
                string[] _Val = _line[nLoopCount].Replace("\r", "").Split(',');
                // A line that is empty once CR is removed, such as the one after a final newline,
                // is skipped.
                if (_Val.Length == 1 && _Val[0].Length == 0)
                {
                    continue;
                }
                var Row = new Dictionary<string, object>();

                // Cells are read up to the header's column count. A row with fewer cells throws
                // IndexOutOfRangeException, and extra cells are ignored. Cells of other types stay
                // strings, with each literal backslash-n turned into Environment.NewLine.
                for (int i = 0; i < _Key.Length; i++)
                {
                    // # トリッキーだが、オブジェクトのキャストは手間なので文字列⇒型のみ
                    if (_Type[i] == "byte")
                    {
                        // Parse throws FormatException on an empty or non-numeric cell, and byte
                        // throws OverflowException above 255.
                        Row.Add(_Key[i], byte.Parse(_Val[i], CultureInfo.InvariantCulture));
                        continue;
                    }
                    if (_Type[i] == "int")
                    {
                        Row.Add(_Key[i], int.Parse(_Val[i], CultureInfo.InvariantCulture));
                        continue;
                    }
                    if (_Type[i] == "float")
                    {
                        // InvariantCulture makes "1.5" read as one and a half whatever the device
                        // locale.
                        Row.Add(_Key[i], float.Parse(_Val[i], CultureInfo.InvariantCulture));
                        continue;
                    }
                    // 改行文字を変換する
                    Row.Add(_Key[i], _Val[i].Replace("\\n", Environment.NewLine));
                }
                // The first column must not be typed byte, int or float, or this cast throws
                // InvalidCastException. A repeated first-cell value throws ArgumentException from
                // Add.
                _result.Add((string)Row[_Key[0]], Row);
            }
        }
        // ここで返す
        SingletonMono<GS_AddressablesMng>.Instance.release(key);
        // The asset is released before returning, and the dictionary holds no reference to the
        // TextAsset.
        return _result;
    }

    /// <summary>
    /// Works the same way as readCsvDic, but every line is split on tabs, so cells may contain
    /// commas.
    /// </summary>
    public static Dictionary<string, Dictionary<string, object>> readCsvTabDic(string key)
    {
        if (SingletonMono<GS_AddressablesMng>.Instance.isRegisterdKey(key))
        {
            return null;
        }

        // 読み込んでない場合は、とりあえず'''同期処理'''で読み込む
        SingletonMono<GS_AddressablesMng>.Instance.load(key);

        int nLoopCount = 0;

        // 返却用の変数を初期化
        Dictionary<string, Dictionary<string, object>> _result;
        TextAsset _data = SingletonMono<GS_AddressablesMng>.Instance.getData(key) as TextAsset;

        if (!_data)
        {
            return null;
        }

        string _srcStr = _data.text;

        {
            // 返却用の変数を初期化
            _result = new Dictionary<string, Dictionary<string, object>>();
            // タブ区切りで改行単位で分割する
            string[] _line = _srcStr.Split('\n');
            // 先頭は、説明行（キー属性）
            string[] _Key = _line[nLoopCount++].Replace("\r", "").Split('\t');
            // 先頭は、説明行（型属性）
            string[] _Type = _line[nLoopCount++].Replace("\r", "").Split('\t');

            // 1行ずつ処理していく
            for (; nLoopCount < _line.Length; nLoopCount++)
            {
                // 行頭に\rが残っている事があるので、消す
                string[] _Val = _line[nLoopCount].Replace("\r", "").Split('\t');
                if (_Val.Length == 1 && _Val[0].Length == 0)
                {
                    continue;
                }
                var Row = new Dictionary<string, object>();

                for (int i = 0; i < _Key.Length; i++)
                {
                    // # トリッキーだが、オブジェクトのキャストは手間なので文字列⇒型のみ
                    if (_Type[i] == "byte")
                    {
                        Row.Add(_Key[i], byte.Parse(_Val[i], CultureInfo.InvariantCulture));
                        continue;
                    }
                    if (_Type[i] == "int")
                    {
                        Row.Add(_Key[i], int.Parse(_Val[i], CultureInfo.InvariantCulture));
                        continue;
                    }
                    if (_Type[i] == "float")
                    {
                        Row.Add(_Key[i], float.Parse(_Val[i], CultureInfo.InvariantCulture));
                        continue;
                    }
                    // 改行文字を変換する
                    Row.Add(_Key[i], _Val[i].Replace("\\n", Environment.NewLine));
                }
                // The same first-column rules apply here: the column must be a string type, and
                // its values must be unique.
                _result.Add((string)Row[_Key[0]], Row);
            }
        }
        // ここで返す
        SingletonMono<GS_AddressablesMng>.Instance.release(key);
        return _result;
    }
}
