/*
 * Runs the character select screen. Start loads the costume label and sounds, places one pooled
 * walking character for each character type on a shuffled set of layer slots, and points the
 * cursor at the character stored in GameData.ChangeCosChara. Update ticks every character, then
 * steps a phase machine through SETUP, FADE_IN and PLAY; PLAY can switch to HIDE_UI and back, or
 * go on to WAIT_ANIM and FADE_OUT once a scene change is chosen. Pad or keyboard input in PLAY and
 * pointer callbacks from IGetChildEvent both move selectBtn, the cursor and the name text.
 * FADE_OUT returns the characters to the pool, saves common data and asks GameMain for the next
 * scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// キャラクターメニュー
/// </summary>
public class CharaMenu : SceneBase, IGetChildEvent
{
  /// <summary>
  /// Inspector entry pairing the parent transform for one character with the sorting layer that
  /// character's sprites are drawn on.
  /// </summary>
  [Serializable]
  public class LayerAndPos
  {
    /// <summary>レイヤー</summary>
    public enum E_LAYER
    {
      /// <summary>
      /// The values are used as indexes into LAYER_NAME, so their order must match it: BACK gives
      /// "Back_Chara", CENTER gives "Center_Chara" and FRONT gives "Front_Chara".
      /// </summary>
      BACK   = 0, /// <summary>後ろ</summary>
      CENTER = 1, /// <summary>中央</summary>
      FRONT  = 2, /// <summary>前</summary>
    }

    [SerializeField]
    private Transform charaPos;
    [SerializeField]
    private E_LAYER layer;

    private static readonly string[] LAYER_NAME = new string[] {
      "Back_Chara", "Center_Chara", "Front_Chara"
    };

    /// <summary>レイヤー名取得</summary>
    public string getLayerName()
    {
      // A layer value outside 0 to 2 would make this array lookup throw IndexOutOfRangeException.
      return LAYER_NAME[(int)layer];
    }

    /// <summary>キャラ座標取得</summary>
    public Transform CharaPos { get { return charaPos; } }
  }

  /// <summary>フェーズ</summary>
  private enum E_PHASE
  {
    /// <summary>
    /// Update dispatches on the phase, but NONE and MAX have no handler, so once FADE_OUT sets NONE
    /// the phase step does nothing more.
    /// </summary>
    NONE = 0, /// <summary>未設定</summary>
    SETUP,    /// <summary>初期設定</summary>
    FADE_IN,  /// <summary>フェードイン</summary>
    PLAY,     /// <summary>再生</summary>
    HIDE_UI,  /// <summary>UI非表示</summary>
    WAIT_ANIM,/// <summary>アニメの終了待ち</summary>
    FADE_OUT, /// <summary>フェードアウト</summary>
    MAX
  }
  /// <summary> しまうアニメ </summary>
  static readonly int IS_SHOW = Animator.StringToHash("IsShow");
  /// <summary> 切陎r_アニメ </summary>
  static readonly int ARROW_R = Animator.StringToHash("ArrowR");
  /// <summary> 切陎|_アニメ </summary>
  static readonly int ARROW_L = Animator.StringToHash("ArrowL");
  /// <summary> 选择画面表示 </summary>
  static readonly int DISPLAY = Animator.StringToHash("Display");
  /// <summary> 选择画面非表示 </summary>
  static readonly int HIDE = Animator.StringToHash("Hide");
  /// <summary> btamun row </summary>
  static readonly int PUSH_BTN = Animator.StringToHash("PushBtn");

  /// <summary>キャラボタン2</summary>
  [SerializeField]
  private PS_BtnChangeChara[] charaBtns;

  /// <summary> 层的名称，位置座標 </summary>
  [SerializeField]
  private LayerAndPos[] charaPos;

  /// <summary>スポットライト生成</summary>
  [SerializeField]
  private PS_SpotLight spotLight;

  /// <summary>カーソル</summary>
  [SerializeField]
  private Transform goCursorChara;

  /// <summary>名前テキスト</summary>
  [SerializeField]
  private TextMeshProUGUI txtName;

  /// <summary>UIアニメ</summary>
  [SerializeField]
  private Animator animUI;

  /// <summary>矢印アニメ</summary>
  [SerializeField]
  private Animator animArrow;

  /// <summary>カーソルアニメ</summary>
  [SerializeField]
  private Animator animCursor;

  /// <summary>アニメーション終了待ち時間</summary>
  [SerializeField]
  private float waitAnimTime;

  /// <summary>
  /// Button guide set up in Start and updated every frame; its IsPlayAnim flag is turned on when
  /// PLAY begins and off again when a scene change starts.
  /// </summary>
  [SerializeField]
  private PS_BtnGuideController btnGuideController;

  /// <summary>キャラ生成</summary>
  private List<PS_WalkChara> charaList;
  /// <summary>BGM</summary>
  private string bgmKey;


  /// <summary>ポインタがあるゲームオブジェクト</summary>
  private GameObject pointerEnter;

  /// <summary>UIの非表示/表示の入力が可能</summary>
  private bool canInputHideUi;

  /// <summary>フェーズ</summary>
  private E_PHASE ePhase;
  /// <summary>次のシーン</summary>
  private Conf_Game.E_SCENE eNextScene;

  /// <summary> 选择的按键 </summary>
  private Button selectBtn;

  /// <summary>
  /// 初期化
  /// </summary>
  private void Awake()
  {
    setup();
    setBgCanvas();
    setUiCanvas();

    // eNextScene starts as this scene and is only replaced by _changeScene.
    ePhase = E_PHASE.SETUP;
    eNextScene = Conf_Game.E_SCENE.CHARA_MENU;
    // Hiding or showing the UI stays blocked until execute sets this flag; each toggle then clears
    // it again.
    canInputHideUi = false;

    // Created in Awake because Start fills it and Update reads it from the first frame.
    charaList = new List<PS_WalkChara>();

    bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.CHARA_MENU);
  }

  private void Start()
  {
    //Label読み込み
    GS_AddressablesMng addrMng = SingletonMono<GS_AddressablesMng>.Instance;
    // The label stays loaded while on this screen and is released in _updateFadeOut only when
    // heading to the main menu, so it remains loaded when moving on to the costume scene.
    addrMng.loadLabel("Costume");
    // BGM 読み込み
    Singleton<GS_AudioMng>.Instance.loadAudioClip(bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME);

    // SE 読み込み
    Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_ChangeChara", GS_AudioMng.E_LOAD_TYPE.GAME);
    Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_ChangeCostume", GS_AudioMng.E_LOAD_TYPE.GAME);

    // ChangeCosChara decides where the cursor starts; the character actually chosen comes
    // separately from CommonData.getSelectCharacter, and the two may differ.
    GameDef.E_CHARA selectedChara = Singleton<GameData>.Instance.ChangeCosChara;

    // キャラ生成
    _generateChara(selectedChara);

    // どちらのキャラを選んだか
    _setSelectChara(Singleton<GameData>.Instance.CommonData.getSelectCharacter());


    // Characters are looked up as charaList[(int)chara - 1], which ties list order to enum order;
    // parenting with worldPositionStays true places the cursor at the character and lets it follow
    // as the character moves.
    Transform selectedCharaTransform = charaList[((int)selectedChara) - 1].transform;
    goCursorChara.position = selectedCharaTransform.position;
    goCursorChara.SetParent(selectedCharaTransform, true);
        
    btnGuideController.init();
  }

  /// <summary>
  /// 更新
  /// </summary>
  private void Update()
  {
    // The guide and the characters update every frame, even on frames where the phase step below
    // is skipped.
    btnGuideController.update();
    //キャラの状態更新
    if (charaList.Count != 0)
    {
      for (int i = 0; i < charaList.Count; ++i)
      {
        charaList[i].update();
      }
    }
    // Phase logic waits while layer 0 of the UI animator is blending between states, so input is
    // ignored until a hide or show transition settles.
    if (animUI.IsInTransition(0)) return;

    switch (ePhase)
    {
    case E_PHASE.SETUP:
      _updateSetup();
      break;

    case E_PHASE.FADE_IN:
      _updateFadeIn();
      break;

    case E_PHASE.PLAY:
      _updatePlay();
      break;

    case E_PHASE.HIDE_UI:
      _updateHideUI();
      break;

    case E_PHASE.WAIT_ANIM:
      _updateWaitAnim();
      break;

    case E_PHASE.FADE_OUT:
      _updateFadeOut();
      break;
    }

    // Selecting selectBtn every frame keeps event-system focus on it; this is skipped while a
    // window is drawn so the window keeps focus.
    if (selectBtn && !Singleton<GS_WindowMng>.Instance.isDrawWindow())
    {
      selectBtn.Select();
    }
  }

  /// <summary>
  /// 初期化
  /// </summary>
  private void _updateSetup()
  {
    // 切陎E・ ECの場合、直接このシーンから移行してきた場合はcostumeシーンにいたキャラを2Pに 
    GameDef.E_CHARA selectedChara     = Singleton<GameData>.Instance.ChangeCosChara;
    // The previous scene is compared against a literal path here, whereas _updateFadeIn compares
    // against Conf_Game.SceneName.
    bool isCostumeScene = (Singleton<GS_SceneMng>.Instance.getPrevSceneName() == "Scene/Costume");
    // スタート時のアニメー 
    for (int i = 0; i < charaList.Count; ++i)
    {
      // Only the selected character plays the start animation with isBack true, unless the
      // previous scene was the costume scene, in which case every character gets false.
      bool isBack = (i == ((int)selectedChara) - 1);
      if (isCostumeScene) isBack = false; // costume scene からの移行時は強制的に前极E
      charaList[i].playSceneStartAnim(false, isBack);
    }

    // Focus is set on the selected button before the fade begins; FADE_IN then polls the fade
    // manager until the fade ends.
    selectBtn = charaBtns[((int)selectedChara) - 1].GetComponent<Button>();
    selectBtn.Select();

    _changeNameText(selectedChara);
        
    SingletonMono<GS_FadeMng>.Instance.startFadeIn();
    ePhase = E_PHASE.FADE_IN;
  }

  /// <summary>
  /// フェードイン処琁E
  /// </summary>
  private void _updateFadeIn()
  {
    if (SingletonMono<GS_FadeMng>.Instance.isFade()) return;

    // The BGM starts only when the previous scene is the main menu; after any other scene it is
    // left as it is.
    if (Conf_Game.SceneName[(int)Conf_Game.E_SCENE.MAIN_MENU] == Singleton<GS_SceneMng>.Instance.getPrevSceneName())
    {
      Singleton<GS_AudioMng>.Instance.playBGM(bgmKey, true, GS_AudioMng.E_BGM_LOOP_MODE.NONE, 1.0f);
    }
    btnGuideController.IsPlayAnim = true;
    ePhase = E_PHASE.PLAY;
  }

  /// <summary>
  /// 移行可能状態
  /// </summary>
  private void _updatePlay()
  {
    // All keys are read from player one's current input type.
    GS_Input.E_TYPE input = GameInput.getInputType(GS_Input.E_TYPE.NO1);

    //  快捷鍵の確認
    if (GameInput.getKeyDown(GS_Input.E_KEY.A, input))
    {
      // The else-if chain handles at most one action per frame, in this priority: A, X, cancel,
      // SELECT, and finally directional navigation.
      _changeCharacter();
    }
    else if (GameInput.getKeyDown(GS_Input.E_KEY.X, input))
    {
      _changeCostumeScene();
    }
    else if (GameInput.getCancelKey())
    {
      _backToMainMenu();
    }
    else if (GameInput.getKeyDown(GS_Input.E_KEY.SELECT, input))
    {
      _hideUI();
    }
    else
    {
      Button nextBtn;
      // Returns the direction key pressed together with the button to move to; when nextBtn is
      // still selectBtn nothing changed, so no sound or animation plays.
      GS_Input.E_KEY arrowKey = GameMaster.navigateButtonRepeat(input, selectBtn, out nextBtn);
      if (nextBtn != selectBtn)
      {
        selectBtn = nextBtn;

        // カーソルを選んでいるキャラの位置へ表示する
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        GameDef.E_CHARA selectedChara = selectBtn.GetComponent<PS_BtnChangeChara>().CharaType;
        Transform selectedCharaTransform = charaList[((int)selectedChara) - 1].transform;
        goCursorChara.position = selectedCharaTransform.position;
        goCursorChara.SetParent(selectedCharaTransform, true);

        _playDisplayAnim();
        _playArrowAnim(arrowKey);

        _changeNameText(selectedChara);
      }
    }
  }

  /// <summary>
  /// UIが非表示状態
  /// </summary>
  private void _updateHideUI()
  {
    // Any key from player one asks to show the UI, but _showUI returns at once until execute has
    // set canInputHideUi again.
    if (GameInput.getAnyKeyDown(GameInput.getInputType(GS_Input.E_TYPE.NO1)))
    {
      _showUI();
    }
  }

  /// <summary>
  /// アニメーション終了待ち
  /// </summary>
  private void _updateWaitAnim()
  {
    // Counts the Inspector value down by frame time; for example, 1.5 seconds at 60 fps reaches
    // zero after about 90 frames.
    waitAnimTime -= Time.deltaTime;

    if (0.0f >= waitAnimTime)
    {
      // BGM fades out over one second while the screen fade starts in the same frame.
      Singleton<GS_AudioMng>.Instance.stopBGM(1.0f);

      // 主画面に戻る
      ePhase = E_PHASE.FADE_OUT;
      SingletonMono<GS_FadeMng>.Instance.startFadeOut();
    }
  }

  /// <summary>
  /// フェードアウト処理
  /// </summary>
  private void _updateFadeOut()
  {
    if (SingletonMono<GS_FadeMng>.Instance.isFade()) return;

    // Detaches the cursor first; otherwise it would still be a child of a character object that is
    // handed back to the pool below.
    goCursorChara.transform.SetParent(null);

    // キャラ削除
    for (int i = 0; i < charaList.Count; ++i)
    {
      charaList[i].release();
      // Removes the PS_WalkChara component added in _generateChara so the pooled object does not
      // keep it; Destroy is deferred, so gameObject is still readable on the next line.
      Destroy(charaList[i]);
      SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(charaList[i].gameObject);
      charaList[i] = null;
    }
    charaList.Clear();
    // Writes only the U_COMMON block of save data.
    Singleton<GameData>.Instance.saveData(new[] { GameData.E_DATA.U_COMMON });
    // Assets are released only on the way back to the main menu; they stay loaded for the costume
    // scene.
    if (eNextScene == Conf_Game.E_SCENE.MAIN_MENU)
    {
      GS_AddressablesMng addrMng = SingletonMono<GS_AddressablesMng>.Instance;
      addrMng.releaseLabel("Costume");

      Singleton<GS_AudioMng>.Instance.unloadAudioClip("SE_ChangeChara");
      Singleton<GS_AudioMng>.Instance.unloadAudioClip("SE_ChangeCostume");
      Singleton<GS_AudioMng>.Instance.unloadAudioClip(bgmKey);
      bgmKey = null;
    }
    Singleton<GameMain>.Instance.changeScene(eNextScene);
    ePhase = E_PHASE.NONE;
  }

  /// <summary>
  /// キャラ生成
  /// </summary>
  /// <param name="selectedChara">選択中のキャラ</param>
  private void _generateChara(GameDef.E_CHARA selectedChara)
  {
    // 层の順序を入れ替え
    charaPos = charaPos.OrderBy(x => System.Guid.NewGuid()).ToArray();

    List<string> layerNames = new List<string>();
    int idx = 0;
    // Walks the character enum from MIKU up to MAX with idx counting from 0 in step, so charaBtns
    // and charaPos each need at least one entry per character.
    for (GameDef.E_CHARA i = GameDef.E_CHARA.MIKU; i < GameDef.E_CHARA.MAX; ++i)
    {
      // Each button's press event is routed to _onChangeSelectChara.
      charaBtns[idx].onButtonDown += _onChangeSelectChara;

      if (i == selectedChara) // 选择中角色
      {
        selectBtn = charaBtns[idx].GetComponent<Button>();
        charaBtns[idx].GetComponent<Button>().Select();
      }


      // Because charaPos was shuffled, each character lands on a random slot and layer on every
      // visit.
      LayerAndPos selectLayer = charaPos[idx];
      string key = GameDef.getCharaPrefabKey(i);
      GameObject prefab = (SingletonMono<GS_AddressablesMng>.Instance.getData(key) as GameObject);
      GameObject goChara = SingletonMono<GS_ObjectPool>.Instance.getGameObject(prefab);
      goChara.transform.SetParent(selectLayer.CharaPos, false);
      goChara.transform.localScale = Vector3.one * 40.0f;

      PS_WalkChara chara = goChara.AddComponent<PS_WalkChara>();
      // The second argument alternates with idx: true for 0, 2 and 4, false for 1, 3 and 5.
      chara.init(i, (idx % 2) == 0, 150.0f, 30.0f);
      charaList.Add(chara);

      string layerName = selectLayer.getLayerName();
      _changeLayer(goChara, layerName);
      layerNames.Add(layerName);

      ++idx;
    }
    // The spotlight receives the layer names in character order, matching charaList.
    spotLight.init(layerNames.ToArray());
  }

  /// <summary>
  /// レイヤー名変更
  /// </summary>
  /// <param name="goChara">キャラゲームオブジェクト</param>
  /// <param name="layerName">レイヤー名</param>
  private void _changeLayer(GameObject goChara, string layerName)
  {
    // Passing true also includes inactive children, so sprites that are hidden now are moved to
    // the layer as well.
    SpriteRenderer[] spriteRenderers = goChara.GetComponentsInChildren<SpriteRenderer>(true);
    foreach (var sr in spriteRenderers)
    {
      sr.sortingLayerName = layerName;
    }
  }

  /// <summary>
  /// 選択キャラ変更処理
  /// </summary>
  /// <param name="selectChara">選択したキャラ</param>
  private void _onChangeSelectChara(GameDef.E_CHARA selectChara)
  {
    _setSelectChara(selectChara);
    // スポットライトも変更
    spotLight.lightUpTarget(charaList[((int)selectChara) - 1].transform.position, selectChara);

    SingletonMono<GS_FadeMng>.Instance.setTransitionTex(selectChara);
  }

  /// <summary>
  /// キャラ選択処理
  /// </summary>
  /// <param name="selectChara">選択したキャラ</param>
  private void _setSelectChara(GameDef.E_CHARA selectChara)
  {
    // Loops over charaBtns but indexes charaList with the same i, so both must have the same
    // length and order.
    for (int i = 0; i < charaBtns.Length; ++i)
    {
      if (i == (((int)selectChara) - 1)) //選択キャラ
      {
        // キャラアニメ再生
        charaList[i].playChangeCharaAnim();
      }
      else
      {
        // Clears the check on every other button; the selected button's check is not touched here.
        charaBtns[i].setActiveCheck(false);
      }
    }
  }

  /// <summary>
  /// キャラ名生成
  /// </summary>
  /// <param name="selectedChara">キャラ</param>
  private void _changeNameText(GameDef.E_CHARA selectedChara)
  {
    // Character types without a case get an empty name.
    string name;
    switch (selectedChara)
    {
    case GameDef.E_CHARA.MIKU:
      name = Singleton<GameData>.Instance.getLabel("NAME_MIKU");
      break;

    case GameDef.E_CHARA.RIN:
      name = Singleton<GameData>.Instance.getLabel("NAME_RIN");
      break;

    case GameDef.E_CHARA.LEN:
      name = Singleton<GameData>.Instance.getLabel("NAME_LEN");
      break;

    case GameDef.E_CHARA.LUKA:
      name = Singleton<GameData>.Instance.getLabel("NAME_LUKA");
      break;

    case GameDef.E_CHARA.MEIKO:
      name = Singleton<GameData>.Instance.getLabel("NAME_MEIKO");
      break;

    case GameDef.E_CHARA.KAITO:
      name = Singleton<GameData>.Instance.getLabel("NAME_KAITO");
      break;

    default:
      name = "";
      break;
    }

    txtName.text = name;
  }

  /// <summary>
  /// 左右に選択している時のアニメ
  /// </summary>
  /// <param name="key">押された方向キー</param>
  private void _playArrowAnim(GS_Input.E_KEY key)
  {
    // Keys other than LEFT and RIGHT, such as UP or DOWN, trigger no arrow animation.
    if (key == GS_Input.E_KEY.LEFT) animArrow.SetTrigger(ARROW_L);
    else if (key == GS_Input.E_KEY.RIGHT) animArrow.SetTrigger(ARROW_R);
  }

  /// <summary>
  /// 選択状態のアニメ
  /// </summary>
  private void _playDisplayAnim()
  {
    animCursor.SetTrigger(DISPLAY);
  }

  /// <summary>
  /// 変更ボタンを押した時
  /// </summary>
  private void _changeCharacter()
  {
    // キャラ再生中は変更不可
    if (spotLight.IsPlaying) return;

    // Invokes the button's onClick rather than calling a handler directly, so the same listeners
    // run as for a real click.
    if (selectBtn)
    {
      selectBtn.onClick?.Invoke();
    }
  }

  /// <summary>
  /// 着せ替え画面へボタン
  /// </summary>
  private void _changeCostumeScene()
  {
    if (selectBtn)
    {
      Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
      _playPushBtnAnim();
      // Stored before _changeScene, which reads it to choose the character that plays the leaving
      // animation.
      Singleton<GameData>.Instance.ChangeCosChara = selectBtn.GetComponent<PS_BtnChangeChara>().CharaType;
      _changeScene(Conf_Game.E_SCENE.COSTUME);
    }
  }

  /// <summary>
  /// メインメニューに戻る
  /// </summary>
  private void _backToMainMenu()
  {
    Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
    _changeScene(Conf_Game.E_SCENE.MAIN_MENU);
  }

  /// <summary>
  /// ボタン押下時のアニメ
  /// </summary>
  private void _playPushBtnAnim()
  {
    animCursor.SetTrigger(PUSH_BTN);
  }

  /// <summary>
  /// UIを隠す
  /// </summary>
  private void _hideUI()
  {
    // Consumes the flag, so another toggle needs a new execute call first.
    if (!canInputHideUi) return;

    canInputHideUi = false;
    Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

    ePhase = E_PHASE.HIDE_UI;
    // UI hiding runs through the animator, so Update skips phase logic until the transition ends.
    animUI.SetBool(IS_SHOW, false);
    animCursor.SetTrigger(HIDE);
    goCursorChara.gameObject.SetActive(false);
  }

  /// <summary>
  /// UIを見せる
  /// </summary>
  private void _showUI()
  {
    // Same gate as _hideUI; the flag is set again only by execute.
    if (!canInputHideUi) return;

    canInputHideUi = false;
    Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

    ePhase = E_PHASE.PLAY;
    animUI.SetBool(IS_SHOW, true);
    animCursor.SetTrigger(DISPLAY);
    goCursorChara.gameObject.SetActive(true);
  }

  /// <summary>
  /// シーン遷移
  /// </summary>
  /// <param name="nextScene">次シーン</param>
  private void _changeScene(Conf_Game.E_SCENE nextScene)
  {
    // Leaving for the costume scene animates ChangeCosChara; returning to the main menu animates
    // the character saved in CommonData.
    GameDef.E_CHARA selectedChara = Singleton<GameData>.Instance.ChangeCosChara;
    if (nextScene == Conf_Game.E_SCENE.MAIN_MENU)
    {
      selectedChara = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
    }
    // Changes the key preset and cursor filter before the phase becomes WAIT_ANIM.
    GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.NONE);
    GameInput.forceCursorFilter(true);
    charaList[((int)selectedChara) - 1].playChangeSceneAnim(nextScene);
    btnGuideController.IsPlayAnim = false;

    eNextScene = nextScene;
    // WAIT_ANIM then runs the waitAnimTime countdown before fading out.
    ePhase = E_PHASE.WAIT_ANIM;
  }

  #region IGetChildEvent

  /// <summary>
  /// コールバック
  /// </summary>
  /// <param name="eventName">イベント名</param>
  public void execute(string eventName)
  {
    // Every event name enables the hide/show toggle; eventName itself is not read.
    canInputHideUi = true;
  }
  /// <summary>
  /// select的角色
  /// </summary>
  /// <param name="go">按键</param>
  private void _setSelectChara(GameObject go)
  {
    // Returns early when the button is already selected, so re-entering the same button does not
    // replay the sound.
    if (selectBtn == go.GetComponent<Button>()) return;

    selectBtn = go.GetComponent<Button>();

    // カーソルを選んでいるキャラの位置へ表示する
    GameDef.E_CHARA selectedChara = selectBtn.GetComponent<PS_BtnChangeChara>().CharaType;
    Transform selectedCharaTransform = charaList[((int)selectedChara) - 1].transform;
    goCursorChara.position = selectedCharaTransform.position;
    goCursorChara.SetParent(selectedCharaTransform, true);
    _playDisplayAnim();

    _changeNameText(selectedChara);
    Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
  }

  /// <summary>
  /// クリック
  /// </summary>
  /// <param name="go">ポインタがあるゲームオブジェクト</param>
  public void onClick(GameObject go)
  {
    // Every click is ignored while the spotlight is playing.
    if (spotLight.IsPlaying)
    {
      return;
    }

    // キャラ状態管理
    switch (go.name)
    {
    // These names must match the child GameObject names exactly for clicks to be recognised.
    case "Btn_Miku":
    case "Btn_Rin":
    case "Btn_Len":
    case "Btn_Luka":
    case "Btn_Meiko":
    case "Btn_Kaito":
      go.GetComponent<PS_BtnChangeChara>().onButton();
      break;

    case "HideUI":
      _hideUI();
      break;

    case "Back":
      _backToMainMenu();
      break;

    case "Decision":
      _changeCharacter();
      break;

    // Same steps as _changeCostumeScene.
    case "CharaCursor":
      Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
      _playPushBtnAnim();
      Singleton<GameData>.Instance.ChangeCosChara = selectBtn.GetComponent<PS_BtnChangeChara>().CharaType;
      _changeScene(Conf_Game.E_SCENE.COSTUME);
      break;

    case "Arrow_L":
      // Moves to the left neighbour in the button's navigation settings; ?. yields null when no
      // neighbour is set.
      selectBtn = selectBtn.navigation.selectOnLeft?.gameObject.GetComponent<Button>();
      Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

      // カーソルを選んでいるキャラの位置へ表示する
      GameDef.E_CHARA selectedChara = selectBtn.GetComponent<PS_BtnChangeChara>().CharaType;
      Transform selectedCharaTransform = charaList[((int)selectedChara) - 1].transform;
      goCursorChara.position = selectedCharaTransform.position;
      goCursorChara.SetParent(selectedCharaTransform, true);

      _playDisplayAnim();
      _playArrowAnim(GS_Input.E_KEY.LEFT);

      _changeNameText(selectedChara);
      break;

    case "Arrow_R":
      // Right-hand counterpart of the Arrow_L case, following selectOnRight.
      selectBtn = selectBtn.navigation.selectOnRight?.gameObject.GetComponent<Button>();
      Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);

      // カーソルを選んでいるキャラの位置へ表示する
      GameDef.E_CHARA selectedChara2 = selectBtn.GetComponent<PS_BtnChangeChara>().CharaType;
      Transform selectedCharaTransform2 = charaList[((int)selectedChara2) - 1].transform;
      goCursorChara.position = selectedCharaTransform2.position;
      goCursorChara.SetParent(selectedCharaTransform2, true);

      _playDisplayAnim();
      _playArrowAnim(GS_Input.E_KEY.RIGHT);

      _changeNameText(selectedChara2);
      break;

    default:
      break;
    }
  }
  /// <summary>
  /// ポインタが進入
  /// </summary>
  /// <param name="go">ポインタがあるゲームオブジェクト</param>
  /// <param name="eventData">ポインタの情報</param>
  public void onEnter(GameObject go, PointerEventData eventData)
  {
    // Remembered so onPointerUp can tell which button the pointer was released over.
    pointerEnter = go;

    // If the pointer enters while a press is in progress, the pending click is cancelled and the
    // selection is left as it is.
    if (null != eventData.pointerClick)
    {
      eventData.eligibleForClick = false;
      return;
    }
    switch (go.name)
    {
    case "Btn_Miku":
    case "Btn_Rin":
    case "Btn_Len":
    case "Btn_Luka":
    case "Btn_Meiko":
    case "Btn_Kaito":
      _setSelectChara(go);
      break;

    default:

      break;
    }
  }

  /// <summary>
  /// ポインタが退場
  /// </summary>
  /// <param name="go">ポインタがあるゲームオブジェクト</param>
  /// <param name="eventData">ポインタの情報</param>
  public void onExit(GameObject go, PointerEventData eventData)
  {
    // Cleared so that a release outside every button does nothing.
    pointerEnter = null;
  }

  /// <summary>
  ///  指ボタンを離した
  /// </summary>
  /// <param name="go">ポインタがあるゲームオブジェクト</param>
  /// <param name="eventData">ポインタの情報</param>
  public void onPointerUp(GameObject go, PointerEventData eventData)
  {
    if (pointerEnter == null) return;

    // Releasing over the button that was pressed is left to the normal click; releasing over a
    // different character button only moves the selection to it.
    if (go == pointerEnter) return;
    // Only character buttons can take over the selection on release.
    if (pointerEnter.GetComponent<PS_BtnChangeChara>() == null) return;

    //ボタンを移動したとき
    _setSelectChara(pointerEnter);
  }

  #endregion IGetChildEvent
}
