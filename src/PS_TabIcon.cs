/*
 * Shows a tab's on or off look by switching two child objects in opposite directions.
 */
using UnityEngine;

public class PS_TabIcon : MonoBehaviour
{
    /// <summary>タブオン時</summary>
    [SerializeField] protected GameObject objOn = default;
    /// <summary>タブオフ時</summary>
    [SerializeField] protected GameObject objOff = default;

    /// <summary>
    /// 状態切り替え
    /// </summary>
    /// <param name="isOn"></param>
    public void setState(bool isOn)
    {
        objOn.SetActive(isOn);
        objOff.SetActive(!isOn);
        // A disabled Button ignores clicks, so only the tabs that are off respond to presses.
        GetComponent<UnityEngine.UI.Button>().enabled = !isOn;
    }
}
