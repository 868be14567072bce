/*
 * Marks a song's singer: setSinger turns off every Icon entry and then turns on the one at index
 * charaId.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_SingerIcon : MonoBehaviour
{
    [System.Serializable]
    public class Icon
    {
        [SerializeField]
        private int charaId;
        public int CharaId { get { return charaId; } }
        [SerializeField]
        private Image iconOpen;
        [SerializeField]
        private Image iconLock;

        public void setOn(bool isOn)
        {
            iconOpen.enabled = isOn;
            iconLock.enabled = isOn;
        }
    }

    [SerializeField]
    private Icon[] icons;

    public void setSinger(int charaId)
    {
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].setOn(false);
        }
        // charaId is used directly as an array index and is not matched against each Icon's
        // CharaId, so entries must be stored in id order.
        icons[charaId].setOn(true);
    }
}
