/*
 * Plays a looping clip on a local AudioSource routed to the mixer's BGM group. play starts it only
 * when the global audio manager reports that no BGM is playing.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PS_SubBgm : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;

    public void init( string clipKey )
    {
        SingletonMono<GS_AddressablesMng>.Instance.load("MC_AudioMixer");
        var mixer = SingletonMono<GS_AddressablesMng>.Instance.getData("MC_AudioMixer") as AudioMixer;
        // Takes the first group that matches "BGM", so the mixer needs at least one match.
        var group = mixer.FindMatchingGroups("BGM")[0];

        var clip = Singleton<GS_AudioMng>.Instance.getClip(clipKey);
        audioSource.outputAudioMixerGroup = group;
        audioSource.loop = true;
        audioSource.clip = clip;
        Singleton<GS_AudioMng>.Instance.playBGM(clipKey, GS_AudioMng.E_BGM_LOOP_MODE.NONE, 0.5f, true);
    }

    public void play()
    {
        if (Singleton<GS_AudioMng>.Instance.isPlayBgm())
        {
            return;
        }
        
        audioSource.Play();
    }

    public void stop()
    {
        audioSource.Stop();
    }
}
