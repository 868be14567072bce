/*
 * Builds and runs one puzzle board. init reads the stage's CSV answer grid, and _setup then lays
 * out the cell blocks, the border and every-fifth-cell divider lines, one hint line per column and
 * per row, and a cursor. The cursor reports moves and paints back through _onMoveCursor and
 * _onPaintCursor. These update hint-line selection and completion, count misses, and start clear
 * handling once every column line is complete. useHint completes one unfinished line, and
 * getSuspendData/restorStage save and restore the board as one digit per cell plus the hint and
 * miss counts. init must run before update or any other public call, because the grid, lines and
 * cursor are created there.
 */
using CommonLib;
using if_struct;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class PS_Stage : MonoBehaviour
{
	// 構成要素
	[SerializeField] private RectTransform blockArea;
	[SerializeField] private RectTransform verLineNumArea;
	[SerializeField] private RectTransform horLineNumArea;
	[SerializeField] private Image  imgBg;
	[SerializeField] private GameObject prefVerThickLine;
	[SerializeField] private GameObject prefHorThickLine;

	public bool IsInitialize { get; private set; }
	/// <summary>
	/// Indexed [row, column]: row i holds the blocks built from CSV row i, and
	/// _getVerticalLine/_getHorizontalLine slice it into columns and rows.
	/// </summary>
	private PS_Block[,] grid;
	private PS_StageData stageInfo;
	private PS_StageSetting stageSettings;
	private PS_Cursor cursor;
	/// <summary>
	/// Jagged CSV cells as text; each one is parsed as an integer answer in _generateBlock.
	/// </summary>
	private string[][] stageData;
	private PS_Line[]  verLines;
	private PS_Line[]  horLines;
	/// <summary>
	/// x is the CSV row count and y is the length of the first row. The generation loops read CSV
	/// rows up to size.y and columns up to size.x, so the two readings agree when the CSV is
	/// square.
	/// </summary>
	private Vector2Int size;
	/// <summary>
	/// Kept so that releaseResource frees the same key that _generateCursor loaded.
	/// </summary>
	private string cursorSpriteName;

	/// <summary>
	/// ミス回数
	/// </summary>
	public int MissCount { get; private set; }
	/// <summary>
	/// Starts at 3 in _setup, goes down by one per useHint without dropping below 0, and is
	/// overwritten by restorStage.
	/// </summary>
	public int RemainingHints { get; private set; }

	/// <summary>
	/// セットアップ
	/// </summary>
	private void _setup()
	{
		// Takes the background color from the game manager's StageSettings, not from the settings
		// passed to init.
		imgBg.color = SingletonMono<PS_GameMng>.Instance.StageSettings.Skin.BgColor;
		_generateStage();
		// Set only after the whole board, hint lines and cursor exist.
		IsInitialize = true;
		MissCount = 0;
		RemainingHints = 3;
	}

	/// <summary>
	/// ステージ生成
	/// </summary>
	private void _generateStage()
	{
		size = new Vector2Int(stageData.Length, stageData[0].Length);
		grid = new PS_Block[size.y, size.x];

		// マスのPrefab
        GameObject pref_block = SingletonMono<GS_AddressablesMng>.Instance.getData("Pref_Block") as GameObject;

		// ブロックエリアのサイズ
		Vector2 areaSize = new Vector2(blockArea.rect.width, blockArea.rect.height);

		// マスのサイズ
		Vector2 spacing = stageSettings.Size.Spacing;
		// Outline thickness beyond the normal gap, taken on both sides: OutLine 6 and Spacing 2
		// remove 8 from each axis.
		Vector2 outlineSize = (stageSettings.Size.OutLine - spacing) * 2;
		// Usable area once one more Spacing is removed: a width of 618 with Spacing 2 and outline
		// 8 leaves 608.
		Vector2 areaSpaceSize = new Vector2(areaSize.x - (spacing.x + outlineSize.x), areaSize.y - (spacing.y + outlineSize.y));
		// Extra room a thick divider needs over a normal gap: LargeSpacing 6 and Spacing 2 give 4.
		Vector2 largeSpacingColor = stageSettings.Size.LargeSpacing - spacing;
		// Interior thick dividers only, since the outer edge has the border: 15 cells give 2, 10
		// give 1, and 5 give 0.
		Vector2Int largeSpacingCount = new Vector2Int((size.x / 5) - 1, (size.y / 5) - 1);

		// 生成
		Vector3 blockSize = _calcBlockSize(areaSpaceSize, largeSpacingColor, largeSpacingCount);
		Vector2 startPos = _calcArrangementStartPos(areaSpaceSize, blockSize);
		Vector2 dSpacing = Vector2.zero;
		for(int i = 0; i < size.y; i++)
        {
			// True after every fifth row (i = 4, 9, 14...), which widens the step to the next row
			// by the extra divider room.
			bool isLargeY = (0 < i && ((i + 1) % 5 == 0));
			dSpacing.y = isLargeY ? largeSpacingColor.y : 0;
			for(int j = 0; j < size.x; j++)
            {
				// Places the cell at the current center; startPos then advances for the next
				// column.
				_generateBlock(i, j, pref_block, startPos, blockSize);
				bool isLargeX = (0 < j && ((j + 1 ) % 5 == 0));
				dSpacing.x = isLargeX ? largeSpacingColor.x : 0;

				// 最初の垂直方向のライン生成
				if(i == 0 && j == 0)
				{
					// Left border. Vertical lines span the full area height, so only row 0 creates
					// them.
					GameObject tmpObj;
					tmpObj = GameObject.Instantiate(prefVerThickLine);
                    tmpObj.transform.SetParent(blockArea, false);
					tmpObj.transform.localPosition = new Vector3(startPos.x - blockSize.x / 2 - dSpacing.x / 2, 0);
					tmpObj.GetComponent<RectTransform>().sizeDelta = new Vector2(stageSettings.Size.Spacing.x, blockArea.rect.height);
                }
				// Advances before the line checks below, so those checks step back from the new
				// position to find the gap they mark.
				startPos.x += blockSize.x + dSpacing.x;

                // 最後の垂直方向のライン生成
                if (i == 0 && j == size.x - 1)
                {
                    // Right border, placed after the last column's advance.
                    GameObject tmpObj;
                    tmpObj = GameObject.Instantiate(prefVerThickLine);
                    tmpObj.transform.SetParent(blockArea, false);
                    tmpObj.transform.localPosition = new Vector3(startPos.x - blockSize.x / 2 - dSpacing.x, 0);
                    tmpObj.GetComponent<RectTransform>().sizeDelta = new Vector2(stageSettings.Size.Spacing.x, blockArea.rect.height);

                }
                // 垂直方向の太線
                else if (isLargeX && i == 0 && j < size.x - 1)
                {
                    // Thick divider after every fifth column, sized to the full LargeSpacing; the
                    // last column is excluded because the border is already there.
                    GameObject tmpObj;
					tmpObj = GameObject.Instantiate(prefVerThickLine);
                    tmpObj.transform.SetParent(blockArea, false);
					tmpObj.transform.localPosition = new Vector3(startPos.x - blockSize.x / 2 - dSpacing.x / 2, 0);
					tmpObj.GetComponent<RectTransform>().sizeDelta = new Vector2(stageSettings.Size.LargeSpacing.x, blockArea.rect.height);
				}
	        }
			if(i == 0)
			{
				// Top border, half a cell above the centers of row 0.
				GameObject tmpObj;
				tmpObj = GameObject.Instantiate(prefHorThickLine);
                tmpObj.transform.SetParent(blockArea, false);
				tmpObj.transform.localPosition = new Vector3(0, startPos.y + blockSize.y / 2 + dSpacing.y / 2);
				tmpObj.GetComponent<RectTransform>().sizeDelta = new Vector2(blockArea.rect.width, stageSettings.Size.Spacing.y);

			}
			// Returns x to the first column's center for the next row.
			startPos.x = blockArea.localPosition.x - areaSpaceSize.x / 2 + blockSize.x / 2;
			// Moves down one row, plus the extra divider room after a fifth row.
			startPos.y -= (blockSize.y + dSpacing.y);
            // 水平方向の仕切り線
            if (i == size.y - 1)
			{
				// Bottom border after the last row.
				GameObject tmpObj;
				tmpObj = GameObject.Instantiate(prefHorThickLine);
                tmpObj.transform.SetParent(blockArea, false);
				tmpObj.transform.localPosition = new Vector3(0, startPos.y + blockSize.y / 2 + dSpacing.y);
				tmpObj.GetComponent<RectTransform>().sizeDelta = new Vector2(blockArea.rect.width, stageSettings.Size.Spacing.y);

			}
			else if(isLargeY && i < size.y - 1)
			{
				// Thick horizontal divider after every fifth row except the last.
				GameObject tmpObj;
				tmpObj = GameObject.Instantiate(prefHorThickLine);
                tmpObj.transform.SetParent(blockArea, false);
				tmpObj.transform.localPosition = new Vector3(0, startPos.y + blockSize.y / 2 + dSpacing.y / 2);
				tmpObj.GetComponent<RectTransform>().sizeDelta = new Vector2(blockArea.rect.width, stageSettings.Size.LargeSpacing.y);
			}

        }

		for(int i = 0; i < size.y; i++)
        {
			for(int j = 0; j < size.x; j++)
            {
				RectTransform rect = grid[i, j].GetComponent<RectTransform>();
				// Shrinks every cell by Spacing so the gap between neighbours shows through: a
				// 40-wide cell with Spacing 2 becomes 38.
				rect.sizeDelta -= spacing;
            }
        }

		// The shrunk cell size, reused so hint lines and the cursor match the visible cells.
		Vector2 btnSize = grid[0, 0].GetComponent<RectTransform>().sizeDelta;

		// ヒント数字のエリアを生成
		_generateNumArea(btnSize);

		// カーソルの生成
		_generateCursor(btnSize, stageSettings.Size.CursorType);
	}

	/// <summary>
	/// ヒント数字のエリアを生成する
	/// </summary>
	private void _generateNumArea(Vector2 blockSize)
    {
		verLines = new PS_Line[size.x];

		Vector2 btnSize;
		btnSize = new Vector2(blockSize.x, verLineNumArea.rect.height);

		GameObject tmpObj;

		Color bgColor;
		Color compBgColor;
		// ヒント数字の要素数分垂直方向のヒント数字を生成する
		int count = stageSettings.Skin.VerHintBgColors.Count;
		// stageData.Length equals size.x, so this fills every verLines slot.
		for(int i = 0; i < stageData.Length; i++)
        {
            tmpObj = GameObject.Instantiate(SingletonMono<GS_AddressablesMng>.Instance.getData("Pref_LineVertical") as GameObject, verLineNumArea.transform);
            tmpObj.name = string.Format("VerLine_{0}", i);
            // Colours cycle as i % count, so two colours alternate by column. The completed list
            // uses the same count and must be at least as long.
            bgColor = stageSettings.Skin.VerHintBgColors[i % count];
            compBgColor = stageSettings.Skin.VerCompHintBgColor[i % count];
            PS_Block[] lineBlock = _getVerticalLine(i);
            verLines[i] = tmpObj.GetComponent<PS_Line>();
            verLines[i].init(btnSize, bgColor, compBgColor, lineBlock, stageSettings);
            // Aligns the hint line to its column; all cells in a column share x, so any cell in it
            // gives the right position.
            tmpObj.GetComponent<RectTransform>().localPosition = new Vector3(lineBlock[i].getLocalPos().x, 0, 0);
        }

		horLines = new PS_Line[size.y];
		btnSize = new Vector2(horLineNumArea.rect.width, blockSize.y);

		// ヒント数字の要素数分水平方向のヒント数字を生成する
		count = stageSettings.Skin.HorHintBgColors.Count;
		for (int i = 0; i < size.y; i++)
		{
			tmpObj = GameObject.Instantiate(SingletonMono<GS_AddressablesMng>.Instance.getData("Pref_LineHorizontal") as GameObject, horLineNumArea.transform);
			tmpObj.name = string.Format("HorLine_{0}", i);
			bgColor = stageSettings.Skin.HorHintBgColors[i % count];
			compBgColor = stageSettings.Skin.HorCompHintBgColor[i % count];
			PS_Block[] lineBlock = _getHorizontalLine(i);
			horLines[i] = tmpObj.GetComponent<PS_Line>();
			horLines[i].init(btnSize, bgColor, compBgColor, lineBlock, stageSettings);
			// Same alignment for rows, using the y of a cell in row i.
			tmpObj.GetComponent<RectTransform>().localPosition = new Vector3(0, lineBlock[i].getLocalPos().y, 0);
		}
	}

	/// <summary>
	/// カーソル生成
	/// </summary>
	private void _generateCursor(Vector2 blockSize, int cursorType)
    {
		Vector2Int blockCount = new Vector2Int(size.x, size.y);

		// CursorType 2 gives "Cursor_2". The sprite is loaded here and released in
		// releaseResource.
		cursorSpriteName = "Cursor_" + cursorType.ToString();
		SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>(cursorSpriteName);
		Sprite cursorSprite = SingletonMono<GS_AddressablesMng>.Instance.getData(cursorSpriteName) as Sprite;
		var go = Instantiate(SingletonMono<GS_AddressablesMng>.Instance.getData("Pref_Cursor") as GameObject, transform);
		cursor = go.GetComponent<PS_Cursor>();

		// The cursor calls back into _onMoveCursor and _onPaintCursor, so its moves and paints
		// drive line selection, miss counting and clearing.
		cursor.init(cursorSprite, blockCount, blockSize, _onMoveCursor, _onPaintCursor);
	}

	private Vector2 _calcBlockSize(Vector2 areaSize, Vector2 largeSpacing, Vector2 largeSpacingCount)
	{
		// Both axes divide by size.y. Each axis removes the extra room of its thick dividers
		// first, then splits the rest evenly.
		float x = (areaSize.x - (largeSpacing.x * largeSpacingCount.x)) / size.y;
		float y = (areaSize.y - (largeSpacing.y * largeSpacingCount.y)) / size.y;
		return new Vector2(x, y);
	}

	private Vector2 _calcArrangementStartPos(Vector2 areaSize, Vector2 blockSize)
	{
		var centerPos = blockArea.localPosition;
		var areaCenter = new Vector3(-areaSize.x / 2, areaSize.y / 2, 0);
		var blockCenter = new Vector3(blockSize.x / 2, -blockSize.y / 2);
		// Center of the top-left cell: blockArea's local position, shifted to the usable area's
		// top-left corner, then half a cell right and half a cell down.
		return centerPos + areaCenter + blockCenter;
	}

	private void _generateBlock(int idxX, int idxY, GameObject prefBlock, Vector3 pos, Vector2 size)
	{
		GameObject _go = GameObject.Instantiate(prefBlock);
		_go.transform.SetParent(blockArea.transform, false);
		_go.GetComponent<RectTransform>().localPosition = pos;
		_go.GetComponent<RectTransform>().sizeDelta = size;
		// The CSV text must be an integer or int.Parse throws; the number is cast straight to
		// E_ANSWER.
		int num = int.Parse(stageData[idxX][idxY]);
		var block = _go.GetComponent<PS_Block>();

		block.name = string.Format("Block_{0}_{1}", idxX, idxY);
        block.init((PS_BlockData.E_ANSWER)num);

		// イベント登録
		_go.GetComponent<CP_ButtonEx>().onEnter.AddListener((go, pointer) => {
			onEnter(_go.gameObject);
		});
        _go.GetComponent<CP_ButtonEx>().onDown.AddListener((go, mouce) => {
            onDown(_go.gameObject, mouce);
        });

        // 背景色を仕切り線に合わせて変更する
        if (idxY % 2 == 0)
        {
			// Background alternates by column index: even columns use the NONE state colour and
			// odd columns use BlockSubColor.
			block.setBgColor(stageSettings.Skin.getBlockColor(PS_BlockData.E_STATE.NONE));
        }
        else
        {
            block.setBgColor(stageSettings.Skin.BlockSubColor);
        }

        // idxX is the row index here, matching grid's [row, column] order.
        grid[idxX, idxY] = block;
	}

	private PS_Block[] _getVerticalLine(int idxX)
	{
		PS_Block[] blocks = new PS_Block[size.y];
		for (int i = 0; i < blocks.Length; i++)
		{
			// Column idxX, listed from top to bottom.
			blocks[i] = grid[i, idxX];
		}

		return blocks;
	}

	private PS_Block[] _getHorizontalLine(int idxY)
	{
		PS_Block[] blocks = new PS_Block[size.x];
		for (int i = 0; i < blocks.Length; i++)
		{
			// Row idxY, listed from left to right.
			blocks[i] = grid[idxY, i];
		}

		return blocks;
	}

	/// <summary>
	/// カーソル移動
	/// </summary>
	private void _onMoveCursor(Vector2Int idx, Vector2Int prevIdx)
	{
		// ヒント数字の選択非選択
		verLines[prevIdx.x].deSelect();
		// Deselects the previous lines before selecting the new ones, so a line shared by both
		// positions ends up selected.
		horLines[prevIdx.y].deSelect();
		cursor.move(grid[idx.y, idx.x]);
		verLines[idx.x].select();
		horLines[idx.y].select();
	}

	/// <summary>
	/// カーソル塗り替え
	/// </summary>
	private bool _onPaintCursor(int idxX, int idxY, PS_BlockData.E_STATE state)
	{
		// A true result from paint is treated as a miss below and is returned to the cursor.
		var ret = grid[idxY, idxX].paint(state);

		// 「チュートリアルで選択した段は、バッテン処理を行う（解答通りバッテン処理は実行しない）」
		if (SingletonMono<PS_GameMng>.Instance.IsTutorial)
		{
			verLines[idxX].checkCross();
			horLines[idxY].checkCross();
		}

		if (state == PS_BlockData.E_STATE.PAINT)
		{
            // Line completion is rechecked only when a cell is painted, and only for the two lines
            // through that cell.
            verLines[idxX].checkCompleteLine();
            horLines[idxY].checkCompleteLine();

            // Clearing takes precedence; the character animation runs only for a completed line
            // that does not finish the stage.
            bool isClear = _isClear();

			// クリア判定
			if(isClear)
			{
				_stageClear();
			}
			else if(verLines[idxX].IsComplete || horLines[idxY].IsComplete)
			{
				// キャラクター演出を実行
                SingletonMono<PS_GameMng>.Instance.completeLineCharaAnim();
			}
		}

		if (ret)
		{
			// The miss is counted after the clear check.
			_missPaint();
		}

		return ret;
	}

	/// <summary>
	/// 塗りミス
	/// </summary>
	private void _missPaint()
	{
		MissCount++;

        SingletonMono<PS_GameMng>.Instance.miss();
	}

	/// <summary>
	/// クリア判定
	/// </summary>
	private bool _isClear()
	{
		// Clear is judged only from the column lines: all size.x of them must be complete.
		return verLines.Where(x => x.IsComplete).Count() == size.x;
	}

	/// <summary>
	/// ステージクリア
	/// </summary>
	private void _stageClear()
    {
		var stage = Singleton<GameData>.Instance.LastSelectedStageCharaType;

        // Hides the cursor and switches input to the window preset before any clear handling runs.
        setActiveCursor(false);
        GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.DEFAULT_WINDOW);

        // A tutorial clear wins over an SP stage; every other stage uses the normal stageClear.
        if (SingletonMono<PS_GameMng>.Instance.IsTutorial)
        {
            SingletonMono<PS_GameMng>.Instance.stageClearTutorial();
            return;
        }
		else if(stage == GameDef.E_STAGE.SP)
        {
			SingletonMono<PS_GameMng>.Instance.stageClearSp();
			return;
		}

		SingletonMono<PS_GameMng>.Instance.stageClear();
    }

	public void init(string stageId, PS_StageSetting stageSettings)
	{
		stageInfo = new PS_StageData(stageId, stageSettings.Size.StageType);
		this.stageSettings = stageSettings;
		IsInitialize = false;
		// The stage id doubles as the CSV key. stageSettings must already be stored, because
		// _setup reads it while generating.
		stageData = TextReader.readCsv(stageInfo.StageId);
		_setup();
	}

	public void update()
	{
		// Valid only after init, since the cursor is created during setup.
		cursor.update();
	}

	public void updateTutorial(PS_PuzzleTutorialStep.E_TUTORIAL_TYPE tutorialType, Vector2Int minIdx, Vector2Int maxIdx)
    {
		cursor.updateTutorial(tutorialType, minIdx, maxIdx);
    }

	/// <summary>
	/// リソース解放
	/// </summary>
	public void releaseResource()
	{
		SingletonMono<GS_AddressablesMng>.Instance.release(cursorSpriteName);
		SingletonMono<GS_AddressablesMng>.Instance.release(stageInfo.StageId);
		// Also releases everything under the "Puzzle" label.
		SingletonMono<GS_AddressablesMng>.Instance.releaseLabel("Puzzle");
	}

	/// <summary>
	/// ヒントを使う
	/// </summary>
	public void useHint()
    {
		if(RemainingHints == 0)
        {
			return;
        }

		// ヒント数
		List<PS_Line> lines = new List<PS_Line>();
		// Column lines come first in the list, followed by row lines.
		lines = verLines.Where(x => !x.IsComplete).ToList();
		lines.AddRange(horLines.Where(x => !x.IsComplete).ToList());
		// Returns when every line is complete, leaving the hint count unchanged.
		if(lines?.Count == 0)
        {
			return;
        }

		List<int> notConflict = GS_Math.getNotConflictRandom(lines.Count);
		// Takes the first index that GS_Math.getNotConflictRandom returns for this count.
		PS_Line line = lines[notConflict[0]];

		line.completeLine(true);

		// Goes 3 to 2 to 1 to 0; at 0 the early return above stops further use.
		RemainingHints = Mathf.Clamp(RemainingHints - 1, 0, 3);

		// 完成させたらクリアなので、全てのヒントを確認する
		for (int i = 0; i < verLines.Length; i++)
		{
			// Each line shares its blocks with every crossing line, so all unfinished lines are
			// rechecked before judging clear.
			if (verLines[i].IsComplete)
				continue;
			verLines[i].checkCompleteLine();
		}
		for (int i = 0; i < horLines.Length; i++)
		{
			if (horLines[i].IsComplete)
				continue;
			horLines[i].checkCompleteLine();
		}

		// クリア判定
		bool isClear = _isClear();
		if (isClear)
		{
			_stageClear();
		}
	}

	public void setActiveCursor(bool isActive)
	{
		cursor.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Takes the row first and then the column. It selects the new lines without deselecting any
	/// others; deselectAllLine does that.
	/// </summary>
	public void moveCursorPos(int idxY, int idxX)
	{
		PS_Block nextPos = grid[idxY, idxX];

		cursor.setPos(nextPos, idxX, idxY);
		verLines[idxX].select();
		horLines[idxY].select();
	}

	public PS_Line getLine(bool isHorizontal, int idx)
	{
		if(isHorizontal)
		{
			return horLines[idx];
		}

		return verLines[idx];
	}

	public void deselectAllLine()
	{
		for(int idxY = 0; idxY < size.y; idxY++)
		{
			horLines[idxY].deSelect();
		}

		for(int idxX = 0; idxX < size.x; idxX++)
		{
			verLines[idxX].deSelect();
		}
	}

	public void disableBlockAnim()
	{
		for (int idxY = 0; idxY < size.y; idxY++)
		{
			for (int idxX = 0; idxX < size.x; idxX++)
			{
				grid[idxY, idxX].disableAnim();
			}
		}
	}

	/// <summary>
	/// 中断データ取得
	/// </summary>
	public U_SUSPEND getSuspendData()
	{
		// Encoding is one digit per cell in row-major order: NONE 0, PAINT 1, TMP_PAINT 2, CROSS
		// 3, MISS 4, and any other state 0.
		string puzzleState = "";
		bool isCheckData = true;

		for(int by = 0; by < size.y; by++)
        {
			for (int bx = 0; bx < size.x; bx++)
			{
				var state = grid[by, bx].State;
				if(state != PS_BlockData.E_STATE.NONE)
				{
					// Stays true only while every cell is NONE.
					isCheckData = false;
				}

                switch (state)
                {
                    case PS_BlockData.E_STATE.NONE:			puzzleState += "0"; break;
                    case PS_BlockData.E_STATE.PAINT:		puzzleState += "1"; break;
                    case PS_BlockData.E_STATE.TMP_PAINT:	puzzleState += "2"; break;
                    case PS_BlockData.E_STATE.CROSS:		puzzleState += "3"; break;
                    case PS_BlockData.E_STATE.MISS:			puzzleState += "4"; break;
					default:								puzzleState += "0"; break;
                }

            }
        }

		U_SUSPEND data = null;

		// An untouched board returns null. A 2x2 board with only the top-left cell painted gives
		// "1000".
		if(!isCheckData)
        {
			// The counts are cast to byte, so only their low 8 bits are stored.
			data = new U_SUSPEND()
			{
				STAGE_ID = stageInfo.StageId,
				PUZZLE_STATE = puzzleState,
				HINT_COUNT = (byte)RemainingHints,
				MISS_COUNT = (byte)MissCount,
			};
        }

		return data;
	}

	/// <summary>
	/// 中断データを復元
	/// </summary>
	public void restorStage(U_SUSPEND data)
    {
		string puzzleState = data.PUZZLE_STATE;
        for (int by = 0; by < size.y; by++)
        {
            for (int bx = 0; bx < size.x; bx++)
            {
				// Matches the save order: with size.x 10, row 2 column 3 reads character 23. The
				// string must hold size.x * size.y characters.
				int index = (by * size.x) + bx;
				char c = puzzleState[index];

				PS_BlockData.E_STATE state = c switch
				{
					'0' => PS_BlockData.E_STATE.NONE,
					'1' => PS_BlockData.E_STATE.PAINT,
					'2' => PS_BlockData.E_STATE.TMP_PAINT,
					'3' => PS_BlockData.E_STATE.CROSS,
					'4' => PS_BlockData.E_STATE.MISS,
					_ => PS_BlockData.E_STATE.NONE,
				};

				// An unknown character restores as NONE.
				grid[by, bx].restore(state);
            }
        }


        // 完成させたらクリアなので、全てのヒントを確認する
        for (int i = 0; i < verLines.Length; i++)
        {
            // Recomputes line completion from the restored cells; no clear check or clear handling
            // runs here.
            if (verLines[i].IsComplete)
                continue;
            verLines[i].checkCompleteLine();
        }
        for (int i = 0; i < horLines.Length; i++)
        {
            if (horLines[i].IsComplete)
                continue;
            horLines[i].checkCompleteLine();
        }

		RemainingHints = data.HINT_COUNT;
        MissCount = data.MISS_COUNT;
	}

	public void onEnter(GameObject go)
    {
		// Pointer input is ignored once the game manager reports the stage cleared.
		if(SingletonMono<PS_GameMng>.Instance.IsClear)
        {
			return;
        }

        cursor.onEnter(go.GetComponent<PS_Block>());
    }

    public void onDown(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
	{
        // Same guard as onEnter, applied to presses.
        if (SingletonMono<PS_GameMng>.Instance.IsClear)
        {
            return;
        }

		cursor.onDown(go.GetComponent<PS_Block>(), eventData);
    }
}
