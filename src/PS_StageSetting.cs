/*
 * Holds the inspector-tuned numbers and colours a puzzle board is built from. PS_StageSetting
 * pairs a PS_StageSize (gaps, outline, hint size, treasure values, cursor type) with a
 * PS_StageSkin (per-state cell colours, hint and cursor colours). PS_Stage reads both while laying
 * out cells, hint lines and the cursor. Each serialized field is private and exposed through a
 * getter with no setter, so callers can only read it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PS_StageSetting 
{
	/// <summary>
	/// Both are set once in the constructor and can only be read afterwards.
	/// </summary>
	public PS_StageSize Size { get; private set; }
	public PS_StageSkin Skin { get; private set; }

	public PS_StageSetting(PS_StageSize size, PS_StageSkin skin)
	{
		Size = size;
		Skin = skin;
	}
}

/// <summary>
/// ステージ構築に関わる数値
/// </summary>
[System.Serializable]
public class PS_StageSize
{
	/// <summary>
	/// ステージの種類(サイズ)
	/// </summary>
	[SerializeField, Header("ステージの種類(サイズ)")] private int stageType;
	public int StageType { get { return stageType; } }

	/// <summary>
	/// 空白サイズ
	/// </summary>
	[SerializeField, Header("空白サイズ")] private Vector2 spacing;
	/// <summary>
	/// Gap between neighbouring cells. PS_Stage shrinks each cell by it and uses it as the
	/// thickness of the border lines.
	/// </summary>
	public Vector2 Spacing { get { return spacing; } }

	/// <summary>
	/// 空白サイズ(5マス毎)
	/// </summary>
	[SerializeField, Header("空白サイズ(5マス毎)")] private Vector2 largeSpacing;
	/// <summary>
	/// Full thickness of each every-fifth-cell divider; the layout reserves LargeSpacing minus
	/// Spacing as extra room per divider.
	/// </summary>
	public Vector2 LargeSpacing { get { return largeSpacing; } }

	/// <summary>
	/// アウトラインの太さ
	/// </summary>
	[SerializeField, Header("外枠の線の太さ")] private Vector2 outLine;
	/// <summary>
	/// PS_Stage removes (OutLine - Spacing) * 2 from each axis of the usable board area.
	/// </summary>
	public Vector2 OutLine { get { return outLine; } }

	/// <summary>
	/// ヒントナンバーのサイズ(pixel)
	/// </summary>
	[SerializeField, Header("ヒント数字のサイズ")] private int hintNumSize;
	public int HintNumSize { get { return hintNumSize; } }

	/// <summary>
	/// 宝箱の最大値(1ステージのステージクリア演出で何個宝箱を出すか)
	/// </summary>
	[SerializeField, Header("宝箱の最大ドロップ数")] private int maxTreasure;
	public int MaxTreasure { get { return maxTreasure; } }

	/// <summary>
	/// 宝箱のドロップ率(0~1)
	/// </summary>
	[SerializeField, Header("宝箱のドロップ率")] private int dropRate;
	public int DropRate { get { return dropRate; } }

	/// <summary>
	/// カーソルタイプ
	/// </summary>
	[SerializeField, Header("カーソルの種類")] private int cursorType;
	/// <summary>
	/// Selects the cursor sprite: PS_Stage loads "Cursor_" followed by this number.
	/// </summary>
	public int CursorType { get { return cursorType; } }
}

/// <summary>
/// ステージに関わるスキン情報
/// </summary>

[System.Serializable]
public class PS_StageSkin
{ 
	/// <summary>
	/// Values follow declaration order, 0 through 7, as the trailing comments show.
	/// </summary>
	public enum E_SKIN
	{
		MIKU,		// 0
		RIN,		// 1
		LEN,		// 2
		LUKA,		// 3
		MEIKO,		// 4
		KAITO,		// 5
		OTHER,		// 6
		NONE,		// 7
	}

    /// <summary>
    /// マスの各状態時のカラー
    /// </summary>
    [EnumIndex(typeof(PS_BlockData.E_STATE)), Header("マスの各状態時のカラー"), SerializeField] private Color[]	blockColor;				
	
	/// <summary>
	/// マスのサブカラー
	/// </summary>
	[Header("マスのサブカラー"), SerializeField] private Color	blockSubColor;				
	
	/// <summary>
	/// 盤面の背景色
	/// </summary>
	[Header("盤面の背景色"), SerializeField]	private Color	bgColor;					
	public Color BgColor { get { return bgColor; } }

	/// <summary>
	/// ヒント数字の色
	/// </summary>
	[Header("ヒント数字の色"), SerializeField]					 private Color	hintNumColor;
	public Color BlockSubColor { get { return blockSubColor; } }

	/// <summary>
	/// ヒント数字の色(完成)
	/// </summary>
	[Header("ヒント数字の色(完成)"), SerializeField]					 private Color	compHintNumColor;
	/// <summary>
	/// From here on, each getter returns a field declared earlier than the one just above it, so
	/// match getters to fields by name, not by position.
	/// </summary>
	public Color HintNumColor { get { return hintNumColor; } }

	/// <summary>
	/// ヒント数字の背景色(通常[列])
	/// </summary>
	[Header("ヒント数字の背景色(通常[列])"), SerializeField]				 private Color[] verHintBgColors;
	public Color CompHintNumColor { get { return compHintNumColor; } }

	/// <summary>
	/// ヒント数字の背景色(通常[行])
	/// </summary>
	[Header("ヒント数字の背景色(通常[行])"), SerializeField]				 private Color[] horHintBgColors;	 
	/// <summary>
	/// PS_Stage uses colour i % Count for column line i, so with two colours the lines alternate.
	/// </summary>
	public IReadOnlyList<Color> VerHintBgColors { get { return verHintBgColors; } }

    /// <summary>
    /// ヒント数字の背景色(選択中)
    /// </summary>
    [Header("ヒント数字の背景色(選択中)"), SerializeField]				 private Color	selectHintBgColor;
	public IReadOnlyList<Color> HorHintBgColors { get { return horHintBgColors; } }

    /// <summary>
    /// ヒント数字の背景色(完成[列])
    /// </summary>
    [Header("ヒント数字の背景色(完成[列])"), SerializeField]				 private Color[] verCompHintBgColors;
	public Color SelectHintBgColor { get { return selectHintBgColor; } }

    /// <summary>
    /// ヒント数字の背景色(完成[行])
    /// </summary>
    [Header("ヒント数字の背景色(完成[行])"), SerializeField]				 private Color[] horCompHintBgColors;
	/// <summary>
	/// PS_Stage indexes the completed-colour lists with the count of the normal lists, so each must
	/// be at least as long as its normal counterpart.
	/// </summary>
	public IReadOnlyList<Color> VerCompHintBgColor { get { return verCompHintBgColors; } }

    /// <summary>
    /// カーソル色(開始)
    /// </summary>
    [Header("カーソル色(開始)"), SerializeField]						 private Color	cursorColorStart;
	public IReadOnlyList<Color> HorCompHintBgColor { get { return horCompHintBgColors; } }

    /// <summary>
    /// カーソル色(終了)
    /// </summary>
    [Header("カーソル色(終了)"), SerializeField]						 private Color	cursorColorEnd;
	public Color CursorColorStart { get { return cursorColorStart; } }

    /// <summary>
    /// カーソルアニメーション速度
    /// </summary>
    [Header("カーソルアニメーション速度"), SerializeField]				 private float	cursorAnimSpeed;
    public Color CursorColorEnd { get { return cursorColorEnd; } }

	public float CursorAnimSpeed { get { return cursorAnimSpeed; } }

	public Color getBlockColor(PS_BlockData.E_STATE state)
	{
		// The index is the state's integer value, so blockColor needs an entry for every E_STATE
		// used; PS_Stage uses the NONE entry for even columns.
		return blockColor[(int)state];
	}
}
