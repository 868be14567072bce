/*
 * Shows a song's vocal mode. changeState activates exactly one of the on, off and lock objects,
 * and shows the button icon in every state except LOCK. playKeyAnim fires the Key trigger.
 */
using UnityEngine;

public class PS_VocalSwitch : MonoBehaviour
{
    public enum E_VOCAL_STATE
    {
        ON_VOCAL,
        OFF_VOCAL,
        LOCK
    }

    /// <summary>
    /// The trigger name is hashed once and shared by all instances.
    /// </summary>
    public static readonly int HASH_KEY = Animator.StringToHash("Key");

    [SerializeField]
    private Animator animator;
    [SerializeField]
    private GameObject goOn;
    [SerializeField]
    private GameObject goOff;
    [SerializeField]
    private GameObject goLock;

    [SerializeField]
    private GameObject goBtnIcno;

    /// <summary>
    /// A value outside the three cases changes nothing.
    /// </summary>
    public void changeState(E_VOCAL_STATE state)
    {
        switch (state)
        {
            case E_VOCAL_STATE.ON_VOCAL:
                goOn.SetActive(true);
                goOff.SetActive(false);
                goLock.SetActive(false);
                goBtnIcno.SetActive(true);
                break;
            case E_VOCAL_STATE.OFF_VOCAL:
                goOn.SetActive(false);
                goOff.SetActive(true);
                goLock.SetActive(false);
                goBtnIcno.SetActive(true);
                break;
            case E_VOCAL_STATE.LOCK:
                goOn.SetActive(false);
                goOff.SetActive(false);
                goLock.SetActive(true);
                goBtnIcno.SetActive(false);
                break;
        }
    }

    public void playKeyAnim()
    {
        animator.SetTrigger(HASH_KEY);
    }
}
