using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲーム内で使われるフッターの制御スクリプトベース
/// </summary>
public class PS_FooterController : MonoBehaviour
{
    /// <summary>
    /// The hash is computed once and shared, so SetBool does not hash the string on every call.
    /// </summary>
    public static readonly int IS_SHOW = Animator.StringToHash("IsShow");

    [SerializeField] private Animator animator = null;

    /// <summary>
    /// アニメーターに対して、IsShowパラメーターを管理することで画面内に表示を行う。
    /// </summary>
    /// <param name="isOpen">フッターの表示形態 true:表示 false:非表示</param>
    public void switchingDisplay(bool isOpen) {
        animator.SetBool(IS_SHOW, isOpen);
    }

}
