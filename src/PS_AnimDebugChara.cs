/*
 * Debug viewer for one character, driven by player-one input. Up and Down step through animation
 * states, Left and Right flip facing, L1 and R1 step the head costume id, and L2 and R2 step the
 * body id. Every branch returns after acting, so at most one change happens per update, checked in
 * that order.
 */
using System;
using UnityEngine;

public class PS_AnimDebugChara : PS_Chara
{
    private PS_CharaAnim.E_CHARA_ANIM currentAnim;


    /// <summary>
    /// Holds the HEAD_ID and BODY_ID strings that the shoulder buttons edit and pass to
    /// changePreviewCostume.
    /// </summary>
    U_CHARA previewData;

    public override void init(GameDef.E_CHARA charaType)
    {
        base.init(charaType);
        currentAnim = PS_CharaAnim.E_CHARA_ANIM.NOD_LOOP;
        transform.localPosition = Vector3.zero;
        changeDir(false);
        // base.init has already run anim.init. This call then switches to the debug controller.
        anim.loadAnimatorController("Animator_DebugChara");

        // Reads the record using the charaType field that base.init stored.
        previewData = Singleton<GameData>.Instance.CharaData.getCharaData(this.charaType);
    }

    public override void update()
    {
        var type = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        if (GameInput.getKeyDown(GS_Input.E_KEY.UP, type))
        {
            // The state wraps at the top end. From value 32, adding 1 gives 33, which is above 32,
            // so ANGER is chosen.
            currentAnim = currentAnim + 1;
            currentAnim = (int)currentAnim > 32 ? PS_CharaAnim.E_CHARA_ANIM.ANGER : currentAnim;
            anim.changeAnim(currentAnim);
            Debug.Log("ANIM : " + currentAnim.ToString());
            return;
        }
        else if (GameInput.getKeyDown(GS_Input.E_KEY.DOWN, type))
        {
            // Stepping below 1 wraps to WALK.
            currentAnim = currentAnim - 1;
            currentAnim = (int)currentAnim < 1 ? PS_CharaAnim.E_CHARA_ANIM.WALK : currentAnim;
            anim.changeAnim(currentAnim);
            Debug.Log("ANIM : " + currentAnim.ToString());
            return;
        }

        // Right sets isLeft to false and Left sets it to true.
        if (GameInput.getKeyDown(GS_Input.E_KEY.RIGHT, type))
        {// 正面
            changeDir(false);
            return;
        }
        else if(GameInput.getKeyDown(GS_Input.E_KEY.LEFT, type))
        {
            changeDir(true);
            return;
        }

        if(GameInput.getKeyDown(GS_Input.E_KEY.L1, type))
        {
            var val_1 = previewData.HEAD_ID;
            int num_1 = 0;
            // Reads the number after the first underscore. "Head_005" becomes 5, then 4, and is
            // written back as "Head_004", since {0:000} pads to three digits. Stepping down from 0
            // gives -1, which wraps to 180. If the suffix does not parse, num_1 stays 0. An id
            // with no underscore makes Split return one element, so [1] throws.
            if(int.TryParse(val_1.Split('_')[1], out num_1))
            {
                num_1 -= 1;
                num_1 = num_1 < 0 ? 180 : num_1;
            }
            previewData.HEAD_ID = string.Format("Head_{0:000}", num_1);
            changePreviewCostume(previewData);
            Debug.Log("HEAD : " + previewData.HEAD_ID);
            return;
        }
        if (GameInput.getKeyDown(GS_Input.E_KEY.R1, type))
        {
            var val_1 = previewData.HEAD_ID;
            int num_1 = 0;
            if (int.TryParse(val_1.Split('_')[1], out num_1))
            {
                num_1 += 1;
                // Stepping up from 180 gives 181, which wraps to 0, so ids cycle through 000 to
                // 180.
                num_1 = num_1 > 180 ? 0 : num_1;
            }
            previewData.HEAD_ID = string.Format("Head_{0:000}", num_1);
            changePreviewCostume(previewData);
            Debug.Log("HEAD : " + previewData.HEAD_ID);
            return;
        }
        if(GameInput.getKeyDown(GS_Input.E_KEY.L2, type))
        {
            // Same stepping as the head branch, applied to BODY_ID with L2 stepping down.
            var val_1 = previewData.BODY_ID;
            int num_1 = 0;
            if (int.TryParse(val_1.Split('_')[1], out num_1))
            {
                num_1 -= 1;
                num_1 = num_1 < 0 ? 180 : num_1;
            }
            previewData.BODY_ID = string.Format("Body_{0:000}", num_1);
            changePreviewCostume(previewData);
            Debug.Log("BODY : " + previewData.BODY_ID);
            return;
        }
        // R2 steps the body id up, wrapping 180 to 000.
        if (GameInput.getKeyDown(GS_Input.E_KEY.R2, type))
        {
            var val_1 = previewData.BODY_ID;
            int num_1 = 0;
            if (int.TryParse(val_1.Split('_')[1], out num_1))
            {
                num_1 += 1;
                num_1 = num_1 > 180 ? 0 : num_1;
            }
            previewData.BODY_ID = string.Format("Body_{0:000}", num_1);
            changePreviewCostume(previewData);
            Debug.Log("BODY : " + previewData.BODY_ID);
            return;
        }

    }

}
