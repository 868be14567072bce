/*
 * Character used in the music scene. playChangeSongAnim plays a random dance clip and remembers
 * its index. pauseSong saves the clip's time and speed, then either switches to IDLE_4 or freezes
 * at speed 0. restartSongAnim resumes the remembered clip at the saved time and speed, so it
 * relies on pauseSong having run first.
 */
using UnityEngine;
using static PS_CharaAnim;

/// <summary>
/// ミュージックシーンのみで使うスクリプト
/// </summary>
public class PS_MusicChara : PS_Chara
{
    /// <summary>
    /// init never sets this, so it starts at the field default of 0. The first pick therefore
    /// cannot be 0, and restartSongAnim before any pick resumes index 0.
    /// </summary>
    private int prevAnimNum;

    private float normalizedTime;
    private float animSpeed;

    private string _getSongAnimName(int typeNum)
    {

        // Indexes 0 to 4 each map to a clip. Any other value, including -1, falls back to the
        // index 0 clip.
        switch (typeNum)
        {
            case 0:
                return "Miku@Scratch";
            case 1:
                return "Miku@HandsUp";
            case 2:
                return "Miku@Listening";
            case 3:
                return "Miku@SwaySide";
            case 4:
                return "Miku@SwayUpDown";
            default:
                return "Miku@Scratch";
        }
    }

    override public void init(GameDef.E_CHARA charaType)
    {
        base.init(charaType);

        normalizedTime = 0f;
        animSpeed = 1f;

        // レイヤーをキャラクターを超えて重なっているオブジェクトの上に表示する
        var sprites = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var item in sprites)
        {
            item.sortingLayerName = LAYER_FRONT_CHARA;
        }

        changeDir(false);

        anim.loadAnimatorController("Animator_MusicChara");

    }

    public void pauseSong(bool isPlaySpeaker)
    {
        // Time and speed are saved before either change below, so the restart resumes where the
        // clip was stopped.
        normalizedTime = anim.getNormalizedTime();
        animSpeed = anim.getAnimSpeed();

        if (isPlaySpeaker)
        {
            anim.changeAnim(E_CHARA_ANIM.IDLE_4);
        }
        else
        {
            // A speed of 0 holds the current pose on the same clip, unlike the branch above, which
            // switches animation.
            anim.setAnimSpeed(0);
        }
    }

    public void restartSongAnim()
    {
        string animName = _getSongAnimName(prevAnimNum);

        anim.playAnim(animName, animSpeed, normalizedTime);
    }

    public void playChangeSongAnim()
    {
        // Random.Range(0, 5) gives 0 to 4, one for each clip name. A repeat of the last index is
        // retried recursively.
        int id = Random.Range(0, 5);
        if (prevAnimNum == id)
        {
            playChangeSongAnim();
            return;
        }

        string animName = _getSongAnimName(id);
        playAnim(animName);

        prevAnimNum = id;
    }

    /// <summary>
    /// These pass straight to the animation component and do not save or restore the song state.
    /// </summary>
    public void pause()
    {
        anim.pauseAnim();
    }

    public void unpause()
    {
        anim.unpauseAnim();
    }
}
