/*
 * Plays page-arrow animations by firing the Right or Left trigger on the assigned Animator, using
 * parameter hashes computed once when the class loads.
 */
using UnityEngine;

/// <summary>
/// ゲーム内で使われる矢印の制御スクリプト
/// </summary>
public class PS_PageArrow : MonoBehaviour
{
    public static readonly int RIGHT = Animator.StringToHash("Right");
    public static readonly int LEFT = Animator.StringToHash("Left");

    [SerializeField] private Animator animator = null;

    /// <summary>
    /// 右方向の矢印を実行
    /// </summary>
    public void playArrowR()
    {
        animator.SetTrigger(RIGHT);
    }
    /// <summary>
    /// 左方向の矢印を実行
    /// </summary>
    public void playArrowL()
    {
        animator.SetTrigger(LEFT);
    }
}
