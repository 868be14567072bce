/*
 * Drives a tile's Animator for PS_BlockView. Enabling the animator marks the tile busy: CanAnim is
 * false from playAnim or playComp until onEndNoneAnim disables the animator again, and
 * PS_Block.paint refuses input in the meantime.
 */
using UnityEngine;

public class PS_BlockAnim : MonoBehaviour
{
    [SerializeField] private Animator animator = null;

    private PS_BlockView view = null;

    public bool CanAnim { get => animator.enabled == false; }

    public enum E_ANIM_TYPE
    {
        PAINT = 0, // ペイントに変更
        MARK, // マークに変更
        CROSS_ON, // 大×を表示
        CROSS_OFF, // 大×を非表示
        MISS, // ミス（正解と異なる）
        COMP_LINE, // 行・列削除
        HINT, // ヒントを表示

        NONE,
    }

    /// <summary>
    /// The trigger hashes are computed once and shared by every instance, so each playAnim only
    /// looks up an int.
    /// </summary>
    private readonly static int PAINT = Animator.StringToHash("PAINT");
    private readonly static int MARK = Animator.StringToHash("MARK");
    private readonly static int CROSS_ON = Animator.StringToHash("CROSS_ON");
    private readonly static int CROSS_OFF = Animator.StringToHash("CROSS_OFF");
    private readonly static int MISS = Animator.StringToHash("MISS");
    private readonly static int COMP_LINE = Animator.StringToHash("COMP_LINE");
    private readonly static int HINT = Animator.StringToHash("HINT");

    /// <summary>
    /// ステートのハッシュ値取得
    /// </summary>
    /// <param name="type">アニメ種類</param>
    /// <returns>ハッシュ値</returns>
    private int _getStageHash(E_ANIM_TYPE type)
    {
        // NONE and any value not listed here map to 0.
        switch (type)
        {
            case E_ANIM_TYPE.PAINT:
                return PAINT;

            case E_ANIM_TYPE.MARK:
                return MARK;

            case E_ANIM_TYPE.CROSS_ON:
                return CROSS_ON;

            case E_ANIM_TYPE.CROSS_OFF:
                return CROSS_OFF;

            case E_ANIM_TYPE.MISS:
                return MISS;

            case E_ANIM_TYPE.COMP_LINE:
                return COMP_LINE;

            case E_ANIM_TYPE.HINT:
                return HINT;

            default:
                return 0;
        }
    }

    public void init(PS_BlockView view)
    {
        this.view = view;
    }

    /// <summary>
    /// アニメーション開始
    /// </summary>
    /// <param name="animType">アニメ種類</param>
    public void playAnim(E_ANIM_TYPE animType)
    {
        animator.enabled = true;
        int stage = _getStageHash(animType);
        animator.SetTrigger(stage);
    }

    public void playComp()
    {
        animator.enabled = true;
        // Jumps straight to the line-complete state on layer 0, starting from its first frame,
        // instead of going through a trigger.
        animator.Play("Block@CompLine", 0, 0f);
    }

    public void onEndCrossOffAnim()
    {
        // The cross image stays visible while the CROSS_OFF animation plays and is hidden only
        // here.
        view.setEnabledCross(false);
    }

    public void onEndNoneAnim()
    {
        // Disabling the animator is what makes CanAnim true again.
        animator.enabled = false;
    }
}
