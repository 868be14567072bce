/*
 * Marks a stage tab as already chosen by putting the same completion sprite on every target image;
 * an empty target array changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_StageTabIcon : MonoBehaviour
{
    /// <summary>ステージ選択済みマークを貼る先</summary>
    [SerializeField] Image[] imgCompTarget = default;
    /// <summary>ステージ選択済みマークSprite</summary>
    [SerializeField] Sprite spComp = default;

    /// <summary>
    /// ステージ選択済みマークを貼る
    /// </summary>
    public void setCompIcon()
    {
        for (int i = 0; i < imgCompTarget.Length; i++)
        {
            imgCompTarget[i].sprite = spComp;
        }
    }
}
