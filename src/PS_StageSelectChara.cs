/*
 * Stage-select character. It is centered, scaled to 65, drawn on the front sorting layer and given
 * its own controller. It then turns to face right one frame later, and turns on IsIdle2 after 10
 * seconds unless resetTimer is called.
 */
using System.Collections;
using UnityEngine;

public class PS_StageSelectChara : PS_Chara
{
    private float timer = 0f;

    public override void init(GameDef.E_CHARA charaType)
    {
        base.init(charaType);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one * 65f;

        timer = 0f;
        var list = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var sr in list)
        {
            sr.sortingLayerName = LAYER_FRONT_CHARA;
        }

        anim.loadAnimatorController("Animator_StageSelectChara");
        // changeDir is deferred to the end of the frame rather than run right after the controller
        // is assigned.
        StartCoroutine(_coDelaySetup());
    }

    private IEnumerator _coDelaySetup()
    {
        yield return new WaitForEndOfFrame();
        changeDir(false);
    }

    /// <summary>
    /// Unlike the puzzle character, this update never calls base.update and is not paused by any
    /// flag.
    /// </summary>
    public override void update()
    {
        timer += Time.deltaTime;
        if (timer >= 10f)
        {
            anim.setBoolIdle2(true);
        }
    }

    public void startScene()
    {
        anim.changeAnim(PS_CharaAnim.E_CHARA_ANIM.APPEAR_UNDER);
    }

    public void changeScene()
    {
        anim.changeAnim(PS_CharaAnim.E_CHARA_ANIM.LETS_GO);
    }

    public void resetTimer()
    {
        timer = 0f;
        anim.setBoolIdle2(false);
    }

    public void pause()
    {
        anim.pauseAnim();
    }

    public void unpause()
    {
        anim.unpauseAnim();
    }
}
