/*
 * Turns every tab icon off and then the requested one on, and can show or hide the whole row of
 * icons at once.
 */
using UnityEngine;

public class PS_TabController : MonoBehaviour
{
    /// <summary>タブアイコン</summary>
    [SerializeField] PS_TabIcon[] tabIcons = default;

    /// <summary>
    /// タブ切り替え処理
    /// </summary>
    /// <param name="currentTab">表示したいタブの番号（1～）</param>
    public void changeTab(int currentTab)
    {
        // 全てのタブをオフに
        for (int i = 0; i < tabIcons.Length; i++)
        {
            // All tabs go off first, so if currentTab is out of range (numbers start at 1, mapping
            // to index currentTab − 1) none is left on and an IndexOutOfRangeException follows.
            tabIcons[i].setState(false);
        }

        // 渡されたタブ番号のタブをオンに
        tabIcons[currentTab - 1].setState(true);
    }

    /// <summary>
    /// すべてのタブを表示/非表示にする
    /// </summary>
    /// <param name="isActive">表示：[true] / 非表示：[false]</param>
    public void setActiveAll(bool isActive)
    {
        for (int i = 0; i < tabIcons.Length; i++)
        {
            tabIcons[i].gameObject.SetActive(isActive);
        }
    }
}
