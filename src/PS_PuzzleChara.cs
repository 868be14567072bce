/*
 * Puzzle-scene character. After base setup it is centered, scaled to 65, drawn on the front
 * sorting layer, turned to face right and given the puzzle controller. update counts seconds
 * without input and turns on IsIdle2 at 10. Each reaction method resets that timer and fires one
 * trigger, picked at random where there are alternatives. puzzleClearAnim sets isClear, which
 * stops update for good until init runs again.
 */
using UnityEngine;
using UnityEngine.U2D.Animation;
using static PS_CharaAnim;

public class PS_PuzzleChara : PS_Chara
{
    private float timer = 0f;
    private bool isClear = false;

    public override void init(GameDef.E_CHARA charaType)
    {
        base.init(charaType);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one * 65f;

        timer = 0f;
        isClear = false;

        var list = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var sr in list)
        {
            // Includes inactive children, so parts enabled later are on the front layer too.
            sr.sortingLayerName = LAYER_FRONT_CHARA;
        }
        // Runs before the controller is loaded, so the facing does not depend on animator state.
        changeDir(false);

        anim.loadAnimatorController("Animator_PuzzleChara");
    }

    public override void update()
    {
        // After a clear, or during the tutorial, neither base.update nor the idle timer runs.
        if (isClear) return;
        if (SingletonMono<PS_GameMng>.Instance.IsTutorial) return;

        base.update();
        timer += Time.deltaTime;
        // Sets the bool on every frame past 10 seconds; only resetTimer clears it again.
        if (timer >= 10f)
        {
            anim.setBoolIdle2(true);
        }
    }

    public void pauseAnim()
    {
        anim.pauseAnim();
    }

    public void unpauseAnim()
    {
        anim.unpauseAnim();
    }

    public void resetTimer()
    {
        timer = 0f;
        anim.setBoolIdle2(false);
    }

    public void playHintAnim()
    {
        resetTimer();
        anim.changeAnim(E_CHARA_ANIM.HINT);
    }

    public void playMissAnim()
    {
        resetTimer();

        // The integer Random.Range excludes its upper bound, so rand is 0 or 1 and the default arm
        // is never reached.
        int rand = Random.Range(0, 2);
        E_CHARA_ANIM type = rand switch
        {
            0 => E_CHARA_ANIM.MISS,
            1 => E_CHARA_ANIM.ANGER,
            _ => E_CHARA_ANIM.MISS
        };

        anim.changeAnim(type);
    }

    public void playLineCompAnim()
    {
        resetTimer();

        // rand is 0, 1 or 2, giving each reaction a one-in-three chance.
        int rand = Random.Range(0, 3);
        E_CHARA_ANIM type = rand switch
        {
            0 => E_CHARA_ANIM.LINE_COMP,
            1 => E_CHARA_ANIM.JOY,
            2 => E_CHARA_ANIM.NOD,
            _ => E_CHARA_ANIM.MISS
        };

        anim.changeAnim(type);
    }

    public void puzzleClearAnim()
    {
        // 타이머 OFF
        timer = 0f;
        isClear = true;

        // 클리어 애니메이션 설정
        var type = E_CHARA_ANIM.COMP;
        // Even chance between COMP and HAPPINESS.
        if (Random.Range(0, 2) == 0)
        {
            type = E_CHARA_ANIM.HAPPINESS;
        }

        anim.changeAnim(type);
    }

    /// <summary>
    /// Does not set isClear. Mission counts outside 1 to 3, including 0, play JUMP.
    /// </summary>
    public void resultAnim(int clearMissionCount)
    {
        // 타이머 OFF
        timer = 0f;

        // 클리어 애니메이션 설정
        var type = clearMissionCount switch
        {
            1 => E_CHARA_ANIM.JUMP,
            2 => E_CHARA_ANIM.LINE_COMP_LOOP,
            3 => E_CHARA_ANIM.HAPPINESS,
            _ => E_CHARA_ANIM.JUMP
        };

        anim.changeAnim(type);
    }
}
