/*
 * Shows a wrap-around list of BGM rows in the Settings scene, where the child at index centerIdx
 * of listParent is the selected row. addItem builds the rows and setupInitPos arranges them once.
 * After that, moveList rotates the children by one and moves currentIdx with wrap, so
 * items[currentIdx] and the centre child stay the same item. Keys, mouse buttons and row clicks
 * all end in moveList, or open the music-type window whose answer _onWindowClick turns into a
 * preview or an onSetBgm call. open pauses the Settings scene, and close unpauses it and restores
 * the scene's BGM.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PS_BgmList : MonoBehaviour {

    /// <summary>
    /// Every instantiated row, shuffle rows included, is named after this prefab, and onClick
    /// checks that name.
    /// </summary>
    [SerializeField] GameObject prefMenuItem = null;
    [SerializeField] GameObject prefMenuItemShuffle = null;
    [SerializeField] Transform listParent = null;
    /// <summary>
    /// Child index that holds the selected row; with 5 rows and the default 2, two rows sit above
    /// it and two below.
    /// </summary>
    [SerializeField] int centerIdx = 2;
    [SerializeField] CP_DrawStyle drawStyle = null;

    /// <summary>
    /// Kept in the order the rows were added, so an index here is a list position, while
    /// currentPlayId holds a MusicId.
    /// </summary>
    List<PS_BgmListItem> items = null;
    /// <summary>
    /// Assigned only in init, to LOOP, and used for every preview played as the cursor moves.
    /// </summary>
    MusicPlayerModel.E_MUSIC_TYPE playType;
    /// <summary>
    /// Raised only by the callback given to drawStyle in init and lowered on cancel; update ignores
    /// all input while it is false.
    /// </summary>
    bool canInput = false;

    int currentIdx = 0;
    int currentPlayId = -1;

    public event System.Action<string> onSetBgm;

    /// <summary>
    /// Every drawStyle state except E_OUTED counts as open, so close returns early only once the
    /// list is fully out.
    /// </summary>
    public bool IsOpen {
        get { return drawStyle.getState() != CP_DrawStyle.E_State.E_OUTED; }
    }

    #region PRIVATE

    /// <summary>
    /// Confirms the row at currentIdx for the given type and passes its resource key to onSetBgm.
    /// Shuffle rows skip the lock check. Locked rows accept only LOOP; for any other type they play
    /// the cancel sound and return without raising the event, and the caller then still closes the
    /// list.
    /// </summary>
    void _setBgm(MusicPlayerModel.E_MUSIC_TYPE musicType) {
        var item = items[currentIdx];

        if (item.IsShuffle) {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
            var key = items[currentIdx].getResourceKey(musicType);
            onSetBgm(key);
            return;
        }
        
        if (item.IsLock) {
            if(musicType != MusicPlayerModel.E_MUSIC_TYPE.LOOP) {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
                return;
            }
        }

        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
        var resKey = items[currentIdx].getResourceKey(musicType);
        onSetBgm(resKey);
    }

    /// <summary>
    /// Answer from Win_SelectMusicType: 0 closes only the window and restarts the preview, keeping
    /// the list open; 1, 2 and 3 pick on-vocal, off-vocal and loop; every other case, other windows
    /// included, closes both the window and the list.
    /// </summary>
    void _onWindowClick(GameObject go, int eType) {
        if (go.name == "Win_SelectMusicType") {
            if (eType == 0) {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
                Singleton<GS_WindowMng>.Instance.closeWindow(0);
                items[currentIdx].play(playType);
                return;
            }
            else if (1 == eType) {
                _setBgm(MusicPlayerModel.E_MUSIC_TYPE.ON_VOCAL);
            }
            else if (2 == eType) {
                _setBgm(MusicPlayerModel.E_MUSIC_TYPE.OFF_VOCAL);
            }
            else if (3 == eType) {
                _setBgm(MusicPlayerModel.E_MUSIC_TYPE.LOOP);
            }
        }
        Singleton<GS_WindowMng>.Instance.closeWindow(0);
        this.close();
    }

    #endregion

    /// <summary>
    /// Must run before addItem, which appends to the list created here; resets the selection to
    /// index 0 and hides the list.
    /// </summary>
    public void init() {
        items = new List<PS_BgmListItem>();
        currentIdx = 0;
        currentPlayId = -1;
        canInput = false;

        playType = MusicPlayerModel.E_MUSIC_TYPE.LOOP;
        drawStyle.setEvent(() => { canInput = true; }, null);
        drawStyle.hide();
    }

    public void update() {
        if (!canInput) { return; }

        GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        // A opens the music-type window for the selected MusicId; the choice arrives later in
        // _onWindowClick.
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, inputType)) {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
            var param = new Dictionary<string, string>();
            param.Add("MusicId", getCurrentSelect().MusicId.ToString());
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD,
                "Win_SelectMusicType", param, _onWindowClick);
            return;
        }

        if (GameInput.getCancelKey()) {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
            canInput = false;
            this.close();
            return;
        }

        // Up and mouse forward call moveList(true), which moves the last child to the top so the
        // row above the centre becomes selected.
        if (GameInput.getKeyRepeat(GS_Input.E_KEY.UP, inputType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2) ||
            GameInput.getMousePress(GS_Input.E_MOUSE.FORWARD, GS_Input.E_TYPE.NO1)) {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
            moveList(true);
            return;
        }

        if (GameInput.getKeyRepeat(GS_Input.E_KEY.DOWN, inputType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2) ||
            GameInput.getMousePress(GS_Input.E_MOUSE.BACK, GS_Input.E_TYPE.NO1)) {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
            moveList(false);
            return;
        }
    }

    /// <summary>
    /// Moves one row per unit of difference between the selected MusicId and id, downward when the
    /// selected id is not smaller. It lands on id only when neighbouring rows' ids differ by one in
    /// list order. Example: selected 3 and id 1 give diff 2, so two down moves lower currentIdx by
    /// two.
    /// </summary>
    public void open(int id) {
        drawStyle.startActIn();

        var diff = this.getCurrentSelectId() - id;
        var isDown = diff < 0 ? false : true;

        for (int i = 0; i < Mathf.Abs(diff); i++) {
            moveList(isDown);
        }

        // The centre row is selected and previewed here even when diff is 0 and no move happened.
        var select = listParent.GetChild(centerIdx).GetComponent<PS_BgmListItem>();

        select.select();
        select.play(playType);
        Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>().pause();
    }

    public void close() {
        if (!IsOpen) {
            return;
        }
        // Restores the Settings scene BGM that previews replaced, and undoes the pause set in
        // open.
        drawStyle.startActOut();
        string bgm = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.SETTINGS);
        Singleton<GS_AudioMng>.Instance.playBGM(bgm, true, GS_AudioMng.E_BGM_LOOP_MODE.NONE, .5f, true);
        Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>().unpause();
    }

    /// <summary>
    /// Instantiates a row under listParent, wires its background, frame and arrow buttons, and
    /// appends it to items. This keeps the child count equal to items.Count, which moveList and
    /// setupInitPos rely on.
    /// </summary>
    public void addItem(MusicPlayerModel.MusicData data, int charaId, bool isLock, bool isShuffle = false) {
        GameObject _go = null;

        if (isShuffle) {
            _go = Instantiate<GameObject>(prefMenuItemShuffle);
        }
        else {
            _go = Instantiate<GameObject>(prefMenuItem);
        }

        _go.transform.SetParent(listParent, false);
        _go.name = prefMenuItem.name;

        // Each lambda captures this row's _go, so onClick learns which row was hit.
        _go.transform.Find("Song_OnCursor/OnCursor_NotPlay/BG/DotGrad_Mask_Open/Bg").
             GetComponent<Button>().onClick.AddListener(() => onClick(_go));

        _go.transform.Find("Song_OnCursor/OnCursor_NotPlay/BG/DotGrad_Mask_Open/Frame").
            GetComponent<Button>().onClick.AddListener(() => onClick(_go));

        _go.transform.Find("Song_OnCursor/OnCursor_NotPlay/Img_Cursor/Btn_Up").
            GetComponent<Button>().onClick.AddListener(() => onClick_ArrowUp());

        _go.transform.Find("Song_OnCursor/OnCursor_NotPlay/Img_Cursor/Btn_Down").
            GetComponent<Button>().onClick.AddListener(() => onClick_ArroDown());



        var item = _go.GetComponent<PS_BgmListItem>();

        item.init(data, charaId, isLock, isShuffle);
        items.Add(item);
    }

    /// <summary>
    /// Call once after every addItem: moving the last child to the top centerIdx times puts item 0
    /// at the centre. Example: 5 rows and centerIdx 2 give child order 3,4,0,1,2.
    /// </summary>
    public void setupInitPos() {
        var bottomIdx = items.Count - 1;
        for (int i = 0; i < centerIdx; i++) {
            listParent.GetChild(bottomIdx).SetSiblingIndex(0);
        }
    }

    /// <summary>
    /// Moves currentIdx and the child order by the same step, wrapping at both ends. Example with
    /// order 3,4,0,1,2: isDown takes currentIdx from 0 to -1, which wraps to 4, and moving child 2
    /// to the top gives 2,3,4,0,1 with item 4 at the centre.
    /// </summary>
    public void moveList(bool isDown) {
        currentIdx += isDown ? -1 : 1;

        var maxIdx = items.Count - 1;
        var isUnderMin = currentIdx < 0;
        var isOverMax = currentIdx > maxIdx;

        if (isUnderMin) {
            currentIdx = maxIdx;
        }
        else if (isOverMax) {
            currentIdx = 0;
        }

        // The old centre row is deselected and its icon reset before the rotation; afterwards the
        // new centre row is selected and previewed.
        var current = listParent.GetChild(centerIdx).GetComponent<PS_BgmListItem>();
        current.deselect();
        current.stop();

        if (isDown) {
            listParent.GetChild(maxIdx).SetSiblingIndex(0);
        }
        else {
            listParent.GetChild(0).SetSiblingIndex(maxIdx);
        }

        var next = listParent.GetChild(centerIdx).GetComponent<PS_BgmListItem>();
        next.select();
        next.play(playType);
    }

    public int getCurrentSelectId() {
        return items[currentIdx].MusicId;
    }

    public int getCurrentPlayId() {
        // currentPlayId holds a music id, not an index; -1 means nothing has played.
        if (currentPlayId < 0) { return -1; }

        return items.Where((x) => x.MusicId == currentPlayId).FirstOrDefault().MusicId;
    }

    public PS_BgmListItem getCurrentSelect() {
        return items[currentIdx];
    }

    /// <summary>
    /// Does nothing for a locked row. Otherwise it clears the previous track's icon, plays the row
    /// with this MusicId, resets the icon of every other unlocked row and stores id. Example:
    /// play(5) after play(2) stops row 2, plays row 5 and sets currentPlayId to 5.
    /// </summary>
    public void play(int id, MusicPlayerModel.E_MUSIC_TYPE musicType) {
        
        if (items.Where((x) => x.MusicId == id).FirstOrDefault().IsLock) {
            return;
        }

        if (currentPlayId >= 0) {//直前に再生してた歌の再生をやめる
            items.Where((x) => x.MusicId == currentPlayId).FirstOrDefault().stop();
        }

        for (int i = 0; i < this.items.Count; i++) {
            var item = this.items[i];
            if (item.MusicId == id) {
                item.play(musicType);
                continue;
            }
            if (!item.IsLock) {
                item.setStatusIcon(PS_SongStatusIcon.E_STATUS.NONE);
            }
        }

        currentPlayId = id;
        Debug.Log($"Play ID : {id}");
    }

    /// <summary>
    /// Only resets the status icon of the last row started through play; it changes no audio
    /// itself.
    /// </summary>
    public void stop() {
        if (currentPlayId < 0) { return; }
        items.Where((x) => x.MusicId == currentPlayId).FirstOrDefault().stop();
    }

    /// <summary>
    /// Rows above the centre have a lower sibling index, so a positive diff means down moves.
    /// Example: clicking sibling 0 with centerIdx 2 gives diff 2 and two moveList(true) calls. Only
    /// a click on the centre row opens the music-type window.
    /// </summary>
    public void onClick(GameObject go) {
        if (go.name == "BgmItem") {
            var diff = listParent.GetChild(centerIdx).transform.GetSiblingIndex() - go.transform.GetSiblingIndex();

            if (0 < diff) {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
                for (var i = 0; i < Mathf.Abs(diff); i++) {
                    moveList(true);
                }
                return;
            }
            else if (diff < 0) {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
                for (var i = 0; i < Mathf.Abs(diff); i++) {
                    moveList(false);
                }
                return;
            }

            Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
            var param = new Dictionary<string, string>();
            param.Add("MusicId", getCurrentSelect().MusicId.ToString());
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD,
                "Win_SelectMusicType", param, _onWindowClick);

        }
    }

    /// <summary>
    /// Row arrow buttons; up maps to moveList(true), as the Up key does.
    /// </summary>
    public void onClick_ArrowUp() {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
        moveList(true);
    }
    public void onClick_ArroDown() {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
        moveList (false);
    }
}
