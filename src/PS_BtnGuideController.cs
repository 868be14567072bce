/*
 * Keeps a set of guide icons. While IsPlayAnim is true, update asks each icon to poll its own
 * keys. reset restarts only the icons that are PS_BtnPuzzleIcon.
 */
using UnityEngine;

/// <summary> パズル：操作ガイドの管理 </summary>
public class PS_BtnGuideController : MonoBehaviour
{

    [SerializeField] private PS_BtnGuideIconBase[] guideIcons;
    public bool IsPlayAnim { get; set; }

    public void init()
    {
        // init leaves polling off, so icons stay still until IsPlayAnim is set.
        IsPlayAnim = false;
    }

    public void update()
    {
        if (!IsPlayAnim)
            return;

        foreach (var guideIcon in guideIcons)
        {
            // Null entries in the inspector array are skipped instead of throwing.
            guideIcon?.checkInput();
        }
    }

    public void reset()
    {
        foreach (var guideIcon in guideIcons)
        {
            // The type test passes over other icon types and null entries alike.
            if (guideIcon is PS_BtnPuzzleIcon)
            {
                var icon = (PS_BtnPuzzleIcon)guideIcon;
                icon.reset();
            }
        }
    }
}
