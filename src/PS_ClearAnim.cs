/*
 * Shows the stage-clear animation with the stage's answer picture. init resolves the answer sprite
 * and leaves both the image and the animator disabled. playClearAnim later enables the animator
 * and fires the Clear trigger. The result sound and the change to the result page are separate
 * public steps.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class PS_ClearAnim : MonoBehaviour
{
    /// <summary>
    /// Hash of the Clear trigger, computed once so playClearAnim does not hash the string on every
    /// call.
    /// </summary>
    public readonly static int CLEAR = Animator.StringToHash("Clear");

    [SerializeField]
    private Animator animator;
    [SerializeField]
    private Image imgAnswer;

    /// <summary>
    /// 解答アイテムの取得
    /// </summary>
    /// <param name="stageId">ステージのインデックス</param>
    public void init(string stageId)
    {
        string spriteAdrress = "I_" + stageId;
        // Stage Q0_001 loads its answer as a standalone addressable sprite. Every other stage
        // takes the same I_ prefixed name from the icon atlas chosen by the last selected stage
        // character type.
        if (stageId == "Q0_001")
        {
            SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>(spriteAdrress);
            imgAnswer.sprite = SingletonMono<GS_AddressablesMng>.Instance.getData(spriteAdrress) as Sprite;
        }
        else
        {
            string atlasName = GameDef.getStageIconAtlasName(Singleton<GameData>.Instance.LastSelectedStageCharaType);
            SingletonMono<GS_AddressablesMng>.Instance.load(atlasName);
            SpriteAtlas spriteAtlas = SingletonMono<GS_AddressablesMng>.Instance.getData(atlasName) as SpriteAtlas;
            imgAnswer.sprite = GX_Sprite.getSprite(spriteAtlas, spriteAdrress);
        }
        // Both start disabled here, and playClearAnim re-enables only the animator.
        imgAnswer.enabled = false;
        animator.enabled = false;
    }

    /// <summary>
    /// クリアアニメーション
    /// </summary>
    public void playClearAnim()
    {
        animator.enabled = true;
        animator.SetTrigger(CLEAR);
    }

    /// <summary>
    /// リザルトBGM再生
    /// </summary>
    public void playResultSe()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Result", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        // The loop flag is set before playBGM starts the result track.
        Singleton<GS_AudioMng>.Instance.setBgmLoop(true);
        Singleton<GS_AudioMng>.Instance.playBGM(Config.music.ResultBGM, GS_AudioMng.E_BGM_LOOP_MODE.NONE, 3f, true);
    }

    public void onAnimFinish()
    {
        SingletonMono<PS_GameMng>.Instance.changePage(Puzzle.E_PAGE.RESULT);
    }
}
