/*
 * Stores a keyboard mapping as integers cast from the Input System's Key enum, with the same basic
 * and puzzle sets as the controller mapping. Preset 0 is a WASD layout with the face buttons on I,
 * J, K and L, and preset 1 uses the arrow keys and numeric keypad. The initialize methods write
 * one preset into one or both sets. copy pushes the basic set into another instance, and
 * comparison checks the basic set only.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// キーコード
/// </summary>
[System.Serializable]
public class U_KEYCODE
{
    /// <summary>
    /// Each value is a Key enum number, so read it back with a (Key) cast. Key.None, used for L3
    /// and R3, means no key.
    /// </summary>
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
    public void initialize(int nIdx)
    {
        // Any nIdx other than 0 or 1 leaves every field unchanged.
        switch (nIdx)
        {
            // 0:WASDキー配置
            case 0:
                A = (int)Key.L;
                B = (int)Key.K;
                X = (int)Key.I;
                Y = (int)Key.J;
                RIGHT = (int)Key.D;
                UP = (int)Key.W;
                LEFT = (int)Key.A;
                DOWN = (int)Key.S;
                L1 = (int)Key.E;
                R1 = (int)Key.U;
                L2 = (int)Key.Q;
                R2 = (int)Key.O;
                L3 = (int)Key.None;
                R3 = (int)Key.None;

                START = (int)Key.Enter;
                SELECT = (int)Key.Tab;

                PAINT = (int)Key.L;
                CHECK = (int)Key.K;
                MARK = (int)Key.I;
                HINT = (int)Key.J;

                PAUSE = (int)Key.Enter;

                PUZZLE_RIGHT = (int)Key.D;
                PUZZLE_UP = (int)Key.W;
                PUZZLE_LEFT = (int)Key.A;
                PUZZLE_DOWN = (int)Key.S;
                break;

            // 1:矢印キー・テンキー配置
            case 1:
                // Preset 1 sets only the basic set. The puzzle fields keep whatever values they
                // had before, for example from an earlier preset 0.
                A = (int)Key.Numpad6;
                B = (int)Key.Numpad5;
                X = (int)Key.Numpad8;
                Y = (int)Key.Numpad4;
                RIGHT = (int)Key.RightArrow;
                UP = (int)Key.UpArrow;
                LEFT = (int)Key.LeftArrow;
                DOWN = (int)Key.DownArrow;
                L1 = (int)Key.Numpad7;
                R1 = (int)Key.Numpad9;
                L2 = (int)Key.Numpad1;
                R2 = (int)Key.Numpad3;
                L3 = (int)Key.None;
                R3 = (int)Key.None;

                START = (int)Key.NumpadEnter;
                SELECT = (int)Key.NumpadPlus;
                break;
        }

    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void initializeBasic(int nIdx = 0)
    {
        // Same two presets as initialize, limited to the basic set. The default nIdx of 0 picks
        // the WASD layout.
        switch (nIdx)
        {
            // 0:WASDキー配置
            case 0:
                A = (int)Key.L;
                B = (int)Key.K;
                X = (int)Key.I;
                Y = (int)Key.J;
                RIGHT = (int)Key.D;
                UP = (int)Key.W;
                LEFT = (int)Key.A;
                DOWN = (int)Key.S;
                L1 = (int)Key.E;
                R1 = (int)Key.U;
                L2 = (int)Key.Q;
                R2 = (int)Key.O;
                L3 = (int)Key.None;
                R3 = (int)Key.None;

                START = (int)Key.Enter;
                SELECT = (int)Key.Tab;
                break;
            // 1:矢印キー・テンキー配置
            case 1:
                A = (int)Key.Numpad6;
                B = (int)Key.Numpad5;
                X = (int)Key.Numpad8;
                Y = (int)Key.Numpad4;
                RIGHT = (int)Key.RightArrow;
                UP = (int)Key.UpArrow;
                LEFT = (int)Key.LeftArrow;
                DOWN = (int)Key.DownArrow;
                L1 = (int)Key.Numpad7;
                R1 = (int)Key.Numpad9;
                L2 = (int)Key.Numpad1;
                R2 = (int)Key.Numpad3;
                L3 = (int)Key.None;
                R3 = (int)Key.None;

                START = (int)Key.NumpadEnter;
                SELECT = (int)Key.NumpadPlus;
                break;

        }
    }
    /// <summary>
    /// 初期化
    /// </summary>
    public void initializePazzle(int nIdx = 0)
    {
        // Only preset 0 exists for the puzzle set. Any other nIdx, including 1, changes nothing.
        switch (nIdx)
        {
            // 0:WASDキー配置
            case 0:
                PAINT = (int)Key.L;
                CHECK = (int)Key.K;
                MARK = (int)Key.I;
                HINT = (int)Key.J;

                PAUSE = (int)Key.Enter;

                PUZZLE_RIGHT = (int)Key.D;
                PUZZLE_UP = (int)Key.W;
                PUZZLE_LEFT = (int)Key.A;
                PUZZLE_DOWN = (int)Key.S;
                break;
        }

    }


    /// <summary>
    /// データコピー
    /// </summary>
    public void copy(U_KEYCODE data)
    {
        if (data == null)
        {
            data = new U_KEYCODE();
        }

        // Copies only the basic set into data, the same way the controller mapping's copy does.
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
    public bool comparison(U_KEYCODE data)
    {
        // True only when all sixteen basic keys match. Puzzle keys are ignored.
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
