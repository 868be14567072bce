/*
 * Character on the play-data screen. It is placed at its parent's origin, faces right (isLeft
 * false), and loads its own controller. setRandomPose picks one of four poses with equal odds.
 */
using UnityEngine;
using static PS_CharaAnim;


/// <summary>
/// アイドルデータ画面に出演するキャラの子クラス
/// </summary>
public class PS_PlayDataChara : PS_Chara
{
    override public void init(GameDef.E_CHARA charaType)
    {
        base.init(charaType);
        transform.localPosition = Vector3.zero;
        changeDir(false);

        // The controller is loaded after base.init has already run anim.init, and init is not
        // called again here.
        anim.loadAnimatorController("Animator_PlayDataChara");
    }

    public void setRandomPose()
    {
        // Random.Range(0, 4) yields only 0 to 3, so the default case is never reached.
        switch (Random.Range(0, 4))
        {
            case 0:
                changeAnim(E_CHARA_ANIM.PLAY_DATA_1);
                break;
            case 1:
                changeAnim(E_CHARA_ANIM.PLAY_DATA_2);
                break;
            case 2:
                changeAnim(E_CHARA_ANIM.PLAY_DATA_3);
                break;
            case 3:
                changeAnim(E_CHARA_ANIM.PLAY_DATA_4);
                break;
            default:
                changeAnim(E_CHARA_ANIM.PLAY_DATA_1);
                break;
        }
    }


}
