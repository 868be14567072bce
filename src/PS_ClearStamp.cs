/*
 * Shows a stamp image whose sprite is picked by character type. Its rotation and position are
 * picked from serialized pattern lists by an index built from an integer in the common game data
 * plus a caller's seed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_ClearStamp : MonoBehaviour
{
    [SerializeField] private Image imgStamp = null;
    [SerializeField] private RectTransform rectTransfom = null;

    [SerializeField]
    [EnumIndex(typeof(GameDef.E_CHARA))]
    private Sprite [] spStamps = null;

    [SerializeField]
    private Vector3 [] posPattern = null;

    [SerializeField]
    private float [] rotPattern = null;

    public void setActive(bool isActive)
    {
        imgStamp.enabled = isActive;
    }

    public void changeStampPattern(GameDef.E_CHARA charaType)
    {
        this.imgStamp.sprite = spStamps[(int)charaType];
    }

    public void setPosAndRot (int seedVal)
    {
        int u_head = Singleton<GameData>.Instance.CommonData.getHeadOfUniqueIdToInteger();

        // Rotation and position use the same sum for their index. For example, head 7, seed 3 and
        // four rotations give rotation index 2.
        int rotIdx = (u_head + seedVal) % rotPattern.Length;
        this.rectTransfom. localRotation= Quaternion.Euler(0, 0, rotPattern[rotIdx]);

        int posIdx = (u_head + seedVal) % posPattern.Length;
        this.rectTransfom. anchoredPosition   = posPattern[posIdx];
    }
}
