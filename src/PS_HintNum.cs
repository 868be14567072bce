/*
 * Shows one clue number for a run of paintable blocks and checks whether exactly that many of the
 * run's blocks are painted. PS_Line creates each clue through init, which takes the sprite from an
 * atlas chosen by stage size and tints it. isComplete and complete are then called as block states
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class PS_HintNum : MonoBehaviour
{
    public int Num { get; private set; }   
    public bool ShouldCompleteCheck { get; private set; }
    [SerializeField] private Image imgNum = null;

    private PS_Block[] targetBlocks;



    public void init(int idx,int num,PS_StageSetting settings,PS_Block[] blocks,Transform parent)
    {
        name = string.Format("PaintNum_{0}", idx);
        Num = num;
        targetBlocks = blocks;
        ShouldCompleteCheck = true;

        string atlasKey = "";
        // Stage types below 3 use the 64 atlas and all others use the 32 atlas. The sprite name
        // comes from the number, so num 3 looks up HintNum_3.
        if(settings.Size.StageType<3)
            atlasKey = "Num_Hint_64";
        else
            atlasKey = "Num_Hint_32";

        UnityEngine.U2D.SpriteAtlas atlas = SingletonMono<GS_AddressablesMng>.Instance.getData(atlasKey) as UnityEngine.U2D.SpriteAtlas;
        imgNum.sprite = atlas.GetSprite(string.Format("HintNum_{0}",num));
        imgNum.color = settings.Skin.HintNumColor;
        imgNum.GetComponent<RectTransform>().sizeDelta = new Vector2(settings.Size.HintNumSize, settings.Size.HintNumSize);
        transform.SetParent(parent, false);
    }
    public bool isComplete()
    {
        // The clue is met only when the painted count equals Num exactly. With Num 3, two or four
        // painted blocks both return false. Once it is true, ShouldCompleteCheck stays false, so
        // PS_Line skips this clue on later checks.
        bool isComp = (targetBlocks.Where(x => x.State == PS_BlockData.E_STATE.PAINT).Count() == Num);
        if (isComp)
        {
            ShouldCompleteCheck = false;
        }
        return isComp;
    }
    public void complete()
    {
        // The complete colour comes from the game manager's current stage settings, not from the
        // settings passed to init.
        imgNum.color = SingletonMono<PS_GameMng>.Instance.StageSettings.Skin.CompHintNumColor;
    }
}
