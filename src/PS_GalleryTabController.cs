/*
 * Highlights one tab icon and toggles new badges. It addresses icons by a one-based tab number, so
 * tab n is tabIcons[n - 1].
 */
using UnityEngine;

public class PS_GalleryTabController : MonoBehaviour
{
    [SerializeField]
    private PS_GalleryTabIcon[] tabIcons;

    /// <summary>
    /// Clears every icon first so that only one stays highlighted. A number outside 1 to the icon
    /// count throws IndexOutOfRangeException.
    /// </summary>
    public void changeTab(int currentTab)
    {
        for (int i = 0; i < this.tabIcons.Length; i++)
        {
            this.tabIcons[i].setState(false);
        }
        this.tabIcons[currentTab - 1].setState(true);
    }

    public void setActiveNew(int currentTab, bool isNew)
    {
        this.tabIcons[currentTab - 1].setNew(isNew);
    }
}
