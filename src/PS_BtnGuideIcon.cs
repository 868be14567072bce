/*
 * Guide icon that fires an Animator trigger on key press. The first listed key fires Action_1 and
 * every later key fires Action_2.
 */
using UnityEngine;

public class PS_BtnGuideIcon : PS_BtnGuideIconBase
{

    static readonly int ACTION_1 = Animator.StringToHash("Action_1");
    static readonly int ACTION_2 = Animator.StringToHash("Action_2");


    private void _playAction(int idx)
    {
        // Index 0 maps to Action_1, and indexes 1, 2 and so on all share Action_2.
        if(idx == 0)
        {
            animator.SetTrigger(ACTION_1);
        }
        else
        {
            animator.SetTrigger(ACTION_2);
        }
    }

    public override void checkInput()
    {
        var type = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        
        int length = keys.Length;
        // Each key is checked on its own, so several keys pressed in one frame each set their
        // trigger.
        for (int i = 0; i < length; ++i)
        {
            if (GameInput.getKeyDown(keys[i], type)) _playAction(i);
        }
    }
}
