/*
 * Shows one status icon at a time: changeIcon deactivates every object and then activates the one
 * at the status's enum value. goIcons must therefore follow the E_STATUS order.
 */
using UnityEngine;

public class PS_SongStatusIcon : MonoBehaviour
{
    public enum E_STATUS
    {
        NONE,
        LOCK,
        PLAY,
        STOP
    }

    [SerializeField]
    [EnumIndex(typeof(E_STATUS))]
    private GameObject[] goIcons;

    public void init()
    {
        changeIcon(E_STATUS.NONE);
    }

    public void changeIcon( E_STATUS status )
    {
        for (int i = 0; i < goIcons.Length; i++)
        {
            goIcons[i].SetActive(false);
        }

        goIcons[(int)status].SetActive(true);
    }
}
