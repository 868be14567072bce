/*
 * Abstract base holding the key list and Animator. Subclasses use them when the controller calls
 * checkInput.
 */
using UnityEngine;

/// <summary> 操作ガイドアイコンの共通インターフェイス </summary>
public abstract class PS_BtnGuideIconBase : MonoBehaviour
{
    [Header("対応させたいボタン"), SerializeField]
    protected GS_Input.E_KEY[] keys;

    [Header("Animatorの参照"), SerializeField]
    protected Animator animator;

    public abstract void checkInput();
}
