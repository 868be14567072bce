/*
 * Fills the song details panel: scrolling title, composer, elapsed and total time, a progress
 * slider, the play/stop label and the play-type icon. setSong reads the clip length from the audio
 * manager to set the slider's maximum. setPlayTime then moves the slider in the same unit of
 * seconds.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PS_SongInfo : MonoBehaviour
{
    [SerializeField]
    private PS_TextScroll txtTitle;
    [SerializeField]
    private TextMeshProUGUI txtComposer;
    [SerializeField]
    private Slider slTimer;
    [SerializeField]
    private TextMeshProUGUI txtPlayTime;
    [SerializeField]
    private TextMeshProUGUI txtMaxTime;
    [SerializeField]
    private TextMeshProUGUI txtPlay;

    [SerializeField]
    private PS_PlayTypeIcon playTypeIcon;

    private string _convertPlayTime(float time)
    {
        // Formats seconds as mm:ss and drops fractions, so 125.7 gives 02:05. Minutes do not wrap,
        // so 3725 gives 62:05.
        string minute = ((int)(time / 60)).ToString("00");
        string second = ((int)(time % 60)).ToString("00");

        return minute + ":" + second;
    }

    public void init(MusicPlayerModel.E_PLAY_TYPE playType, MusicPlayerModel.E_MUSIC_TYPE musicType)
    {
        slTimer.value = 0f;
        txtPlayTime.SetText("00:00");
        txtMaxTime.SetText("00:00");
        playTypeIcon.setPlayTypeIcon(playType);
        setPlayStatus(false);
    }

    public void setPlayTime(float playTime)
    {
        txtPlayTime.SetText(_convertPlayTime(playTime));
        slTimer.value = playTime;
    }

    public void setSong(MusicPlayerModel.MusicData data, MusicPlayerModel.E_MUSIC_TYPE musicType)
    {
        // A null song resets every field to placeholders and stops the title scroll. The slider
        // maximum keeps its old value.
        if (data == null)
        {
            txtTitle.init("---", false);
            txtComposer.SetText("---");
            slTimer.value = 0f;
            txtPlayTime.SetText("00:00");
            txtMaxTime.SetText("00:00");
            txtTitle.stopScroll();

            return;
        }

        txtTitle.init(data.Title, false);
        txtComposer.SetText(data.Composer);
        txtPlayTime.SetText(_convertPlayTime(0f));
        var clip = Singleton<GS_AudioMng>.Instance.getClip(data.getKey(musicType));
        var time = clip.length;
        txtMaxTime.SetText(_convertPlayTime(time));

        // maxValue is the clip length in seconds, which matches the seconds that setPlayTime
        // passes to the slider.
        slTimer.maxValue = time;
        slTimer.value = 0f;
        txtTitle.startScroll();
    }

    public void setPlayStatus(bool isPlay)
    {
        if (isPlay)
        {
            txtPlay.GetComponent<CP_LanguageText>().updateLabel("MUSIC_STOP");
        }else
        {
            txtPlay.GetComponent<CP_LanguageText>().updateLabel("MUSIC_PLAY");
        }
    }

    public void setPlayTypeIcon(MusicPlayerModel.E_PLAY_TYPE playType)
    {
        playTypeIcon.setPlayTypeIcon(playType);
    }
}
