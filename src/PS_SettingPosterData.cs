/*
 * Shows a chosen poster's icon and its artist name, looked up by illustration id in the
 * illustration table.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PS_SettingPosterData : MonoBehaviour
{
    [SerializeField] UnityEngine.UI.Image imgIcon;
    [SerializeField] TextMeshProUGUI txtWritter;

    public void setData(string illustId, Sprite icon)
    {
        imgIcon.sprite = icon;
        txtWritter.text = Singleton<GameData>.Instance.IllustTable.getWritter(illustId);
    }
}
