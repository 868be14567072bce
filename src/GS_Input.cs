using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// 入力の定義(Bootシーンに置かれるシングルトン)
/// 仮想キー・プレイヤー・デバイス種類などの列挙と、ボタン表示名・キーコンフィグで使えるキーの一覧を持つ。
/// 入力の状態そのものは SW_Input が管理する。
/// </summary>
public class GS_Input : SingletonMono<GS_Input>
{
	/// <summary>
	/// 仮想キー
	/// A～SELECT(0～15)はコントローラーのボタン番号としても使う(U_CONTROLLER, Steam Input のアクション番号)。
	/// 名前はボタンのスプライト名("Btn_"+名前)にもなる。byteで保存する。
	/// </summary>
	public enum E_KEY
	{
		/// <summary>
		/// Values 0–15 index the PAD_* name tables in this order. Renumbering them changes which
		/// button name is shown.
		/// </summary>
		A				= 0,
		B				= 1,
		X				= 2,
		Y				= 3,
		RIGHT			= 4,
		UP				= 5,
		LEFT			= 6,
		DOWN			= 7,
		L1				= 8,
		R1				= 9,
		L2				= 10,
		R2				= 11,
		L3				= 12,
		R3				= 13,
		START			= 14,
		SELECT			= 15,

		// パズル用
		PAINT			= 16,	// 塗る
		CHECK			= 17,	// ×をつける
		MARK			= 18,	// マーク
		HINT			= 19,	// ヒント
		PAUSE			= 20,	// ポーズ
		PUZZLE_RIGHT	= 21,
		PUZZLE_UP		= 22,
		PUZZLE_LEFT		= 23,
		PUZZLE_DOWN		= 24,

		ESC				= 25,	// Escapeキー(InputCtrl からのみ)
		/// <summary>
		/// NEUTRAL is last. The enum's count (27) sets the width of the button-name table.
		/// </summary>
		NEUTRAL			= 26,	// 入力なし・割り当てなし
	}

	/// <summary>
	/// プレイヤー番号(ループカウンタからキャストする)
	/// </summary>
	public enum E_TYPE
	{
		/// <summary>
		/// NONE comes after NO4, so a loop from 0 to 3 covers only real players.
		/// </summary>
		NO1		= 0,
		NO2,
		NO3,
		NO4,
		NONE,
	}

	/// <summary>
	/// 入力デバイスの種類
	/// 名前はコントローラーのアトラス名("Controller_"+名前)になる。
	/// </summary>
	public enum E_KEY_TYPE
	{
		None	= 0,	// 未判定
		Keyboard,
		Xbox,
		Switch,
		PS4,
		PS5,
		Steam,
		Generic,
		/// <summary>
		/// MAX is counted by Enum.GetValues, so the name table has 9 rows. The MAX row uses the
		/// Generic names.
		/// </summary>
		MAX,
	}

	/// <summary>
	/// マウスボタン(FORWARD / BACK はホイールの上下)
	/// </summary>
	public enum E_MOUSE
	{
		LEFT	= 0,
		RIGHT	= 1,
		CENTER	= 2,
		FORWARD	= 3,	// ホイール上
		BACK	= 4,	// ホイール下
	}

	/// <summary>
	/// キーリピートの段階(Conf_Game.InputRepeatDelay / InputRepeatRate の添字)
	/// </summary>
	public enum E_REPEAT
	{
		GEAR_1	= 0,
		GEAR_2	= 1,
	}

	/// <summary>
	/// 決定ボタン(0: A, 1: B)
	/// </summary>
	public enum E_ENTER
	{
		A	= 0,
		B	= 1,
	}

	/// <summary>
	/// ボタンの表示名 [(int)E_KEY_TYPE][(int)E_KEY]
	/// コントローラーではボタン番号(E_KEY の A～SELECT)ごとの名前。
	/// </summary>
	public string[][] BTN_NAME
	{
		// This returns the shared table itself, so writing into it changes the names for every
		// caller.
		get { return aBtnName; }
	}

	/// <summary>
	/// キーボードのキーコンフィグで割り当てられるキーの一覧
	/// </summary>
	public IEnumerable<Key> KEY_CODE
	{
		get { return aKeyCode; }
	}

	// ボタン名(E_KEY の A～SELECT の順)
	private static readonly string[] PAD_XBOX		= { "A", "B", "X", "Y", "Right", "Up", "Left", "Down", "LB", "RB", "LT", "RT", "LS", "RS", "Menu", "View" };
	/// <summary>
	/// Each list holds 16 names in E_KEY order A to SELECT. Index 0 (A) on Switch is the button
	/// named "B".
	/// </summary>
	private static readonly string[] PAD_SWITCH		= { "B", "A", "Y", "X", "Right", "Up", "Left", "Down", "L", "R", "ZL", "ZR", "LS", "RS", "+", "-" };
	private static readonly string[] PAD_PS4		= { "Cross", "Circle", "Square", "Triangle", "Right", "Up", "Left", "Down", "L1", "R1", "L2", "R2", "L3", "R3", "OPTIONS", "SHARE" };
	private static readonly string[] PAD_PS5		= { "Cross", "Circle", "Square", "Triangle", "Right", "Up", "Left", "Down", "L1", "R1", "L2", "R2", "L3", "R3", "OPTIONS", "CREATE" };
	private static readonly string[] PAD_STEAM		= { "A", "B", "X", "Y", "Right", "Up", "Left", "Down", "LB", "RB", "LT", "RT", "LS", "RS", "START", "BACK" };
	private static readonly string[] PAD_GENERIC	= { "A", "B", "X", "Y", "Right", "Up", "Left", "Down", "L1", "R1", "L2", "R2", "L3", "R3", "START", "SELECT" };

	/// <summary>
	/// Static fields initialize in text order, so this line must stay below the PAD_* lists. Above
	/// them, the lists would still be null and every row would fall back to key names.
	/// </summary>
	private static readonly string[][] aBtnName = _createBtnName();

	private static readonly Key[] aKeyCode = new Key[] {
		// 英字
		Key.A, Key.B, Key.C, Key.D, Key.E, Key.F, Key.G, Key.H, Key.I, Key.J, Key.K, Key.L, Key.M,
		Key.N, Key.O, Key.P, Key.Q, Key.R, Key.S, Key.T, Key.U, Key.V, Key.W, Key.X, Key.Y, Key.Z,
		// 数字
		Key.Digit1, Key.Digit2, Key.Digit3, Key.Digit4, Key.Digit5,
		Key.Digit6, Key.Digit7, Key.Digit8, Key.Digit9, Key.Digit0,
		// 記号
		Key.Minus, Key.Equals, Key.LeftBracket, Key.RightBracket, Key.Backslash,
		Key.Semicolon, Key.Quote, Key.Backquote, Key.Comma, Key.Period, Key.Slash,
		// テンキー
		Key.Numpad0, Key.Numpad1, Key.Numpad2, Key.Numpad3, Key.Numpad4,
		Key.Numpad5, Key.Numpad6, Key.Numpad7, Key.Numpad8, Key.Numpad9,
		Key.NumpadEnter, Key.NumpadDivide, Key.NumpadMultiply, Key.NumpadPlus, Key.NumpadMinus, Key.NumpadPeriod,
		// 矢印
		Key.UpArrow, Key.DownArrow, Key.LeftArrow, Key.RightArrow,
		// その他
		Key.Enter, Key.Space, Key.Tab,
	};

	/// <summary>
	/// ボタン名の表を作る(9種類 x 27キー)
	/// None / Keyboard はキーの名前、コントローラーは A～SELECT をボタン名、残りはキーの名前にする。
	/// </summary>
	private static string[][] _createBtnName()
	{
		// Example lookups: aName[(int)Xbox][(int)L1] is "LB", aName[(int)Xbox][(int)PAINT] is
		// "PAINT", and aName[(int)Keyboard][(int)A] is "A".
		string[][]	aName	= new string[Enum.GetValues(typeof(E_KEY_TYPE)).Length][];
		int			nKeyMax	= Enum.GetValues(typeof(E_KEY)).Length;

		for (int i = 0; i < aName.Length; i++)
		{
			string[]	aPad;
			switch ((E_KEY_TYPE)i)
			{
			case E_KEY_TYPE.Xbox:		aPad = PAD_XBOX;	break;
			case E_KEY_TYPE.Switch:		aPad = PAD_SWITCH;	break;
			case E_KEY_TYPE.PS4:		aPad = PAD_PS4;		break;
			case E_KEY_TYPE.PS5:		aPad = PAD_PS5;		break;
			case E_KEY_TYPE.Steam:		aPad = PAD_STEAM;	break;
			case E_KEY_TYPE.Generic:
			case E_KEY_TYPE.MAX:		aPad = PAD_GENERIC;	break;
			default:					aPad = null;		break;
			}

			aName[i]	= new string[nKeyMax];
			for (int j = 0; j < nKeyMax; j++)
			{
				// Indices 16–26 lie past every pad list and always use the enum name.
				if (aPad != null && j < aPad.Length)
					aName[i][j]	= aPad[j];
				else
					aName[i][j]	= ((E_KEY)j).ToString();
			}
		}

		return aName;
	}
}
