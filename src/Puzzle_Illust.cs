/*
 * Shows the illustration for the last played puzzle and gates progress behind viewing a reward
 * window. Start builds the sprite key, loads it from a sprite atlas and preloads a sound effect.
 * In DRAW, input waits for the "Finish" event passed to execute. The first A press opens the
 * Win_GetItemSp window, and closing it sets isCheckIllust. The next A press invokes selectBtn's
 * onClick once, then disables the button and clears the reference.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// 回答
/// </summary>
public class Puzzle_Illust : GS_PageBase, IGetChildEvent
{
    //=============================================================================
    // サーブドフィールド
    //=============================================================================
    [SerializeField]
    private Button selectBtn;  // ボタン
    [SerializeField]
    private Image imgIllust;  // 図

    public Win_GetItem.E_REWARD_TYPE RewardType;

    ///////////////////////////////////////////////////////////////////
    // 標準メソッド
    ///////////////////////////////////////////////////////////////////
    private bool isEndAnim = false;     // 演出終わりか
    /// <summary>
    /// Becomes true in onWindowClose and switches the A key from opening the window to pressing the
    /// button.
    /// </summary>
    private bool isCheckIllust = false; // イラスト見たかチェック
    private string illustKey;

    protected override void Awake()
    {
        base.Awake();
        isCheckIllust = false;
        isEndAnim = false;
    }

    protected override void Start()
    {
        base.Start();

        illustKey = Singleton<GameData>.Instance.CommonData.getLastPlay();
        // Keeps the text before the first underscore and adds "I_", so a last play of "12_3" gives
        // "I_12"; text with no underscore is used whole.
        illustKey = "I_" + illustKey.Split('_')[0];
        // アイコン画像アセット読み込み
        SingletonMono<GS_AddressablesMng>.Instance.load("PuzzleIcon_Sp");
        // The atlas is fetched right after load, and the sprite is looked up in it by the built
        // key.
        SpriteAtlas atlas = SingletonMono<GS_AddressablesMng>.Instance.getData("PuzzleIcon_Sp") as SpriteAtlas;
        imgIllust.sprite = GX_Sprite.getSprite(atlas, illustKey);

        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_ChangeChara");

        ePhase = E_PHASE.SETUP;
    }

    private void Update()
    {
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
        {
            Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
            return;
        }

        switch (ePhase)
        {
            case E_PHASE.SETUP:
                // Gives selectBtn focus before the entry animation plays.
                selectBtn.Select();
                ePhase = E_PHASE.ACT_IN;
                break;

            case E_PHASE.ACT_IN:
                updateActIn();
                ePhase = E_PHASE.DRAW;
                break;

            case E_PHASE.DRAW:
                // アニメーション演出完了
                if (!isEndAnim)
                {
                    // Input is ignored until execute receives "Finish".
                    break;
                }

                GS_Input.E_TYPE eInputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

                if (GameInput.getKeyDown(GS_Input.E_KEY.A, eInputType))
                {
                    if (!isCheckIllust)
                    {
                        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                        // The window reports its button clicks to onWindowClick and its closing to
                        // onWindowClose.
                        Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD
                            , "Win_GetItemSp"
                            , null
                            , new GS_WindowMng.OnButtonClick(onWindowClick)
                            , new GS_WindowMng.OnCloseWindow(onWindowClose)
                            );
                    }
                    else if (selectBtn != null)
                    {
                        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                        // The button's onClick runs once; clearing selectBtn makes later A presses
                        // do nothing.
                        selectBtn?.onClick?.Invoke();
                        selectBtn.interactable = false;
                        selectBtn = null;
                    }
                }
                break;

            case E_PHASE.ACT_OUT:
                updateActOut();
                ePhase = E_PHASE.HIDE;
                break;

            case E_PHASE.HIDE:
                if (isPartsAnimComplete())
                {
                    // The sound effect loaded in Start is unloaded only when the exit animation
                    // completes.
                    Singleton<GS_AudioMng>.Instance.unloadAudioClip("SE_ChangeChara");
                    ePhase = E_PHASE.NONE;
                }
                break;
        }
    }

    /// <summary>
    /// ウインドボタン
    /// </summary>
    /// <param name="go"></param>
    /// <param name="eType"></param>
    public void onWindowClick(GameObject go, int eType)
    {
        // Only a click whose GameObject is named "Win_GetItemSp" closes the window, which then
        // triggers onWindowClose.
        if (go.name == "Win_GetItemSp")
        {
            Singleton<GS_WindowMng>.Instance.closeWindow(0);
        }
    }

    /// <summary>
    /// ウインドウ閉じる
    /// </summary>
    /// <param name="go"></param>
    public void onWindowClose(GameObject go)
    {
        // Marks the illustration as viewed and returns focus to the button.
        isCheckIllust = true;
        selectBtn.Select();
    }

    public void onClick(GameObject go)
    {
        // Clicks count only in DRAW, so they are ignored during entry and exit.
        if (ePhase != E_PHASE.DRAW)
        {
            return;
        }

        switch (go.name)
        {
            case "Btn_Next":
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                // Asks the current Puzzle scene to move to the special stage select.
                Singleton<GS_SceneMng>.Instance.getCurrentScene<Puzzle>().changeScene(Conf_Game.E_SCENE.STAGE_SELECT_SP);
                break;
        }
    }

    /// <summary>
    /// イベント実行
    /// </summary>
    /// <param name="eventName"></param>
    public void execute(string eventName)
    {
        // Receives named child events; "SE" plays the change sound and "Finish" unlocks input in
        // DRAW.
        switch (eventName)
        {
            case "SE":
                Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeChara", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                break;

            case "Finish":
                isEndAnim = true;
                break;
        }
    }
}
