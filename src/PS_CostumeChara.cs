/*
 * Character used in the costume scene. After the base setup, it moves every child sprite, inactive
 * ones included, to the front sorting layer. It then faces left and loads its own controller.
 * playChangeCostumeAnim picks one of four change animations, never the same one twice in a row.
 */
using UnityEngine;
using static PS_CharaAnim;

/// <summary>
/// コスチュームシーンのみで使うスクリプト
/// </summary>
public class PS_CostumeChara : PS_Chara
{
    private int prevAnimNum;

    override public void init(GameDef.E_CHARA charaType)
    {
        base.init(charaType);
        // Starting at -1 lets the first pick be any of the four.
        prevAnimNum = -1;

        // レイヤーをキャラクターを超えて重なっているオブジェクトの上に表示する
        var sprites = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var item in sprites)
        {
            item.sortingLayerName = LAYER_FRONT_CHARA;
        }

        changeDir(true);

        anim.loadAnimatorController("Animator_CostumeChara");
        // base.init already called anim.init with the earlier controller. It runs again here so
        // the newly loaded controller is set up.
        anim.init();
    }

    public void playChangeCostumeAnim()
    {
        // The int overload of Random.Range excludes the upper bound, so id is 0 to 3. A repeat of
        // the previous id retries recursively, and each retry has a 1 in 4 chance of repeating
        // again.
        int id = Random.Range(0, 4);
        if (prevAnimNum == id)
        {
            playChangeCostumeAnim();
            return;
        }

        switch (id)
        {
            case 0:
                changeAnim(E_CHARA_ANIM.CHANGE_1);
                break;
            case 1:
                changeAnim(E_CHARA_ANIM.CHANGE_2);
                break;
            case 2:
                changeAnim(E_CHARA_ANIM.CHANGE_3);
                break;
            case 3:
                changeAnim(E_CHARA_ANIM.CHANGE_4);
                break;
        }

        prevAnimNum = id;
    }
}
