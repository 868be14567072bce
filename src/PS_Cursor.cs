/*
 * Drives the puzzle grid cursor from keys and mouse, and turns presses and drags into paint,
 * cross, mark or erase strokes. The owner calls init once, then update (or updateTutorial with a
 * bounding rectangle) each frame. Mouse hovering and clicks arrive through onEnter and onDown.
 * Cell coordinates live in idx, and every position change is reported through the onMove callback
 * with the new and the previous index. A stroke starts in _paint, which records the first block's
 * state and the pen state. It continues through _continuousPaint as the cursor enters further
 * blocks, until the paint keys and the mouse button are released or onPaint returns true.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PS_Cursor : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransform;
    [SerializeField]
    private Image imgCursor;

    private Action<Vector2Int, Vector2Int> onMove;
    /// <summary>
    /// Called with x, y and the state to apply. A true result ends the current stroke by clearing
    /// canPaint.
    /// </summary>
    private Func<int, int, PS_BlockData.E_STATE, bool> onPaint;

    private PS_BlockData.E_STATE firstBlockState; //最初に入ったブロックのステート
    private PS_BlockData.E_STATE penState; //塗りステート
    private PS_Block currentBlock; //現在カーソルがあるブロック

    private GS_Input.E_KEY keyPaint;
    private GS_Input.E_KEY keyCheck;
    private GS_Input.E_KEY keyMark;

    private Vector2Int idx; //インデックス
    private Vector2Int prevIdx; //前のインデックス
    /// <summary>
    /// minIdx is inclusive and maxIdx exclusive. For a 10x10 stage the cursor spans 0 to 9 on each
    /// axis, as the limit checks and the maxIdx - 1 clamps show.
    /// </summary>
    private Vector2Int minIdx;
    private Vector2Int maxIdx;
    private bool isUpperLimmitX => idx.x >= maxIdx.x;
    private bool isLowerLimmitX => idx.x < minIdx.x;
    private bool isUpperLimmitY => idx.y >= maxIdx.y;
    private bool isLowerLimmitY => idx.y < minIdx.y;
    private Vector2Int lastContinuousPaintIdx; //最後に連続で塗りに入ったブロックのインデックス
    private bool isFirstPress; //初めて押されたか
    private bool canPaint; //塗れる状態か
    private PointerEventData eventMouse;

    /// <summary>
    /// Only one direction is applied per frame, checked in the order up, down, left, right, using
    /// key repeat.
    /// </summary>
    private void _updateMoveInput()
    {
        GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        if (GameInput.getKeyRepeat(GS_Input.E_KEY.PUZZLE_UP, inputType,
            GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2))
        { _moveY(true); }
        else if (GameInput.getKeyRepeat(GS_Input.E_KEY.PUZZLE_DOWN, inputType,
            GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2))
        { _moveY(false); }
        else if (GameInput.getKeyRepeat(GS_Input.E_KEY.PUZZLE_LEFT, inputType,
            GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2))
        { _moveX(true); }
        else if (GameInput.getKeyRepeat(GS_Input.E_KEY.PUZZLE_RIGHT, inputType,
            GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2))
        { _moveX(false); }

        // This test uses held keys rather than repeat events. So while any direction is held,
        // onMove, the idle-timer reset and continuous paint run every frame, even when the repeat
        // did not move the index. Releasing all directions sets isFirstPress, which decides
        // between wrapping and clamping in _moveX and _moveY.
        if (_isInputMove())
        {
            onMove(idx, prevIdx);
            isFirstPress = false;
            //操作リセット
            SingletonMono<PS_GameMng>.Instance.resetNotInputTimer();
            _continuousPaint();
        }
        else //移動の入力がなかったら
        { isFirstPress = true; }
    }

    /// <summary>
    /// Replaces the movement bounds with the tutorial's rectangle before moving, so the cursor
    /// cannot leave the area the current step allows.
    /// </summary>
    private void _updateMoveInputTutorial(Vector2Int minIdx, Vector2Int maxIdx)
    {
        this.minIdx = minIdx;
        this.maxIdx = maxIdx;
        _updateMoveInput();
    }

    /// <summary>
    /// Up decreases y. Going past an edge wraps to the opposite edge on a fresh press but stops at
    /// the edge while the key is held. With minIdx.y 0 and maxIdx.y 5, pressing up at 0 gives -1,
    /// which becomes 4 on a first press and 0 on a repeat.
    /// </summary>
    private void _moveY(bool isUp)
    {
        prevIdx.y = idx.y;
        idx.y += isUp ? -1 : 1;

        if (isLowerLimmitY)
        {
            idx.y = isFirstPress ? maxIdx.y - 1 : minIdx.y;
        }
        else if (isUpperLimmitY)
        {
            idx.y = isFirstPress ? minIdx.y : maxIdx.y - 1;
        }
    }

    /// <summary>
    /// Same wrap-or-clamp rule as _moveY, with left decreasing x.
    /// </summary>
    private void _moveX(bool isLeft)
    {
        prevIdx.x = idx.x;
        idx.x += isLeft ? -1 : 1;

        if (isLowerLimmitX)
        {
            idx.x = isFirstPress ? maxIdx.x - 1 : minIdx.x;
        }
        else if (isUpperLimmitX)
        {
            idx.x = isFirstPress ? minIdx.x : maxIdx.x - 1;
        }
    }

    /// <summary>
    /// Extends the current stroke to the block the cursor just entered. It then records that block
    /// so the block is not painted again while the cursor stays on it.
    /// </summary>
    private void _continuousPaint()
    {
        if (!canPaint) { return; }

        if (!_canContinuousPaint()) { return; }

        if (onPaint(idx.x, idx.y, penState))
        {
            canPaint = false;
        }
        lastContinuousPaintIdx.x = idx.x;
        lastContinuousPaintIdx.y = idx.y;
    }

    //連続塗りできるか
    //空白,塗り済ブロックに入っていない かつ ペイントステートが空白 またはペイントステートと入ったブロックのステートが同じ
    private bool _canContinuousPaint()
    {
        //最後に入ったブロックから動いていない
        bool isNotMove = lastContinuousPaintIdx.x == idx.x && lastContinuousPaintIdx.y == idx.y;
        //塗る処理の場合 塗りが終わった後にExitしたインデックスが前回塗った場所に戻った場合TMP_PAINTにしんにゅうするバグを防ぐ
        bool isAfterFinish = penState == PS_BlockData.E_STATE.PAINT &&
            currentBlock.State != PS_BlockData.E_STATE.TMP_PAINT && currentBlock.State != PS_BlockData.E_STATE.NONE;

        // Rejects the block in four cases: the cursor has not left the last painted block, the
        // stroke has ended, a paint stroke reaches a block that is neither empty nor marked, or a
        // non-paint stroke reaches a block whose state differs from the stroke's first block.
        // Example: an erase stroke begun on a crossed block clears only other crossed blocks, and
        // a cross stroke begun on an empty block skips painted ones.
        if (isNotMove) { return false; }
        if (!canPaint) { return false; }
        if (isAfterFinish) { return false; }
        if (currentBlock.State != firstBlockState && penState != PS_BlockData.E_STATE.PAINT) { return false; }

        return true;
    }

    /// <summary>
    /// A key press starts a stroke on the block under the cursor. Only the key-down frame calls
    /// _paint; later blocks are painted by movement.
    /// </summary>
    private void _updatePaintInput()
    {
        GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        if (GameInput.getKeyDown(GS_Input.E_KEY.PAINT, inputType)) { _paint(PS_BlockData.E_STATE.PAINT); }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.CHECK, inputType)) { _paint(PS_BlockData.E_STATE.CROSS); }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.MARK, inputType)) { _paint(PS_BlockData.E_STATE.TMP_PAINT); }

        //マウスで塗った時の処理
        if (!_isInputPaint())
        {
            // The stroke survives while any paint key, or the mouse button kept from onDown, is
            // held. Once both are released, the stroke state is cleared and the idle timer is not
            // reset.
            if (eventMouse == null || !Input.GetMouseButton((int)eventMouse.button))
            {
                firstBlockState = PS_BlockData.E_STATE.NONE;
                penState = PS_BlockData.E_STATE.NONE;
                canPaint = false;
                return;
            }
        }
        SingletonMono<PS_GameMng>.Instance.resetNotInputTimer();
    }

    /// <summary>
    /// Tutorial variant. A key that does not match the current step shows tips instead of painting,
    /// and the mark key is not read here.
    /// </summary>
    private void _updateTutorialPaintInput(PS_PuzzleTutorialStep.E_TUTORIAL_TYPE tutorialType)
    {
        GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        if (GameInput.getKeyDown(GS_Input.E_KEY.PAINT, inputType))
        {
            if (tutorialType == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.CROSS)
            { SingletonMono<PS_GameMng>.Instance.showTutorialTips(); }
            else
            { _paint(PS_BlockData.E_STATE.PAINT); }
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.CHECK, inputType))
        {
            if (tutorialType == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.PAINT)
            { SingletonMono<PS_GameMng>.Instance.showTutorialTips(); }
            else
            { _paint(PS_BlockData.E_STATE.CROSS); }
        }

        //マウスで塗った時の処理
        if (!_isInputPaint())
        {
            if (eventMouse == null || !Input.GetMouseButton((int)eventMouse.button))
            {
                firstBlockState = PS_BlockData.E_STATE.NONE;
                penState = PS_BlockData.E_STATE.NONE;
                canPaint = false;
                return;
            }
        }
        SingletonMono<PS_GameMng>.Instance.resetNotInputTimer();
    }

    /// <summary>
    /// Starts a stroke on currentBlock. Pressing the state the block already has turns the stroke
    /// into an eraser with pen NONE. Otherwise the stroke is refused when the block already holds
    /// another state, except for painting over a mark. So a cross press on a painted block does
    /// nothing, while a paint press on a TMP_PAINT block paints it.
    /// </summary>
    private void _paint(PS_BlockData.E_STATE setState)
    {
        canPaint = true; //塗れる
        firstBlockState = currentBlock.State; //最初に入ったブロックのステートを取っておく
        penState = setState;

        if (currentBlock.State == setState) //もし入ったブロックのステートと塗りたいステートが同じだったら
        {
            penState = PS_BlockData.E_STATE.NONE; //消しゴムをかける(ペイントステートを空白にする)
        }
        else
        {
            bool isAlreadyCross = currentBlock.State != PS_BlockData.E_STATE.NONE;
            bool isChangeStateFromTmpPaint = penState == PS_BlockData.E_STATE.PAINT && currentBlock.State == PS_BlockData.E_STATE.TMP_PAINT;

            if (isAlreadyCross && !isChangeStateFromTmpPaint) //すでにクロスが入っているなら塗れない　ただし仮塗りからペイントはノーカウント
            {
                canPaint = false;
                return;
            }
        }
        if (onPaint(idx.x, idx.y, penState))
        {
            canPaint = false; //ペイントステートと入ったブロックのblockdataが違ったら塗れない
        }

        // Recording the start block makes _canContinuousPaint skip it until the cursor has moved
        // elsewhere.
        lastContinuousPaintIdx.x = idx.x;
        lastContinuousPaintIdx.y = idx.y;
    }

    /// <summary>
    /// Reads held state, unlike the repeat checks in _updateMoveInput.
    /// </summary>
    private bool _isInputMove()
    {
        // 移動する入力がされたか
        GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        bool isUp = GameInput.getKeyPress(GS_Input.E_KEY.PUZZLE_UP, inputType);
        bool isDown = GameInput.getKeyPress(GS_Input.E_KEY.PUZZLE_DOWN, inputType);
        bool isLeft = GameInput.getKeyPress(GS_Input.E_KEY.PUZZLE_LEFT, inputType);
        bool isRight = GameInput.getKeyPress(GS_Input.E_KEY.PUZZLE_RIGHT, inputType);

        return isUp || isDown || isLeft || isRight;
    }

    //塗りの入力がされたか
    private bool _isInputPaint()
    {
        GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        bool isPaint = GameInput.getKeyPress(GS_Input.E_KEY.PAINT, inputType);
        bool isCheck = GameInput.getKeyPress(GS_Input.E_KEY.CHECK, inputType);
        bool isMark = GameInput.getKeyPress(GS_Input.E_KEY.MARK, inputType);

        return isPaint || isCheck || isMark;
    }

    /// <summary>
    /// Resets the cursor to cell (0,0) with no active stroke and reports that position through
    /// onMove. stageSize becomes the exclusive upper bound.
    /// </summary>
    public void init(Sprite spCursor, Vector2Int stageSize, Vector2 cursorSize, Action<Vector2Int, Vector2Int> onMove, Func<int, int, PS_BlockData.E_STATE, bool> onPaint)
    {
        idx = Vector2Int.zero;
        minIdx = Vector2Int.zero;
        maxIdx = new Vector2Int(stageSize.x, stageSize.y);
        lastContinuousPaintIdx = Vector2Int.zero;
        isFirstPress = true;
        canPaint = false;
        firstBlockState = PS_BlockData.E_STATE.NONE;
        penState = PS_BlockData.E_STATE.NONE;
        keyPaint = Singleton<GameData>.Instance.SettingData.KEY_PAINT;
        keyCheck = Singleton<GameData>.Instance.SettingData.KEY_CHECK;
        keyMark = Singleton<GameData>.Instance.SettingData.KEY_MARK;

        rectTransform.sizeDelta = cursorSize;
        this.onMove = onMove;
        this.onPaint = onPaint;

        imgCursor.sprite = spCursor;
        imgCursor.color = SingletonMono<PS_GameMng>.Instance.StageSettings.Skin.CursorColorStart;
        this.onMove(idx, prevIdx);
    }

    /// <summary>
    /// Movement runs before paint input, so a stroke continued by movement is processed before the
    /// release check can end it in the same frame.
    /// </summary>
    public void update()
    {
        _updateMoveInput();
        _updatePaintInput();
    }

    public void updateTutorial(PS_PuzzleTutorialStep.E_TUTORIAL_TYPE tutorialType, Vector2Int minIdx, Vector2Int maxIdx)
    {
        _updateMoveInputTutorial(minIdx, maxIdx);
        _updateTutorialPaintInput(tutorialType);
    }

    /// <summary>
    /// Moves the visual cursor to a block without changing idx or the stroke state. The cursor
    /// sound plays on every move except the first placement.
    /// </summary>
    public void move(PS_Block target)
    {
        if (currentBlock == target) { return; }

        if (currentBlock != null) { Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true); }

        currentBlock = target;
        rectTransform.position = target.getPos();
    }

    /// <summary>
    /// Silent placement that also overwrites idx and prevIdx with the given cell and cancels any
    /// stroke. It does nothing if the block is already current.
    /// </summary>
    public void setPos(PS_Block target, int idxX, int idxY)
    {
        if (currentBlock == target) { return; }

        currentBlock = target;
        rectTransform.position = target.getPos();

        idx.x = idxX;
        idx.y = idxY;

        prevIdx.x = idxX;
        prevIdx.y = idxY;

        firstBlockState = PS_BlockData.E_STATE.NONE;
        penState = PS_BlockData.E_STATE.NONE;
        canPaint = false;
    }

    /// <summary>
    /// Mouse hover path, ignored after clear, during a cut-in, or when the puzzle scene is not
    /// playing. The cell comes from the block's name split on '_', with element 2 as x and element
    /// 1 as y, so B_3_7 gives x 7, y 3. Cells outside the current min/max bounds are ignored, which
    /// keeps the tutorial rectangle in force for the mouse too.
    /// </summary>
    public void onEnter(PS_Block target)
    {
        if (currentBlock == target) { return; }
        if (SingletonMono<PS_GameMng>.Instance.IsClear) { return; }
        if (SingletonMono<PS_CutinController>.Instance.IsDuringCutin) { return; }
        if (!Singleton<GS_SceneMng>.Instance.getCurrentScene<Puzzle>().IS_PLAY) { return; }

        string[] stageIdx = target.name.Split('_');
        if (stageIdx.Length == 0) { return; }

        Vector2Int temp = new Vector2Int(int.Parse(stageIdx[2]), int.Parse(stageIdx[1]));
        if (temp.x < minIdx.x || maxIdx.x - 1 < temp.x || temp.y < minIdx.y || maxIdx.y - 1 < temp.y) { return; }

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        currentBlock = target;
        rectTransform.position = target.getPos();

        prevIdx.x = idx.x;
        prevIdx.y = idx.y;
        idx.x = int.Parse(stageIdx[2]);
        idx.y = int.Parse(stageIdx[1]);

        onMove(idx, prevIdx);
        isFirstPress = false;

        //操作リセット
        SingletonMono<PS_GameMng>.Instance.resetNotInputTimer();
        // A held drag continues the stroke into the newly entered block.
        if (canPaint) { _continuousPaint(); }
    }

    /// <summary>
    /// Only clicks on the block already under the cursor count, so onEnter must have moved the
    /// cursor there first.
    /// </summary>
    public void onDown(PS_Block target, PointerEventData eventData)
    {
        if (currentBlock != target) { return; }
        if (SingletonMono<PS_GameMng>.Instance.IsClear) { return; }
        if (SingletonMono<PS_CutinController>.Instance.IsDuringCutin) { return; }
        if (!Singleton<GS_SceneMng>.Instance.getCurrentScene<Puzzle>().IS_PLAY) { return; }

        // チュートリアル中に特定のキーの入力を検知した場合はスルー
        if (SingletonMono<PS_GameMng>.Instance.IsTutorial)
        {
            // In the tutorial, left paints unless the step is CROSS, and right crosses unless the
            // step is PAINT. Middle always shows tips instead of marking.
            PS_PuzzleTutorialStep.E_TUTORIAL_TYPE tutorialType = SingletonMono<PS_GameMng>.Instance.tutorial.getCurrentStep().Type;
            switch (eventData.button)
            {
                case PointerEventData.InputButton.Left:
                    {
                        if (tutorialType == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.CROSS)
                        { SingletonMono<PS_GameMng>.Instance.showTutorialTips(); }
                        else
                        { _paint(PS_BlockData.E_STATE.PAINT); }
                        break;
                    }
                case PointerEventData.InputButton.Right:
                    {
                        if (tutorialType == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.PAINT)
                        { SingletonMono<PS_GameMng>.Instance.showTutorialTips(); }
                        else
                        { _paint(PS_BlockData.E_STATE.CROSS); }
                        break;
                    }
                case PointerEventData.InputButton.Middle:
                    {
                        SingletonMono<PS_GameMng>.Instance.showTutorialTips();
                        break;
                    }
            }
            // Stored in the tutorial as well, so _updateTutorialPaintInput keeps the stroke alive
            // while this button stays down.
            eventMouse = eventData;
            return;
        }

        switch (eventData.button)
        {
            case PointerEventData.InputButton.Left:
                _paint(PS_BlockData.E_STATE.PAINT);
                break;

            case PointerEventData.InputButton.Right:
                _paint(PS_BlockData.E_STATE.CROSS);
                break;

            case PointerEventData.InputButton.Middle:
                _paint(PS_BlockData.E_STATE.TMP_PAINT);
                break;
        }
        // Keeps the pressed button so _updatePaintInput can tell when the drag ends.
        eventMouse = eventData;
    }
}
