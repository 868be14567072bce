/*
 * Rebinds keyboard keys for the basic and puzzle actions in the Settings scene through a small
 * state machine. update runs only in the scene's play phase while no window is shown. In SELECT, a
 * keyboard A press invokes the selected button, and onClick then starts EDIT for the clicked key
 * unit. In EDIT, the next keyboard key pressed is written into the first user keycode set and into
 * GameInput, trading places with any action that already used it. EDIT_END refreshes the guides,
 * and EDIT_CANCEL clears the highlight and mask before returning to SELECT. Each state change
 * takes effect on the following update call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class PS_KeyconfigController : MonoBehaviour {
    private enum E_STATE {
        SELECT,
        EDIT,
        EDIT_END,
        EDIT_CANCEL,
    }

    [SerializeField] Settings_Keyconfig.E_TYPE eType = 0;       // タイプ
    [SerializeField] Settings_Keyconfig.E_MENU eMenu = 0;       // メニュー項目
    [SerializeField] Transform cursor = null;                   // カーソル
    [SerializeField] Button btnSelect = null;                   // 選択中のボタン
    E_STATE eEditState = E_STATE.SELECT;                        // キーコンフィグの設定中かどうか
    GS_Input.E_KEY eEditKey = 0;                                // 現在編集中のキー
    /// <summary>
    /// These three record the last swap, meaning the action that lost the pressed key and both key
    /// codes; only the change methods write them.
    /// </summary>
    GS_Input.E_KEY eKeyBefor = 0;                               // 変更前のキー
    Key eCodeBefor = 0;                                         // 変更前のキーのコード
    Key eCodeAfter = 0;                                         // 変更後のキーAのコード
    /// <summary>
    /// Refers to the first entry of GameData's userKeycode, so the field writes below change that
    /// entry.
    /// </summary>
    U_KEYCODE keycode = null;                                   // キーコード
    /// <summary>
    /// Indexed by E_KEY value, so each key unit object sits at its key's position.
    /// </summary>
    [EnumIndex(typeof(GS_Input.E_KEY))][SerializeField] GameObject[] goKeycode = null;
    [SerializeField] GameObject goMask = null;                  // マスク
    /// <summary>
    /// Filled in Awake with inactive children included, so hidden guides are refreshed too.
    /// </summary>
    ControllerGuide[] guides = null;                            // ガイド
    Settings scene = null;                                      // シーン

    // S 選択状態判定
    public bool IS_SELECT {
        get { return eEditState == E_STATE.SELECT; }
    }
    // E 選択状態判定
    #region UNITY_FUNCTION
    // S Awake
    protected void Awake() {
        eEditState = E_STATE.SELECT;
        keycode = Singleton<GameData>.Instance.userKeycode[0];
        scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>();
        // Starts with the mask hidden.
        _setEditMode(null);
        guides = transform.GetComponentsInChildren<ControllerGuide>(true);
    }
    // E Awake

    // S 強制初期化
    protected void Start() {

    }
    // E 強制初期化

    // S 更新
    private void Update() {
    }
    // E 更新
    #endregion UNITY_FUNCTION

    // S キー（ライブ）変更
    void _changeBasic(Key key) {
        // The edited action takes key, and any basic action already bound to key receives the
        // edited action's old key. Example: editing A bound to Z and pressing the key bound to B
        // leaves B on Z and A on that key. If several actions hold key, each gets the old key, and
        // checkKey records the last one checked.
        GS_Input.E_KEY checkKey = 0;        // もしkeyが設定されているキーのコードと一緒だったら
        Key beforaKey = 0;

        switch (eEditKey) {
            case GS_Input.E_KEY.A:      beforaKey = (Key)keycode.A; break;
            case GS_Input.E_KEY.B:      beforaKey = (Key)keycode.B; break;
            case GS_Input.E_KEY.X:      beforaKey = (Key)keycode.X; break;
            case GS_Input.E_KEY.Y:      beforaKey = (Key)keycode.Y; break;
            case GS_Input.E_KEY.L1:     beforaKey = (Key)keycode.L1; break;
            case GS_Input.E_KEY.R1:     beforaKey = (Key)keycode.R1; break;
            case GS_Input.E_KEY.L2:     beforaKey = (Key)keycode.L2; break;
            case GS_Input.E_KEY.R2:     beforaKey = (Key)keycode.R2; break;
            case GS_Input.E_KEY.START:  beforaKey = (Key)keycode.START; break;
        }

        // These run after beforaKey is read, so a match on the edited action itself is overwritten
        // by the switch below, and its binding stays the same.
        if ((int)key == keycode.A)      { checkKey = GS_Input.E_KEY.A;      keycode.A = (int)beforaKey; }
        if ((int)key == keycode.B)      { checkKey = GS_Input.E_KEY.B;      keycode.B = (int)beforaKey; }
        if ((int)key == keycode.X)      { checkKey = GS_Input.E_KEY.X;      keycode.X = (int)beforaKey; }
        if ((int)key == keycode.Y)      { checkKey = GS_Input.E_KEY.Y;      keycode.Y = (int)beforaKey; }
        if ((int)key == keycode.L1)     { checkKey = GS_Input.E_KEY.L1;     keycode.L1 = (int)beforaKey; }
        if ((int)key == keycode.R1)     { checkKey = GS_Input.E_KEY.R1;     keycode.R1 = (int)beforaKey; }
        if ((int)key == keycode.L2)     { checkKey = GS_Input.E_KEY.L2;     keycode.L2 = (int)beforaKey; }
        if ((int)key == keycode.R2)     { checkKey = GS_Input.E_KEY.R2;     keycode.R2 = (int)beforaKey; }
        if ((int)key == keycode.START)  { checkKey = GS_Input.E_KEY.START;  keycode.START = (int)beforaKey; }

        switch (eEditKey) {
            case GS_Input.E_KEY.A:      keycode.A = (int)key; break;
            case GS_Input.E_KEY.B:      keycode.B = (int)key; break;
            case GS_Input.E_KEY.X:      keycode.X = (int)key; break;
            case GS_Input.E_KEY.Y:      keycode.Y = (int)key; break;
            case GS_Input.E_KEY.L1:     keycode.L1 = (int)key; break;
            case GS_Input.E_KEY.R1:     keycode.R1 = (int)key; break;
            case GS_Input.E_KEY.L2:     keycode.L2 = (int)key; break;
            case GS_Input.E_KEY.R2:     keycode.R2 = (int)key; break;
            case GS_Input.E_KEY.START:  keycode.START = (int)key; break;
        }
        Debug.Log("_changeBasic : " + eEditKey.ToString() + " → " + key.ToString()
            + " : " + checkKey.ToString() + " → " + beforaKey.ToString());
        // もし被っていたら一つ前に設定されていたキーのコードを設定し直す
        if (checkKey != GS_Input.E_KEY.NEUTRAL) { GameInput.setKeycode(GS_Input.E_TYPE.NO1, checkKey, beforaKey); }
        GameInput.setKeycode(GS_Input.E_TYPE.NO1, eEditKey, key);

        eKeyBefor = checkKey;
        eCodeBefor = beforaKey;
        eCodeAfter = key;
        // The next update call sees this state and refreshes the guides.
        eEditState = E_STATE.EDIT_END;
    }
    // E キー変更

    // S パズルキー変更
    void _changePazzle(Key key) {
        GS_Input.E_KEY checkKey = 0;
        Key beforaKey = 0;

        switch (eEditKey) {
            case GS_Input.E_KEY.PAINT:  beforaKey = (Key)keycode.PAINT; break;
            case GS_Input.E_KEY.CHECK:  beforaKey = (Key)keycode.CHECK; break;
            case GS_Input.E_KEY.MARK:   beforaKey = (Key)keycode.MARK; break;
            case GS_Input.E_KEY.HINT:   beforaKey = (Key)keycode.HINT; break;
        }

        if ((int)key == keycode.PAINT)  { checkKey = GS_Input.E_KEY.PAINT ; keycode.PAINT = (int)beforaKey; }
        if ((int)key == keycode.CHECK)  { checkKey = GS_Input.E_KEY.CHECK ; keycode.CHECK = (int)beforaKey; }
        if ((int)key == keycode.MARK)   { checkKey = GS_Input.E_KEY.MARK  ; keycode.MARK  = (int)beforaKey; }
        if ((int)key == keycode.HINT)   { checkKey = GS_Input.E_KEY.HINT  ; keycode.HINT  = (int)beforaKey; }

        switch (eEditKey) {
            case GS_Input.E_KEY.PAINT:  keycode.PAINT = (int)key; break;
            case GS_Input.E_KEY.CHECK:  keycode.CHECK = (int)key; break;
            case GS_Input.E_KEY.MARK:   keycode.MARK  = (int)key; break;
            case GS_Input.E_KEY.HINT:   keycode.HINT  = (int)key; break;
        }
        Debug.Log("_changePazzle : " + eEditKey.ToString() + " → " + key.ToString()
            + " : " + checkKey.ToString() + " → " + beforaKey.ToString());
        if(checkKey != GS_Input.E_KEY.NEUTRAL) { GameInput.setKeycode(GS_Input.E_TYPE.NO1, checkKey, beforaKey); }
        GameInput.setKeycode(GS_Input.E_TYPE.NO1, eEditKey, key);

        eKeyBefor = checkKey;
        eCodeBefor = beforaKey;
        eCodeAfter = key;
        eEditState = E_STATE.EDIT_END;
    }
    // E パズルキー変更

    // S 編集モードの設定
    void _setEditMode(GameObject go) {
        RectTransform maskRect = goMask.transform.Find("Mask").GetComponent<RectTransform>();
        goMask.SetActive(go);

        if (go) {
            maskRect.position = go.transform.position;
            maskRect.sizeDelta = go.GetComponent<RectTransform>().sizeDelta + new Vector2(20.0f, 10.0f);
        }
    }
    // E 編集モードの設定

    // S キーコンフィグ更新
    void _updateKeycode() {
        foreach (ControllerGuide guide in guides) { guide.updateGuide(); }
    }
    // E キーコンフィグ更新
    public void update() {
        // Outside the play phase, or while a window is drawn, input is ignored and the state
        // machine does not advance.
        if (!scene.IsPlayPhase) { return; }
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow()) { return; }

        GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        switch (eEditState) {

        // S 処理選択
        case E_STATE.SELECT:
            // Going back to the main menu is allowed while selecting and turned off after a
            // keyboard confirm.
            scene.CanBackToMainMenu = true;

            // 決定
            if (GameInput.getKeyDown(GS_Input.E_KEY.A, inputType)) {
                // Only keyboard input can be rebound; other devices get the cancel sound.
                if (GameInput.KEY_TYPE == GS_Input.E_KEY_TYPE.Keyboard) {
                    Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
                    btnSelect.onClick.Invoke();
                    scene.CanBackToMainMenu = false;
                }
                else { Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true); }
                break;
            }

            // 選択変更
            GameMaster.navigateButtonRepeat(inputType, btnSelect, out Button select);
            if (select != btnSelect) {
                btnSelect = select;
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
                cursor.GetComponent<RectTransform>().sizeDelta = btnSelect.GetComponent<RectTransform>().sizeDelta;
                cursor.position = btnSelect.transform.position;
            }
            break;
        // E 処理選択

        // S 編集処理
        case E_STATE.EDIT:
            // A press reported as SELECT or ESC cancels editing before any key is read, so that
            // press is not bound.
            if (GameInput.getKeyDown(GS_Input.E_KEY.SELECT) || GameInput.getKeyDown(GS_Input.E_KEY.ESC)) {
                eEditState = E_STATE.EDIT_CANCEL;
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
                break;
            }

            // 変更
            Key pushKey = GameInput.getFirstKeycode();
            if (GameInput.KEY_TYPE == GS_Input.E_KEY_TYPE.Keyboard && pushKey != Key.None) {
                switch (eMenu) {
                    case Settings_Keyconfig.E_MENU.E_BASIC: _changeBasic(pushKey); break;
                    case Settings_Keyconfig.E_MENU.E_PUZZLE: _changePazzle(pushKey); break;
                }
            }
            break;
        // E 編集処理

        // S 編集終了
        case E_STATE.EDIT_END:
            // Reached one update after a change; it then passes through EDIT_CANCEL to share its
            // cleanup.
            _updateKeycode();
            GameInput.forceChangeInput();
            eEditState = E_STATE.EDIT_CANCEL;
            break;
        // E 編集終了

        // S 編集中止
        case E_STATE.EDIT_CANCEL:
            // Uses the eEditKey set by the last onClick to remove that unit's highlight.
            goKeycode[(int)eEditKey].GetComponent<PS_ConfigKeyUnit>().setSelect(false);
            _setEditMode(null);
            eEditState = E_STATE.SELECT;
            break;
        // E 編集中止
        }
    }

    #region EVENT
    // S クリック
    public void onClick(GameObject go) {
        // The mask is laid over the parent of the clicked unit, not over the unit itself.
        eEditKey = go.GetComponent<PS_ConfigKeyUnit>().Key;
        eEditState = E_STATE.EDIT;
        goKeycode[(int)eEditKey].GetComponent<PS_ConfigKeyUnit>().setSelect(true);
        _setEditMode(go.transform.parent.gameObject);
    }
    // E クリック

    // S エンター
    public void onEnter(GameObject go, PointerEventData pointer) {
        // Pointer hover moves the selection and cursor the same way keyboard navigation does.
        btnSelect = go.GetComponent<Button>();
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isJudgePlay: true);
        cursor.GetComponent<RectTransform>().sizeDelta = btnSelect.GetComponent<RectTransform>().sizeDelta;
        cursor.position = btnSelect.transform.position;
    }
    // E エンター
    #endregion EVENT
}
