/*
 * Menu button that leads to a configured scene and shows outline sprites matching the furniture
 * part beneath it. setUpOutLine builds an asset name from the child PS_RoomParts, loads the 8px
 * and 12px outlines and assigns them. release frees those same two assets, so it relies on
 * setUpOutLine having set assetName first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_MainMenuBtn : MonoBehaviour
{
    [Tooltip("遷移先シーン")][SerializeField] private Conf_Game.E_SCENE transitionScene;
    [SerializeField] private Image outLine_8;
    [SerializeField] private Image outLine_12;

    public Conf_Game.E_SCENE TransitionScene { get { return transitionScene; } }

    private string assetName;

    private const string OUTLINE_PREFIX = "Furniture_{0:00}_OL{1}";

    /// <summary>
    /// OutLineのスプライトを差し替え
    /// </summary>
    public void setUpOutLine()
    {
        PS_RoomParts scr = GetComponentInChildren<PS_RoomParts>();
        int nParts = (int)scr.Parts;
        int nType = scr.Type;

        // Types are grouped in eights: Parts 3 with Type 10 gives (9/8)+1 = 2, so the base name is
        // "Furniture_03_OL2".
        assetName = string.Format(OUTLINE_PREFIX, nParts, ((nType - 1) / 8) + 1);
        SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>(assetName + "_8px");
        SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>(assetName + "_12px");

        Sprite sp8 = SingletonMono<GS_AddressablesMng>.Instance.getData(assetName + "_8px") as Sprite;
        Sprite sp12 = SingletonMono<GS_AddressablesMng>.Instance.getData(assetName + "_12px") as Sprite;

        outLine_8.sprite = sp8;
        outLine_12.sprite = sp12;
    }

    /// <summary>
    /// ボタンを押した時の処理
    /// </summary>
    public void onButtonDown()
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        // Clears the key preset and forces the cursor filter before asking the current MainMenu
        // scene to switch.
        GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.NONE);
        GameInput.forceCursorFilter(true);
        Singleton<GS_SceneMng>.Instance.getCurrentScene<MainMenu>().changeScene(TransitionScene, false);
    }

    public void release()
    {
        SingletonMono<GS_AddressablesMng>.Instance.release(assetName + "_8px");
        SingletonMono<GS_AddressablesMng>.Instance.release(assetName + "_12px");
    }
}
