using System;
using UnityEngine;


/// <summary>
/// デバッグメニューの設定ファイル
/// </summary>
[CreateAssetMenu(fileName = "Conf_DebugMenu", menuName = "VELVAZO/Create ConfigFile(DebugMenu)")]
public class Conf_DebugMenu : ScriptableObject {

    

    /// <summary> メニューの実行モード </summary>
    public enum ENTER_TYPE {
        /// <summary>
        /// Chooses how a menu entry reacts to input and which ParamInfo fields it reads.
        /// </summary>
        NONE,       // 無し
        NEST,       // メニュー階層
        YESNO,      // Yesならm_Enter以降のメニューを実行
        ENTER,      // ENTERで実行するメソッドを呼ぶ
        VALUE_INT,  // 整数値
        VALUE_FLOAT,// 少数値
        VALUE_BOOL, // 真偽値
    };

    /// <summary> パラメータの設定 </summary>
    [Serializable] public class ParamInfo {
        public string   NextLabel;

        /// <summary>
        /// String that identifies the method an ENTER entry calls.
        /// </summary>
        public   string   Code     ;// メソッド呼び出し用コード

        /// <summary>
        /// The n fields apply to VALUE_INT entries and the f fields to VALUE_FLOAT entries.
        /// </summary>
        public   int      nMin     ;// 最少値（整数型）
        public   int      nMax     ;// 最大値（整数型）
        public   int      nInterval;// 変更時の加減値（整数型）
        public   float    fMin     ;// 最少値（少数型）
        public   float    fMax     ;// 最大値（少数型）
        public   float    fInterval;// 変更時の加減値（少数型）
    };

    /// <summary> メニュー情報 </summary>
    [Serializable] public class MenuInfo {
        public string       Label;      // ラベル
        public ENTER_TYPE   Mode;       // 実行モード
        public ParamInfo    Param;      // パラメータ
        /// <summary>
        /// Child entries, used when Mode is NEST, so menus nest to any depth.
        /// </summary>
        public MenuInfo[]   Menu;       // 子メニューのインスタンス
    };

    /// <summary> デバッグメニュー情報 </summary>
    [Serializable] public class DebugMenu {
        public MenuInfo[]   Menu;       // 親メニュー設定
    };

    [Header( "YesNo" ), SerializeField]
    public MenuInfo     []MenuYesno;    // YesNo
    [Header( "デバッグメニュー設定" ), SerializeField]
    public DebugMenu    []List;         // デバッグメニュー設定
}
