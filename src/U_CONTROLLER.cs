/*
 * Stores a controller button mapping as plain integers, split into a basic set (face buttons,
 * directions, shoulders, sticks, START, SELECT) and a puzzle set (paint, check, mark, hint, pause,
 * puzzle directions). The initialize methods write fixed defaults to one or both sets. copy pushes
 * the basic set into another instance, and comparison tests the basic set for equality. The puzzle
 * set takes no part in copy or comparison.
 */
using UnityEngine;

/// <summary>
/// コントローラー
/// </summary>
[System.Serializable]
public class U_CONTROLLER
{
    public int A { get; set; }
    public int B { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
    public int RIGHT { get; set; }
    public int UP { get; set; }
    public int LEFT { get; set; }
    public int DOWN { get; set; }
    public int L1 { get; set; }
    public int R1 { get; set; }
    public int L2 { get; set; }
    public int R2 { get; set; }
    public int L3 { get; set; }
    public int R3 { get; set; }

    public int START { get; set; }
    public int SELECT { get; set; }

    public int PAINT { get; set; }
    public int CHECK { get; set; }
    public int MARK { get; set; }
    public int HINT { get; set; }



    public int PAUSE { get; set; }

    public int PUZZLE_RIGHT { get; set; }
    public int PUZZLE_UP { get; set; }
    public int PUZZLE_LEFT { get; set; }
    public int PUZZLE_DOWN { get; set; }



    /// <summary>
    /// 初期化
    /// </summary>
    public void initialize()
    {
        // initialize writes exactly the values of initializeBasic followed by those of
        // initializePazzle, so the three methods must be kept in step.
        A = 0;
        B = 1;
        X = 2;
        Y = 3;
        RIGHT = 4;
        UP = 5;
        LEFT = 6;
        DOWN = 7;
        L1 = 8;
        R1 = 9;
        L2 = 10;
        R2 = 11;
        L3 = 12;
        R3 = 13;

        START = 14;
        SELECT = 15;

        // Puzzle defaults reuse basic numbers: PAINT, CHECK, MARK and HINT match A, B, X and Y
        // (0–3). PAUSE matches START (14), and the puzzle directions match RIGHT, UP, LEFT and
        // DOWN (4–7).
        PAINT = 0;
        CHECK = 1;
        MARK = 2;
        HINT = 3;

        PAUSE = 14;

        PUZZLE_RIGHT = 4;
        PUZZLE_UP = 5;
        PUZZLE_LEFT = 6;
        PUZZLE_DOWN = 7;
    }

    /// <summary>
    /// 初期化（基本ボタン）
    /// </summary>
    public void initializeBasic()
    {
        A = 0;
        B = 1;
        X = 2;
        Y = 3;
        RIGHT = 4;
        UP = 5;
        LEFT = 6;
        DOWN = 7;
        L1 = 8;
        R1 = 9;
        L2 = 10;
        R2 = 11;
        L3 = 12;
        R3 = 13;

        START = 14;
        SELECT = 15;
    }

    /// <summary>
    /// 初期化（パズル操作）
    /// </summary>
    public void initializePazzle()
    {
        PAINT = 0;
        CHECK = 1;
        MARK = 2;
        HINT = 3;

        PAUSE = 14;

        PUZZLE_RIGHT = 4;
        PUZZLE_UP = 5;
        PUZZLE_LEFT = 6;
        PUZZLE_DOWN = 7;
    }

    /// <summary>
    /// データコピー
    /// </summary>
    public void copy(U_CONTROLLER data)
    {
        if (data == null)
        {
            data = new U_CONTROLLER();
        }

        // Writes this instance's basic-set values into data. The target changes and this instance
        // does not.
        data.A = A;
        data.B = B;
        data.X = X;
        data.Y = Y;
        data.RIGHT = RIGHT;
        data.UP = UP;
        data.LEFT = LEFT;
        data.DOWN = DOWN;
        data.L1 = L1;
        data.R1 = R1;
        data.L2 = L2;
        data.R2 = R2;
        data.L3 = L3;
        data.R3 = R3;

        data.START = START;
        data.SELECT = SELECT;

    }

    /// <summary>
    /// 比較
    /// </summary>
    /// <returns>false:一致していない</returns>
    public bool comparison(U_CONTROLLER data)
    {
        // True only when all sixteen basic fields are equal. For example, two mappings that differ
        // only in PAINT still compare as equal.
        return (data.A == A)
            && (data.B == B)
            && (data.X == X)
            && (data.Y == Y)
            && (data.RIGHT == RIGHT)
            && (data.UP == UP)
            && (data.LEFT == LEFT)
            && (data.DOWN == DOWN)
            && (data.L1 == L1)
            && (data.R1 == R1)
            && (data.L2 == L2)
            && (data.R2 == R2)
            && (data.L3 == L3)
            && (data.R3 == R3)
            && (data.START == START)
            && (data.SELECT == SELECT)
            ;
    }
}
