/*
 * Shows one tab's on or off look, and separately its new badge, by activating child objects.
 */
using UnityEngine;

public class PS_GalleryTabIcon : MonoBehaviour
{
    [SerializeField]
    private GameObject objOn;

    [SerializeField]
    private GameObject objOff;

    [SerializeField]
    private GameObject objNew;

    /// <summary>
    /// objOn and objOff always get opposite states, so only one of them is visible.
    /// </summary>
    public void setState(bool isOn)
    {
        this.objOn.SetActive(isOn);
        this.objOff.SetActive(!isOn);
    }

    public void setNew(bool isNew)
    {
        this.objNew.SetActive(isNew);
    }
}
