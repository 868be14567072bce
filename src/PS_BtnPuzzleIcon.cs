/*
 * Guide icon that mirrors a button's press and release. A normal icon sets Down on press and Up on
 * release, and clears the opposite trigger each time. A hint icon sets only Up on press. init
 * swaps the first key, and reset returns to the Wait state at the end of the frame.
 */
using System.Collections;
using UnityEngine;


/// <summary> パズル用ボタンアイコン </summary>
public class PS_BtnPuzzleIcon : PS_BtnGuideIconBase
{
    private static readonly int DOWN = Animator.StringToHash("Down");
    private static readonly int UP = Animator.StringToHash("Up");

    [SerializeField] private bool isHintButton;

    private IEnumerator _coReset()
    {
        yield return new WaitForEndOfFrame();
        // Runs after the current frame is drawn, then restarts Wait on layer 0 from time 0,
        // dropping any press animation in progress.
        animator.Play("Wait", 0, 0f);
    }

    /// <summary> クリア後はAボタンを押した時にアニメーションが始まるようにキーを変える </summary>
    public void init(GS_Input.E_KEY key)
    {
        // Replaces only the first key, so keys must already have at least one element.
        keys[0] = key;
    }

    public override void checkInput()
    {
        var type = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        int length = keys.Length;
        for (int i = 0; i < length; ++i)
        {
            if(isHintButton)
            {
                if (GameInput.getKeyDown(keys[i], type)) animator.SetTrigger(UP);
            }
            else
            {
                if (GameInput.getKeyDown(keys[i], type))
                {
                    animator.SetTrigger(DOWN);
                    // Clearing the opposite trigger stops an Up left over from an earlier release
                    // from firing right after Down.
                    animator.ResetTrigger(UP);
                }
                if (GameInput.getKeyUp(keys[i], type))
                {
                    animator.SetTrigger(UP);
                    animator.ResetTrigger(DOWN);
                }
            }
        }
    }

    public void reset()
    {
        // Unity cannot start a coroutine on an inactive object, so reset does nothing while this
        // icon is hidden.
        if (!gameObject.activeInHierarchy)
            return;

        StartCoroutine(_coReset());
    }
}
