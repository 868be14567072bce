/*
 * Runs a page as a phase machine in which SETUP, ACT_IN and DRAW each advance in one frame and
 * then the page rests in DRAW. ACT_OUT plays the exit and HIDE waits for part animations before
 * ending in NONE. Its button, escape and click handlers perform no actions.
 */
using UnityEngine;

/// <summary>
/// 回答前
/// </summary>
public class Puzzle_Default : GS_PageBase
{
    ///////////////////////////////////////////////////////////////////
    // 標準メソッド
    ///////////////////////////////////////////////////////////////////
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        // The phase is set after base.Start, so it is in place before the first Update.
        ePhase = E_PHASE.SETUP;
    }

    private void Update()
    {
        // All phase changes are held while a window is drawn.
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
        {
            return;
        }

        switch (ePhase)
        {
            case E_PHASE.SETUP:
                // One frame is spent in SETUP before the entry animation starts.
                ePhase = E_PHASE.ACT_IN;
                break;

            case E_PHASE.ACT_IN:
                updateActIn();
                ePhase = E_PHASE.DRAW;
                break;

            case E_PHASE.ACT_OUT:
                updateActOut();
                ePhase = E_PHASE.HIDE;
                break;

            case E_PHASE.HIDE:
                // HIDE ends only when every part animation reports complete.
                if (isPartsAnimComplete())
                {
                    ePhase = E_PHASE.NONE;
                }
                break;

            case E_PHASE.DRAW:
                break;
        }
    }

    /// <summary>
    /// ボタン押下
    /// </summary>
    /// <param name="btnType"></param>
    public void onBtn(int btnType)
    {
    }

    /// <summary>
    /// エスケープ
    /// </summary>
    public override void onClickEscape()
    {
    }

    /// <summary>
    /// Clicks are ignored while parts are animating and otherwise have no effect.
    /// </summary>
    public void onClick(GameObject go)
    {
        // 動作中は何もしない
        if (!isPartsAnimComplete())
        {
            return;
        }
    }
}
