/*
 * Lets the speaker animation resume where it stopped. stopAnim saves the layer-0 normalized time
 * and then fires Stop, and playAnim restarts the play state from that saved point.
 */
using UnityEngine;

public class PS_Speaker : MonoBehaviour
{
    private const string PLAY = "Speaker@Play";
    private static readonly int STOP = Animator.StringToHash("Stop");

    [SerializeField]
    private Animator animator;

    private float normalizedTime;

    public void init()
    {
        normalizedTime = 0f;
    }

    public void playAnim()
    {
        animator.Play(PLAY, 0, normalizedTime);
    }

    public void stopAnim()
    {
        normalizedTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        animator.SetTrigger(STOP);
    }

    public void setAnimSpeed( float speed )
    {
        animator.SetFloat("Speed", speed);
    }

}
