/*
 * Shows which playback order is active. setPlayTypeIcon hides every icon and enables the one whose
 * array slot matches the play type, then fires the matching Animator trigger through _playAnim.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_PlayTypeIcon : MonoBehaviour
{

    /// <summary>
    /// Trigger names are hashed once per instance, so SetTrigger receives the int hashes.
    /// </summary>
    private readonly int SEQUENTIAL = Animator.StringToHash("Sequential");
    private readonly int SHUFFLE = Animator.StringToHash("Shuffle");
    private readonly int ONE_REPEAT = Animator.StringToHash("OneRepeat");

    [EnumIndex(typeof(MusicPlayerModel.E_PLAY_TYPE))]
    [SerializeField]
    private Image[] playTypeIcons;

    [SerializeField]
    private Animator animator;

    private void _playAnim(MusicPlayerModel.E_PLAY_TYPE playType)
    {
        // An enum value with no case here fires no trigger, but the icon has already been switched
        // by then.
        switch (playType)
        {
            case MusicPlayerModel.E_PLAY_TYPE.SEQUENTIAL:
                animator.SetTrigger(SEQUENTIAL);
                break;
            case MusicPlayerModel.E_PLAY_TYPE.SHUFFLE:
                animator.SetTrigger(SHUFFLE);
                break;
            case MusicPlayerModel.E_PLAY_TYPE.ONE_REPEAT:
                animator.SetTrigger(ONE_REPEAT);
                break;
        }
    }

    public void setPlayTypeIcon(MusicPlayerModel.E_PLAY_TYPE playType)
    {
        for (int i = 0; i < playTypeIcons.Length; i++)
        {
            playTypeIcons[i].enabled = false;
        }

        // Indexes by the enum's integer value, so the array order must follow the enum's
        // declaration order.
        playTypeIcons[(int)playType].enabled = true;

        _playAnim(playType);
    }
}
