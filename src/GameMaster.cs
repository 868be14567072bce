using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ゲーム全体の共通処理
/// 言語、画面サイズ、ボタンのカーソル移動、セーブデータの文字列変換(タブ区切り)
/// </summary>
public static class GameMaster
{
    /// <summary>
    /// 抽出条件の結合方法(GS_FileMng.E_CONDITION と同じ)
    /// </summary>
    public enum E_CONDITION
    {
        AND,
        OR
    }

    /// <summary>
    /// エディタで使う言語(Boot のインスペクタから設定される)
    /// </summary>
    public static Conf_Platform.E_LANGUAGE editerLanguage = Conf_Platform.E_LANGUAGE.japanese;

    /// <summary>
    /// 現在の言語
    /// </summary>
    public static Conf_Platform.E_LANGUAGE LANGUAGE_IDX
    {
        get { return eLanguage; }
    }
    /// <summary>
    /// This stays japanese until setup copies editerLanguage.
    /// </summary>
    private static Conf_Platform.E_LANGUAGE eLanguage = Conf_Platform.E_LANGUAGE.japanese;

    // ナビゲーションで同じメニューかを調べるときの探索上限
    private const int NAVIGATE_SEARCH_MAX = 256;
    // 前回のカーソル移動のときに EventSystem で選択されていたもの
    private static GameObject goLastSelected = null;

    //========================================
    // 初期化
    //========================================

    /// <summary>
    /// 初期化(GameMain.init から、セーブデータの準備より前に呼ばれる)
    /// 言語はプラットフォームの言語が決まるまで editerLanguage にしておく。
    /// </summary>
    public static void setup()
    {
        eLanguage = editerLanguage;
    }

    //========================================
    // 言語
    //========================================

    /// <summary>
    /// 言語の更新
    /// </summary>
    public static void updateLanguage(Conf_Platform.E_LANGUAGE eLang)
    {
        eLanguage = eLang;
    }

    //========================================
    // 画面
    //========================================

    /// <summary>
    /// 解像度とフルスクリーンの設定
    /// </summary>
    public static void setFullScreen(int nWidth, int nHeight, bool bFullScreen)
    {
        Screen.SetResolution(nWidth, nHeight, bFullScreen);
    }

    //========================================
    // ボタンのカーソル移動
    //========================================

    /// <summary>
    /// 方向キー(押した瞬間)で選択ボタンを移動する
    /// </summary>
    /// <returns>押された方向キー。方向キーの入力がなければ NEUTRAL</returns>
    /// <param name="eType">プレイヤー</param>
    /// <param name="btnCurrent">現在選択しているボタン</param>
    /// <param name="btnNext">移動後のボタン(移動しなければ btnCurrent)</param>
    public static GS_Input.E_KEY navigateButton(GS_Input.E_TYPE eType, Button btnCurrent, out Button btnNext)
    {
        GS_Input.E_KEY eKey = GS_Input.E_KEY.NEUTRAL;

        // At most one direction counts per call, in the order UP, DOWN, LEFT, RIGHT.
        if (GameInput.getKeyDown(GS_Input.E_KEY.UP, eType))         eKey = GS_Input.E_KEY.UP;
        else if (GameInput.getKeyDown(GS_Input.E_KEY.DOWN, eType))  eKey = GS_Input.E_KEY.DOWN;
        else if (GameInput.getKeyDown(GS_Input.E_KEY.LEFT, eType))  eKey = GS_Input.E_KEY.LEFT;
        else if (GameInput.getKeyDown(GS_Input.E_KEY.RIGHT, eType)) eKey = GS_Input.E_KEY.RIGHT;

        // This is called even with no direction pressed, so a selection changed by the mouse is
        // still followed.
        btnNext = _navigate(eKey, btnCurrent);

        return eKey;
    }

    /// <summary>
    /// 方向キー(リピートあり)で選択ボタンを移動する
    /// </summary>
    /// <returns>入力された方向キー。方向キーの入力がなければ NEUTRAL</returns>
    /// <param name="eType">プレイヤー</param>
    /// <param name="btnCurrent">現在選択しているボタン</param>
    /// <param name="btnNext">移動後のボタン(移動しなければ btnCurrent)</param>
    public static GS_Input.E_KEY navigateButtonRepeat(GS_Input.E_TYPE eType, Button btnCurrent, out Button btnNext)
    {
        GS_Input.E_KEY eKey = GS_Input.E_KEY.NEUTRAL;

        // リピートの状態を保つため、4方向とも毎フレーム判定する
        bool bUp    = GameInput.getKeyRepeat(GS_Input.E_KEY.UP, eType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2);
        bool bDown  = GameInput.getKeyRepeat(GS_Input.E_KEY.DOWN, eType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2);
        bool bLeft  = GameInput.getKeyRepeat(GS_Input.E_KEY.LEFT, eType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2);
        bool bRight = GameInput.getKeyRepeat(GS_Input.E_KEY.RIGHT, eType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2);

        // All four directions were already read above, and this only sets priority: UP wins over
        // DOWN, LEFT and RIGHT.
        if (bUp)            eKey = GS_Input.E_KEY.UP;
        else if (bDown)     eKey = GS_Input.E_KEY.DOWN;
        else if (bLeft)     eKey = GS_Input.E_KEY.LEFT;
        else if (bRight)    eKey = GS_Input.E_KEY.RIGHT;

        btnNext = _navigate(eKey, btnCurrent);

        return eKey;
    }

    /// <summary>
    /// ボタンのナビゲーション設定に従って移動先を決める
    /// 方向キーがあればその方向のボタンへ(なければ移動しない)。
    /// 方向キーがなければ、前回の呼び出しから EventSystem の選択が同じメニューの別ボタンに
    /// 変わっていたら(マウスなど)そのボタンにする。
    /// </summary>
    private static Button _navigate(GS_Input.E_KEY eKey, Button btnCurrent)
    {
        // With no current button, goLastSelected is left unchanged.
        if (btnCurrent == null) return btnCurrent;

        GameObject goSelect = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        GameObject goLast = goLastSelected;
        // This is updated before any return, so a given change of the EventSystem selection is
        // followed only once.
        goLastSelected = goSelect;

        if (eKey != GS_Input.E_KEY.NEUTRAL)
        {
            Button btnMove = _getNavigateButton(btnCurrent, eKey);
            // The selection stays put if the target is missing, not a Button, the same button or
            // inactive.
            if (btnMove == null || btnMove == btnCurrent || !btnMove.gameObject.activeInHierarchy)
            {
                return btnCurrent;
            }
            btnMove.Select();
            // The button selected here is recorded, so the next call does not take it for a mouse
            // change.
            goLastSelected = btnMove.gameObject;
            return btnMove;
        }

        // 入力なし：前回から EventSystem の選択が(マウスなどで)変わっていたら追従する
        if (goSelect == null || goSelect == goLast || goSelect == btnCurrent.gameObject || !goSelect.activeInHierarchy) return btnCurrent;

        Button btnSelect;
        if (!goSelect.TryGetComponent(out btnSelect) || !btnSelect.interactable) return btnCurrent;

        // 同じメニュー(ナビゲーションでつながっているボタン)の場合だけ
        if (!_isLinked(btnCurrent, btnSelect)) return btnCurrent;

        return btnSelect;
    }

    /// <summary>
    /// 指定方向のナビゲーション先ボタン
    /// </summary>
    private static Button _getNavigateButton(Button btn, GS_Input.E_KEY eKey)
    {
        Selectable sel = null;
        switch (eKey)
        {
            case GS_Input.E_KEY.UP:     sel = btn.FindSelectableOnUp();     break;
            case GS_Input.E_KEY.DOWN:   sel = btn.FindSelectableOnDown();   break;
            case GS_Input.E_KEY.LEFT:   sel = btn.FindSelectableOnLeft();   break;
            case GS_Input.E_KEY.RIGHT:  sel = btn.FindSelectableOnRight();  break;
        }
        return sel as Button;
    }

    /// <summary>
    /// btnFrom からナビゲーションをたどって btnTarget に行けるか
    /// </summary>
    private static bool _isLinked(Button btnFrom, Button btnTarget)
    {
        // This is a breadth-first walk over the four navigation links. setVisit stops cycles, and
        // btnFrom never counts as its own target.
        List<Button> listOpen = new List<Button>();
        HashSet<Button> setVisit = new HashSet<Button>();
        GS_Input.E_KEY[] aKey = { GS_Input.E_KEY.UP, GS_Input.E_KEY.DOWN, GS_Input.E_KEY.LEFT, GS_Input.E_KEY.RIGHT };

        listOpen.Add(btnFrom);
        setVisit.Add(btnFrom);
        // At most 256 buttons are expanded, so a target reachable only beyond that is reported as
        // not linked.
        for (int i = 0; i < listOpen.Count && i < NAVIGATE_SEARCH_MAX; i++)
        {
            for (int k = 0; k < aKey.Length; k++)
            {
                Button btn = _getNavigateButton(listOpen[i], aKey[k]);
                if (btn == null || setVisit.Contains(btn)) continue;
                if (btn == btnTarget) return true;
                setVisit.Add(btn);
                listOpen.Add(btn);
            }
        }
        return false;
    }

    //========================================
    // セーブデータの文字列変換
    // 1行目がプロパティ名、2行目以降が1件ずつの値(タブ区切り、改行は \r \n に置き換え)
    //========================================

    /// <summary>
    /// List を文字列にする
    /// </summary>
    public static string convartString_fromClass<T>(List<T> listData) where T : new()
    {
        if (listData == null) return "";

        // Columns follow reflection order. Readers match columns by name, so the order need not
        // match.
        PropertyInfo[] aPropInfo = typeof(T).GetProperties();
        StringBuilder sbData = new StringBuilder();

        _appendHeader(sbData, aPropInfo);
        for (int i = 0; i < listData.Count; i++)
        {
            _appendLine(sbData, aPropInfo, listData[i]);
        }

        return sbData.ToString();
    }

    /// <summary>
    /// Dictionary を文字列にする(キーは値のプロパティとして入っているものを使う)
    /// </summary>
    public static string convartString_fromClassDic<T>(Dictionary<string, T> dicData) where T : new()
    {
        if (dicData == null) return "";

        PropertyInfo[] aPropInfo = typeof(T).GetProperties();
        StringBuilder sbData = new StringBuilder();

        _appendHeader(sbData, aPropInfo);
        foreach (string key in dicData.Keys)
        {
            _appendLine(sbData, aPropInfo, dicData[key]);
        }

        return sbData.ToString();
    }

    /// <summary>
    /// 文字列から List を作る
    /// </summary>
    /// <param name="sData">convartString_fromClass の結果</param>
    /// <param name="dicCondition">抽出条件(プロパティ名と値)。null なら全件</param>
    /// <param name="eCondition">条件の結合(AND:すべて一致 OR:どれか一致)</param>
    public static List<T> convartClass_fromString<T>(string sData, Dictionary<string, object> dicCondition, E_CONDITION eCondition) where T : new()
    {
        if (sData == null) return null;

        List<T> lstRetData = new List<T>();
        PropertyInfo[] aclassProp = typeof(T).GetProperties();
        string[] lines = _splitLines(sData);
        string[] columns = lines[0].Split('\t');

        //	２行目から設定していく
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Length == 0) continue;

            string[] datas = lines[i].Split('\t');

            //  条件に合わないものは除外
            if (!_isMatch(datas, columns, aclassProp, dicCondition, eCondition)) continue;

            lstRetData.Add(_createClass<T>(datas, columns, aclassProp));
        }

        return lstRetData;
    }

    /// <summary>
    /// 文字列から Dictionary を作る
    /// </summary>
    /// <param name="sData">convartString_fromClassDic の結果</param>
    /// <param name="sKeyParam">キーにするプロパティ名</param>
    public static Dictionary<string, T> convartClassDic_fromString<T>(string sData, string sKeyParam) where T : new()
    {
        if (sData == null) return null;

        //	キーにするプロパティ
        PropertyInfo[] aclassProp = typeof(T).GetProperties();
        int keyPropIdx = -1;
        for (int i = 0; i < aclassProp.Length; i++)
        {
            if (aclassProp[i].Name == sKeyParam)
            {
                keyPropIdx = i;
                break;
            }
        }
        // null is returned when T has no property of that name.
        if (keyPropIdx < 0) return null;

        Dictionary<string, T> dicRetData = new Dictionary<string, T>();
        string[] lines = _splitLines(sData);
        string[] columns = lines[0].Split('\t');

        //	キーの列
        int keyColumnIdx = Array.IndexOf(columns, sKeyParam);
        // null is also returned when the header lacks the key column.
        if (keyColumnIdx < 0) return null;

        //	２行目から設定していく
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Length == 0) continue;

            string[] datas = lines[i].Split('\t');
            // Rows too short to hold the key are skipped.
            if (datas.Length <= keyColumnIdx) continue;

            //	キーが参照できない、またはすでに登録されているキーは格納しない
            string strKey = _unescape(datas[keyColumnIdx]);
            if (string.IsNullOrEmpty(strKey)) continue;
            // For a duplicate key, the first row wins.
            if (dicRetData.ContainsKey(strKey)) continue;

            dicRetData.Add(strKey, _createClass<T>(datas, columns, aclassProp));
        }

        return dicRetData;
    }

    // 1行目(プロパティ名)
    private static void _appendHeader(StringBuilder sbData, PropertyInfo[] aPropInfo)
    {
        for (int i = 0; i < aPropInfo.Length; i++)
        {
            if (0 < i) sbData.Append('\t');
            sbData.Append(aPropInfo[i].Name);
        }
    }

    // 1件分の行
    private static void _appendLine<T>(StringBuilder sbData, PropertyInfo[] aPropInfo, T data)
    {
        // Each record starts with '\n'. Two records give "Id\tName\n1\ta\n2\tb". A null record
        // leaves an empty line, which readers skip.
        sbData.Append('\n');
        if (data == null) return;

        for (int j = 0; j < aPropInfo.Length; j++)
        {
            if (0 < j) sbData.Append('\t');
            object propValue = aPropInfo[j].GetValue(data, null);
            // A null value leaves the field empty. A string reads back as "", and any other type
            // keeps its default.
            if (propValue != null)
            {
                sbData.Append(_escape(Convert.ToString(propValue, CultureInfo.InvariantCulture)));
            }
        }
    }

    private static string _escape(string s)
    {
        return s.Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
    }

    private static string _unescape(string s)
    {
        return s.Replace("\\t", "\t").Replace("\\r", "\r").Replace("\\n", "\n");
    }

    // 末尾の '\0' を除いて行に分ける
    private static string[] _splitLines(string sData)
    {
        // This removes the '\0' padding left by EncryptDecrypt256.DecryptRJ256.
        return sData.TrimEnd('\0').Split('\n');
    }

    // 条件判定(GS_FileMng.loadData と同じ)
    private static bool _isMatch(string[] datas, string[] columns, PropertyInfo[] aclassProp, Dictionary<string, object> dicCondition, E_CONDITION eCondition)
    {
        if (dicCondition == null) return true;

        int nCompatScore = 0;
        foreach (string key in dicCondition.Keys)
        {
            int j = Array.IndexOf(columns, key);
            // A condition column missing from the header or the row never matches, so AND then
            // fails.
            if (j < 0 || datas.Length <= j) continue;

            for (int t = 0; t < aclassProp.Length; t++)
            {
                if (aclassProp[t].Name != key) continue;

                object value = _parseValue(aclassProp[t].PropertyType, datas[j]);
                // Both sides are compared as invariant strings after parsing. A condition of true
                // matches the field "true" or "True", and 1 matches "1".
                if (value != null && dicCondition[key] != null
                    && Convert.ToString(value, CultureInfo.InvariantCulture) == Convert.ToString(dicCondition[key], CultureInfo.InvariantCulture))
                {
                    nCompatScore++;
                }
            }
        }

        // With an empty condition set, AND returns true (0 == 0) and OR returns false.
        if (eCondition == E_CONDITION.AND) return dicCondition.Keys.Count == nCompatScore;
        return 0 < nCompatScore;
    }

    // 1行の値からクラスを作る
    private static T _createClass<T>(string[] datas, string[] columns, PropertyInfo[] aclassProp) where T : new()
    {
        T classData = new T();

        // Columns past the row's end keep their defaults. Columns with no matching or writable
        // property are ignored.
        for (int j = 0; j < columns.Length && j < datas.Length; j++)
        {
            for (int t = 0; t < aclassProp.Length; t++)
            {
                if (aclassProp[t].Name != columns[j] || !aclassProp[t].CanWrite) continue;

                object value = _parseValue(aclassProp[t].PropertyType, datas[j]);
                if (value != null)
                {
                    aclassProp[t].SetValue(classData, value, null);
                }
            }
        }

        return classData;
    }

    // 型に合わせて文字列を値にする(空欄の数値は既定値のまま)
    private static object _parseValue(Type type, string sValue)
    {
        if (type == typeof(string)) return _unescape(sValue);
        // An empty field of a non-string type returns null, so the caller keeps the default value.
        if (string.IsNullOrEmpty(sValue)) return null;

        CultureInfo ci = CultureInfo.InvariantCulture;
        // Parse throws on malformed text, and the exception is passed on to the caller.
        if (type == typeof(int))    return int.Parse(sValue, ci);
        if (type == typeof(byte))   return byte.Parse(sValue, ci);
        if (type == typeof(short))  return short.Parse(sValue, ci);
        if (type == typeof(long))   return long.Parse(sValue, ci);
        if (type == typeof(float))  return float.Parse(sValue, ci);
        if (type == typeof(double)) return double.Parse(sValue, ci);
        if (type == typeof(bool))   return bool.Parse(sValue);
        if (type.IsEnum)            return Enum.Parse(type, sValue);
        return Convert.ChangeType(_unescape(sValue), type, ci);
    }
}
