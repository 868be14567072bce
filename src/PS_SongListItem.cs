/*
 * One song row in the menu. init stores the song's id, singer and lock flag and builds the row's
 * look from them. _checkLock switches the animator controller, background, vocal switch and status
 * icon between the open and locked sets. The list drives play, stop, setVocalState and
 * setStatusIcon. select and deselect toggle the IsSelect bool, and pause and unpause freeze or
 * resume the cursor animators.
 */
using UnityEngine;
using TMPro;

public class PS_SongListItem : MonoBehaviour
{
    public static readonly string IS_SELECT = "IsSelect";

    public enum E_ITEM_STATE
    {
        OPEN,
        LOCK
    }

    [SerializeField]
    private TextMeshProUGUI txtTitle;
    [SerializeField]
    private TextMeshProUGUI txtComposer;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private PS_SongStatusIcon statusIcon;
    [SerializeField]
    private PS_SingerIcon singerIcon;
    [SerializeField]
    private PS_VocalSwitch vocalSwitch;
    [SerializeField]
    private GameObject bgOpen;
    [SerializeField]
    private GameObject bgLock;
    [SerializeField]
    private TextMeshProUGUI[] txtCost;
    [SerializeField]
    private RuntimeAnimatorController animatorOpen;
    [SerializeField]
    private RuntimeAnimatorController animatorLock;
    [SerializeField]
    private UnityEngine.UI.Image imgPlayFrame;
    [SerializeField]
    private Animator[] animCursor;

    private Music music;

    public bool IsLock { get; private set; }
    public int MusicId { get; private set; }
    public int CharaId { get; private set; }

    private void _setCharaIcon(int charaId)
    {
        singerIcon.setSinger(charaId);
    }

    /// <summary>
    /// openSong calls this method again, so every visual that differs between the locked and open
    /// states must be set in both branches.
    /// </summary>
    private void _checkLock()
    {
        if (IsLock)
        {
            // openSong calls select again after this controller swap.
            animator.runtimeAnimatorController = animatorLock;
            vocalSwitch.changeState(PS_VocalSwitch.E_VOCAL_STATE.LOCK);
            statusIcon.changeIcon(PS_SongStatusIcon.E_STATUS.LOCK);
            _changeBg(E_ITEM_STATE.LOCK);
        }
        else
        {
            animator.runtimeAnimatorController = animatorOpen;
            vocalSwitch.changeState(PS_VocalSwitch.E_VOCAL_STATE.ON_VOCAL);
            statusIcon.changeIcon(PS_SongStatusIcon.E_STATUS.NONE);
            _changeBg(E_ITEM_STATE.OPEN);
        }
    }

    private void _changeBg(E_ITEM_STATE state)
    {
        switch (state)
        {
            case E_ITEM_STATE.OPEN:
                bgOpen.SetActive(true);
                bgLock.SetActive(false);
                break;
            case E_ITEM_STATE.LOCK:
                bgOpen.SetActive(false);
                bgLock.SetActive(true);
                break;
        }
    }


    public void init(MusicPlayerModel.MusicData musicData, int charaId, bool isLock, Music music)
    {
        MusicId = musicData.Id;
        CharaId = charaId;
        IsLock = isLock;
        txtTitle.SetText(musicData.Title);
        txtComposer.SetText(musicData.Composer);
        // The play frame starts hidden. play shows it and stop hides it again.
        imgPlayFrame.enabled = false;
        _setCharaIcon(charaId);
        _checkLock();
        this.music = music;
    }

    public void select()
    {
        animator.SetBool(IS_SELECT, true);
    }

    public void deselect()
    {
        animator.SetBool(IS_SELECT, false);
    }

    /// <summary>
    /// Unlocks the row: it clears IsLock, rebuilds the open visuals and keeps the row highlighted.
    /// It then records the song as open under its MusicId string and saves the music data.
    /// </summary>
    public void openSong()
    {
        IsLock = false;
        _checkLock();
        select();
        Singleton<GameData>.Instance.MusicSaveData.setIsOpen(MusicId.ToString(), true);
        Singleton<GameData>.Instance.saveData(GameData.E_DATA.U_MUSIC);
    }

    public void play(MusicPlayerModel.E_MUSIC_TYPE musicType)
    {
        // A locked row ignores play, so its lock icon and lock switch stay in place.
        if (IsLock)
        {
            return;
        }

        // A music type other than ON_VOCAL or OFF_VOCAL leaves the vocal switch unchanged, but the
        // play icon and frame are still shown.
        if (musicType == MusicPlayerModel.E_MUSIC_TYPE.ON_VOCAL)
        {
            vocalSwitch.changeState(PS_VocalSwitch.E_VOCAL_STATE.ON_VOCAL);
        }
        else if (MusicPlayerModel.E_MUSIC_TYPE.OFF_VOCAL == musicType)
        {
            vocalSwitch.changeState(PS_VocalSwitch.E_VOCAL_STATE.OFF_VOCAL);
        }

        statusIcon.changeIcon(PS_SongStatusIcon.E_STATUS.PLAY);

        imgPlayFrame.enabled = true;
    }

    public void stop()
    {
        statusIcon.changeIcon(PS_SongStatusIcon.E_STATUS.STOP);
        imgPlayFrame.enabled = false;
    }

    public void setVocalState(MusicPlayerModel.E_MUSIC_TYPE state)
    {
        if (state == MusicPlayerModel.E_MUSIC_TYPE.ON_VOCAL)
        {
            vocalSwitch.changeState(PS_VocalSwitch.E_VOCAL_STATE.ON_VOCAL);
        }
        else if (MusicPlayerModel.E_MUSIC_TYPE.OFF_VOCAL == state)
        {
            vocalSwitch.changeState(PS_VocalSwitch.E_VOCAL_STATE.OFF_VOCAL);
        }

        // The key animation fires on every call, even when the type matches neither case above.
        vocalSwitch.playKeyAnim();
    }

    public void setStatusIcon(PS_SongStatusIcon.E_STATUS status)
    {
        statusIcon.changeIcon(status);
    }

    public void setConst(int cost)
    {
        for (int i = 0; i < txtCost.Length; i++)
        {
            txtCost[i].SetText(cost.ToString());
        }
    }

    public void pause()
    {
        // Speed 0 freezes the cursor animators in place, and unpause restores speed 1.
        for (int i = 0; i < animCursor.Length; i++)
        {
            animCursor[i].speed = 0f;
        }
    }

    public void unpause()
    {
        for (int i = 0; i < animCursor.Length; i++)
        {
            animCursor[i].speed = 1f;
        }
    }

    public void onClick(GameObject go)
    {
        music.onClick(go);
    }
}
