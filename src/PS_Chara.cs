/*
 * Base class for scene characters. init caches the sibling costume, animation and parts
 * components, applies the costume, then initializes the animation. Subclasses override init and
 * update. Both costume methods send the head pattern to the parts controller and leave the
 * character facing left.
 */
using UnityEngine;

/// <summary>
/// アイドル用キャラのスクリプト
/// </summary>
public class PS_Chara : MonoBehaviour
{
    protected GameDef.E_CHARA  charaType        ;       // シーン上での自分のキャラタイプ
    protected PS_CharaAnim  anim                ;       // アニメーションの管理クラス
    protected PS_Costume    costume             ;       // 衣装関連のクラス
    protected PS_PartsController   parts        ;

    /// <summary> 表示順 </summary>
    protected const string LAYER_FRONT_CHARA = "Front_Chara";


    /// <summary>
    /// The components are fetched before changeCostume, which uses both costume and parts.
    /// anim.init runs after the costume has been applied.
    /// </summary>
    public virtual void init(GameDef.E_CHARA charaType) {
        this.charaType = charaType;
        costume = GetComponent<PS_Costume>();
        anim    = GetComponent<PS_CharaAnim>();
        parts = GetComponent<PS_PartsController>();

        changeCostume();
        anim.init();
    }

    public void release() {
        anim.releaseAnimatorController();
    }

    public virtual void update() { }

    public void changeCostume()
    {
        costume.init(charaType);
        parts.changeHiddenParts(costume.HeadPattern);
        // Ends facing left. Subclasses that want another facing call changeDir again after
        // base.init.
        changeDir(true);
    }

    public void changePreviewCostume( U_CHARA previewData)
    {
        // Same steps as changeCostume, but the ids come from previewData instead of the saved
        // costume.
        costume.initPreview(charaType ,previewData);
        parts.changeHiddenParts(costume.HeadPattern);
        changeDir(true);
    }

    public void setAnimSpeed(float speed)
    {
        anim.setAnimSpeed(speed);
    }

    public void changeAnim(PS_CharaAnim.E_CHARA_ANIM animType) {
        anim.changeAnim(animType);
    }

    public void playAnim(string stateName) {
        // Plays at speed 1 from normalized time 0, which is the start of the clip.
        anim.playAnim(stateName, 1f, 0f);
    }

    public void changeDir(bool isLeft)
    {
        costume.changeDir(isLeft);
        // parts is accessed null-conditionally here, so flipping still works when no parts
        // component is attached.
        parts?.changeDir(isLeft);
    }
}
