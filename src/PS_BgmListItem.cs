/*
 * One row of the BGM list. init fills the title, composer and singer icon from the music data and
 * shows the open background and animator. The list then drives the row through select and deselect
 * for the cursor animation, and through play and stop for preview audio and the status icon.
 * Shuffle rows ignore play and stop.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PS_BgmListItem : MonoBehaviour {
    
    public enum E_ITEM_STATE {
        OPEN,
        LOCK
    }

    [SerializeField] TextMeshProUGUI txtTitle = null;//曲タイトル
    [SerializeField] TextMeshProUGUI txtComposer = null;//作曲者名
    [SerializeField] Animator animator = null;//カーソル時のアニメーション用
    [SerializeField] PS_SongStatusIcon statusIcon = null;//再生アイコン
    [SerializeField] PS_SingerIcon singerIcon = null;//歌手アイコン
    [SerializeField] Image imgUnOpen = null;//イメージ素材でロックされてない時の背景

    [SerializeField] GameObject bgOpen = null;//背景Open
    [SerializeField] GameObject bgLock = null;// 背景Lock

    [SerializeField] RuntimeAnimatorController animatorOpen = null;
    [SerializeField] RuntimeAnimatorController animatorLock = null;

    MusicPlayerModel.MusicData data;
    RectTransform rect;
    Vector3 moveTarget;

    public bool IsLock { get; private set; }
    public bool IsShuffle { get; private set; }
    public int MusicId { get { return data.Id; } }
    /// <summary>
    /// True while the row sits at moveTarget, which is set only in init from the position at that
    /// moment.
    /// </summary>
    public bool CanMove { get { return this.moveTarget == this.rect.localPosition; } }

    void _setCharaIcon(int charaId) {
        singerIcon.setSinger(charaId);
    }

    /// <summary>
    /// Switches to the open animator controller, clears the status icon and shows the open
    /// background.
    /// </summary>
    void _checkLock() {
        animator.runtimeAnimatorController = animatorOpen;
        statusIcon.changeIcon(PS_SongStatusIcon.E_STATUS.NONE);
        _changeBg(E_ITEM_STATE.OPEN);
    }

    void _changeBg(E_ITEM_STATE state) {
        switch (state) {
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

    public void init(MusicPlayerModel.MusicData musicData, int charaId, bool isLock, bool isShuffle) {
        this.data = musicData;
        // rect must be fetched before moveTarget reads its position.
        this.rect = GetComponent<RectTransform>();
        this.IsLock = isLock;
        this.IsShuffle = isShuffle;
        this.moveTarget = rect.localPosition;

        txtComposer.SetText(musicData.Composer);

        // Shuffle rows keep the title text that comes with their prefab.
        if (!this.IsShuffle) {
            txtTitle.SetText(musicData.Title);
        }

        _setCharaIcon(charaId);
        _checkLock();
    }

    public void select() {
        animator.SetBool("IsSelect", true);
    }

    public void deselect() {
        animator.SetBool("IsSelect", false);
    }

    /// <summary>
    /// Loads the clip for this type with the GAME load type before playing it as BGM, then shows
    /// the play icon.
    /// </summary>
    public void play(MusicPlayerModel.E_MUSIC_TYPE musicType) {
        if (IsShuffle) {
            return;
        }

        string key = data.getKey(musicType);

        Singleton<GS_AudioMng>.Instance.loadAudioClip(key, GS_AudioMng.E_LOAD_TYPE.GAME);
        Singleton<GS_AudioMng>.Instance.playBGM(key, true, GS_AudioMng.E_BGM_LOOP_MODE.NONE, .5f, true);
        statusIcon.changeIcon(PS_SongStatusIcon.E_STATUS.PLAY);
    }

    public void stop() {
        if (IsShuffle) {
            return;
        }

        statusIcon.changeIcon(PS_SongStatusIcon.E_STATUS.NONE);
    }

    /// <summary>
    /// Unlike play and stop, this does not skip shuffle rows.
    /// </summary>
    public void setStatusIcon(PS_SongStatusIcon.E_STATUS status) {
        statusIcon.changeIcon(status);
    }

    public string getResourceKey(MusicPlayerModel.E_MUSIC_TYPE type) {
        return data.getKey(type);
    }
}
