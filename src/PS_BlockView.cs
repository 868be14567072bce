/*
 * Shows one tile as overlay images on a background: paint, mark, cross and miss, each switched on
 * or off. paint changes the images with an animation trigger and a sound effect. changeImage
 * changes them silently, and both can play the hint animation. init must run first, because it
 * links PS_BlockAnim back to this view and sets the paint and mark colours from the stage skin.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイルの表示制御を行います
/// </summary>
public class PS_BlockView : MonoBehaviour
{
    [SerializeField] private PS_BlockAnim anim = null;

    [SerializeField] private Image imgBg = null;

    [SerializeField] private Image imgPaint = null;

    [SerializeField] private Image imgMark = null;

    [SerializeField] private Image imgCross = null;

    [SerializeField] private Image imgMiss = null;

    public bool CanAnim { get => anim.CanAnim; }

    public void init()
    {
        anim.init(this);

        // Every overlay starts hidden, so a fresh tile shows only its background.
        setEnabledPaint(false);
        setEnabledMark(false);
        setEnabledCross(false);
        setEnabledMiss(false);

        imgPaint.color = PS_GameMng.Instance.StageSettings.Skin.getBlockColor(PS_BlockData.E_STATE.PAINT);
        imgMark.color = PS_GameMng.Instance.StageSettings.Skin.getBlockColor(PS_BlockData.E_STATE.TMP_PAINT);
    }

    public void setBgColor(Color bgColor)
    {
        imgBg.color = bgColor;
    }

    /// <summary>
    /// アニメーションを付けたペイント時の画像更新を行います
    /// </summary>
    /// <param name="state">切り替え状態</param>
    /// <param name="isHint">ヒントで更新をかける時にtrue</param>
    public void paint(PS_BlockData.E_STATE state, bool isHint = false)
    {
        string se = "";
        switch (state)
        {
            case PS_BlockData.E_STATE.NONE:
                se = "SE_Mark";

                // 仮ペイント画像を非表示
                setEnabledMark(false);
                setEnabledMiss(false);
                // Clearing a tile plays the cross fade-out only if the cross was showing.
                playCrossAnim(false);

                break;

            case PS_BlockData.E_STATE.PAINT:
                se = "SE_Paint";

                // A hint paints with the HINT animation instead of PAINT, and the sound effect
                // below is skipped for hints.
                PS_BlockAnim.E_ANIM_TYPE m = isHint ? (PS_BlockAnim.E_ANIM_TYPE.HINT) : (PS_BlockAnim.E_ANIM_TYPE.PAINT);
                setEnabledPaint(true);
                setEnabledMark(false);
                setEnabledCross(false);
                anim.playAnim(m);
                break;

            case PS_BlockData.E_STATE.TMP_PAINT:
                se = "SE_Mark";

                setEnabledMark(true);
                anim.playAnim(PS_BlockAnim.E_ANIM_TYPE.MARK);
                break;

            case PS_BlockData.E_STATE.CROSS:
                se = "SE_Check";
                // With isHint the cross appears at once and the hint animation plays instead of
                // CROSS_ON.
                playCrossAnim(true, isHint);
                setEnabledMark(false);
                break;

            case PS_BlockData.E_STATE.MISS:
                se = "SE_Miss";

                // 仮ペイント画像を非表示
                setEnabledMark(false);

                setEnabledMiss(true);
                anim.playAnim(PS_BlockAnim.E_ANIM_TYPE.MISS);
                break;
        }

        if (isHint == false)
        {
            Singleton<GS_AudioMng>.Instance.playSE(se, GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        }
    }

    /// <summary>
    /// アニメーションを付けない画像更新を行います
    /// </summary>
    public void changeImage(PS_BlockData.E_STATE state, bool isHint = false)
    {
        // Unlike paint, NONE hides the cross at once with no fade, and PAINT leaves the cross
        // image as it was.
        switch (state)
        {
            case PS_BlockData.E_STATE.NONE:
                // 仮ペイント画像を非表示
                setEnabledMark(false);
                setEnabledMiss(false);
                setEnabledCross(false);
                break;

            case PS_BlockData.E_STATE.PAINT:
                setEnabledPaint(true);
                setEnabledMark(false);
                break;

            case PS_BlockData.E_STATE.TMP_PAINT:
                setEnabledMark(true);
                break;

            case PS_BlockData.E_STATE.CROSS:
                setEnabledMark(false);
                setEnabledCross(true);
                break;

            case PS_BlockData.E_STATE.MISS:
                setEnabledMiss(true);
                setEnabledMark(false);
                break;
        }

        // Passing isHint adds the HINT animation on top of the silent image change.
        if (isHint)
        {
            anim.playAnim(PS_BlockAnim.E_ANIM_TYPE.HINT);
        }
    }

    public void playCrossAnim(bool isOn, bool isHint = false)
    {
        // hintで使われた場合
        if (isHint)
        {
            setEnabledCross(isOn);
            anim.playAnim(PS_BlockAnim.E_ANIM_TYPE.HINT);
            return;
        }

        if (isOn)
        {
            setEnabledCross(true);
            anim.playAnim(PS_BlockAnim.E_ANIM_TYPE.CROSS_ON);
        }
        else if (imgCross.enabled)
        {
            anim.playAnim(PS_BlockAnim.E_ANIM_TYPE.CROSS_OFF);
        }
    }

    public void setEnabledPaint(bool enabled)
    {
        imgPaint.enabled = enabled;
    }

    public void setEnabledMark(bool enabled)
    {
        imgMark.enabled = enabled;
    }

    public void setEnabledCross(bool enabled)
    {
        imgCross.enabled = enabled;
    }

    public void setEnabledMiss(bool enabled)
    {
        imgMiss.enabled = enabled;
    }

    public void complete()
    {
        // Uses the COMP_LINE trigger, not PS_BlockAnim.playComp.
        anim.playAnim(PS_BlockAnim.E_ANIM_TYPE.COMP_LINE);
    }

    public void disableAnim()
    {
        // Disables the animator at once, which ends any animation and lets the tile accept input
        // again.
        anim.onEndNoneAnim();
    }
}
