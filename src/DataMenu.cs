/*
 * Runs the data menu scene as a phase machine that Update steps once per frame: setup, fade-in,
 * play, then either an immediate fade-out on cancel or a timed wait for the character's exit
 * animation after gallery or play data is chosen. Start wires the two menu buttons to their
 * handlers and summary texts, shows a combined collection percentage and takes the selected
 * character from the object pool. Key, pad and pointer input all write the shared selectBtn, which
 * Update also re-selects every frame unless a window is drawn. The fade-out phase returns the
 * character to the pool and changes to the scene held in eNextScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//========================================
//
//  メニュー画面(データ編)
//
//========================================
public class DataMenu : SceneBase {
  //========================================
  //  変数宣言
  //========================================
  // エディタオブジェクト
  [SerializeField]
  private Button selectBtn;
  // ギャラリーボタン
  [SerializeField]
  private PS_SelectMenuButton galleryBtn;
  // プレイデータボタン
  [SerializeField]
  private PS_SelectMenuButton playDataBtn;
  // メニューテキスト
  [SerializeField]
  private PS_SelectMenuText menuTxt;
  // キャラクタ表示位置
  [SerializeField]
  private Transform charaPos;
  // 取得率テキスト
  [SerializeField]
  private TMPro.TextMeshProUGUI txtAcquisitionRate;
  // アニメーション時間
  [SerializeField]
  private float waitAnimTime;
  // ボタンガイド
  [SerializeField]
  private PS_BtnGuideController btnGuideController;
  // キャラクタ
  private PS_StageSelectChara chara;
  // used for checking pointer behavior
  // ポインタが乗っているボタン(top for stacking case)
  private Button pointerEnter = null;
  // BGMキー
  private string bgmKey;

  // フェーズ
  private enum E_PHASE {
    NONE = 0,
    SETUP,
    FADE_IN,
    PLAY,
    WAIT_ANIM,
    FADE_OUT,
    MAX
  };
  /// <summary>
  /// Chooses which _update method Update calls; NONE and MAX have no case, so once _updateFadeOut
  /// sets NONE the scene does no further phase work.
  /// </summary>
  private E_PHASE ePhase;
  // 次のシーン
  private Conf_Game.E_SCENE eNextScene;

  //========================================
  //
  //  MonoBehaviour
  //
  //========================================
  //========================================
  //  使用するコンポーネントの取得等
  //========================================
  private void Awake() {
    // セットアップ
    setup();
    setBgCanvas();
    setUiCanvas();
    // フェーズ
    ePhase = E_PHASE.SETUP;
    // 次のシーン
    eNextScene = Conf_Game.E_SCENE.MAIN_MENU;
    // BGM
    bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.DATA_MENU);
  }

  //========================================
  //  初期処理
  //========================================
  void Start() {
    // BGM
    Singleton<GS_AudioMng>.Instance.loadAudioClip( bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME );

    //----------------------------------------
    // ギャラリー
    galleryBtn.init();
    galleryBtn.OnClickAction  += onButtonGallery;
    // When a button becomes selected, the shared summary text switches to that button's label, so
    // the text always describes the focused choice.
    galleryBtn.OnSelectAction += () => {
      menuTxt.setMenuText( Singleton<GameData>.Instance.getLabel( "SUBMENU_SUMMARY_GALLERY" ) );
    };
    // プレイデータ
    playDataBtn.init();
    playDataBtn.OnClickAction  += onButtonPlayData;
    playDataBtn.OnSelectAction += () => {
      menuTxt.setMenuText( Singleton<GameData>.Instance.getLabel( "SUBMENU_SUMMARY_PLAY_DATA" ) );
    };
    // メニューテキスト
    menuTxt.init();

    // ボタンガイド
    btnGuideController.init();

    //----------------------------------------
    // 取得率の算出
    _calcAcquisitionRate();

    //----------------------------------------
    // キャラクタ生成
    _generateChara();
  }

  //========================================
  //  更新処理
  //========================================
  void Update() {
    // フェーズ
    switch( ePhase ) {
    case E_PHASE.SETUP:     _updateSetup();   break;
    case E_PHASE.FADE_IN:   _updateFadeIn();  break;
    case E_PHASE.PLAY:      _updatePlay();    break;
    case E_PHASE.WAIT_ANIM: _updateWaitAnim(); break;
    case E_PHASE.FADE_OUT:  _updateFadeOut(); break;
    }

    // 選択状態
    if( selectBtn && !Singleton<GS_WindowMng>.Instance.isDrawWindow() ) selectBtn.Select();
  }

  //========================================
  //  セットアップ
  //========================================
  private void _updateSetup() {
    // 初期選択ボタン
    // このシーンから戻ってきた
    string prevScene = Singleton<GS_SceneMng>.Instance.getPrevSceneName();
    // Only when the previous scene is the play data does the initial focus move to the play data
    // button; otherwise the Inspector-assigned selectBtn is kept.
    if( prevScene == Conf_Game.SceneName[(int)Conf_Game.E_SCENE.PLAY_DATA] ) {
      selectBtn = playDataBtn.GetComponent<Button>();
    }
    // Select is called unconditionally, so the Inspector-assigned selectBtn must be set when the
    // scene starts without coming back from play data.
    selectBtn.Select();

    // フェードイン
    SingletonMono<GS_FadeMng>.Instance.startFadeIn();
    // Setup does its work in a single frame; the next Update already polls the fade.
    ePhase = E_PHASE.FADE_IN;
  }

  //========================================
  //  フェードイン
  //========================================
  private void _updateFadeIn() {
    // フェード中
    if( SingletonMono<GS_FadeMng>.Instance.isFade() ) return;
    // 前のシーンを条件に再生
    if( Singleton<GS_SceneMng>.Instance.getPrevSceneName() == Conf_Game.SceneName[(int)Conf_Game.E_SCENE.MAIN_MENU] ) {
      // BGM is started here only when the previous scene is the main menu; arriving from any other
      // scene makes no playBGM call.
      Singleton<GS_AudioMng>.Instance.playBGM( bgmKey, true, GS_AudioMng.E_BGM_LOOP_MODE.NONE, 1, true );
    }

    // ボタンガイド
    btnGuideController.IsPlayAnim = true;

    // キャラクタ
    chara.startScene();

    //----------------------------------------
    // 次のフェーズへ
    ePhase = E_PHASE.PLAY;
  }

  //========================================
  //  プレイ中
  //========================================
  private void _updatePlay() {
    // ボタンガイド
    btnGuideController.update();

    // キャラクタ
    chara.update();

    // 入力タイプ
    GS_Input.E_TYPE eInputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

    // 入力取得(キーボード or ボタン)
    if( GameInput.getKeyDown(GS_Input.E_KEY.A, eInputType) ) {
      // 選択中のボタンがあれば実行
      if( selectBtn ) {
        // The A key plays the button's press animation through its Animator trigger and then runs
        // the Button's onClick listeners directly, as a pointer click would.
        selectBtn.GetComponent<Animator>().SetTrigger("Click");
        selectBtn.onClick?.Invoke();
      }
    }
    // 戻る
    else if( GameInput.getCancelKey() ) {
      // Cancel skips WAIT_ANIM and leaves eNextScene at its Awake value, so the fade-out leads to
      // the main menu and unloads this scene's BGM clip.
      Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
      Singleton<GS_AudioMng>.Instance.stopBGM(1);
      // ボタンガイド
      btnGuideController.IsPlayAnim = false;

      //----------------------------------------
      ePhase = E_PHASE.FADE_OUT;
      SingletonMono<GS_FadeMng>.Instance.startFadeOut( 0 );
    }
    else {
      // 選択ボタン移動
      Button btnNext;
      // navigateButton writes the button that should be selected after this frame's input into
      // btnNext; a different value means the cursor moved.
      GameMaster.navigateButton( eInputType, selectBtn, out btnNext );
      // A move plays the cursor sound and restarts the character's timer; if navigateButton hands
      // back the same button, nothing happens this frame.
      if( btnNext != selectBtn ) {
				Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
        selectBtn = btnNext;

        // キャラタイマーリセット
        chara.resetTimer();
      }
    }
  }

  //========================================
  //  アニメーション待ち
  //========================================
  private void _updateWaitAnim() {
    // Counts the Inspector value down in place: 0.5 seconds at frames of about 0.0167 seconds
    // reaches zero after about 30 frames, giving the character's exit animation time to play
    // before the fade starts.
    waitAnimTime -= Time.deltaTime;
    if( 0 >= waitAnimTime ) {
      // フェードアウトのみAddressablesで行ってるシーンを切り替える
      ePhase = E_PHASE.FADE_OUT;
      SingletonMono<GS_FadeMng>.Instance.startFadeOut( 0 );
    }
  }

  //========================================
  //  フェードアウト
  //========================================
  private void _updateFadeOut() {
    // フェード中
    if( SingletonMono<GS_FadeMng>.Instance.isFade() ) return;

    //----------------------------------------
    // 自身が読み込んだキーと同じシーンに遷移する場合は、自身で破棄する
    // キー等が同じであればUnloadにより、どちらも破棄されてしまうため
    if( eNextScene == Conf_Game.E_SCENE.MAIN_MENU ) {
      // BGM
      Singleton<GS_AudioMng>.Instance.unloadAudioClip( bgmKey, false );
    }

    // The character goes back to the pool before changeScene, while this scene still owns it.
    _releaseChara();
    Singleton<GameMain>.Instance.changeScene( eNextScene );
    // NONE has no case in Update, so the finished fade-out is not handled again on later frames.
    ePhase = E_PHASE.NONE;
  }

  //========================================
  //
  //  自作関数
  //
  //========================================
  //========================================
  //  取得率の算出
  //========================================
  private void _calcAcquisitionRate() {
    // イラスト
    int nIllustHas = Singleton<GameData>.Instance.IllustSaveData.getHasIllustCount( false );
    int nIllustMax = Singleton<GameData>.Instance.IllustSaveData.getMaxIllustCount( false );
    // 衣装
    int nPtrHas = Singleton<GameData>.Instance.CostumeData.getHasCount();
    int nPtrMax = Singleton<GameData>.Instance.CostumeData.getMaxCostume();
    // 家具
    int nFurnitureHas = Singleton<GameData>.Instance.FurnitureData.getHasCount();
    int nFurnitureMax = Singleton<GameData>.Instance.FurnitureData.getMaxFurniture();
    
    // Counts are pooled across the three categories rather than averaged per category:
    // illustrations 30/60, costumes 10/20 and furniture 5/20 give 45/100, which shows 45;
    // averaging the three rates would give about 41.7 instead.
    int anHas = nIllustHas + nPtrHas + nFurnitureHas;
    int anMax = nIllustMax + nPtrMax + nFurnitureMax;

    // %表記
    int nRate = (int)( (float)anHas / (float)anMax * 100 );
    // The int cast truncates, so 2 of 3 items shows 66 rather than 67.
    txtAcquisitionRate.SetText( string.Format( "{0} %", nRate ) );
  }

  //========================================
  //  キャラクタ生成
  //========================================
  private void _generateChara() {
    // The character comes from the saved selection, its prefab from the Addressables key for that
    // character, and the instance from the object pool rather than a fresh Instantiate.
    GameDef.E_CHARA eChara = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
    string strPrefabKey = GameDef.getCharaPrefabKey( eChara );
    GameObject asset = SingletonMono<GS_AddressablesMng>.Instance.getData( strPrefabKey ) as GameObject;
    GameObject obj = SingletonMono<GS_ObjectPool>.Instance.getGameObject( asset );
    // Passing false keeps the object's local position, rotation and scale, so it sits relative to
    // charaPos instead of keeping its world placement.
    obj.transform.SetParent( charaPos, false );
    // The component is added on every spawn and removed in _releaseChara, so a pooled object never
    // carries two of them.
    chara = obj.AddComponent<PS_StageSelectChara>();
    chara.init( eChara );
    // Sets the scale to (60, 60, 60) on each spawn, whatever scale the pooled object had before.
    chara.transform.localScale = Vector3.one * 60;
    // レイヤ設定
    obj.SetLayerRecursively( 5 );
  }

  //========================================
  //  キャラクタ解放
  //========================================
  private void _releaseChara() {
    // Undoes _generateChara in reverse order: release the character, put the layer back from 5 to
    // 0, remove the added component, then return the object to the pool.
    chara.release();
    GameObject obj = chara.gameObject;
    obj.SetLayerRecursively( 0 );
    // Destroy here removes only the PS_StageSelectChara component; the GameObject itself stays
    // alive for the pool.
    Destroy( chara );

    // このタイミングでオブジェクトプールへ
    SingletonMono<GS_ObjectPool>.Instance.releaseGameObject( obj );
  }

  //========================================
  //
  //  ButtonEvent
  //
  //========================================
  //========================================
  //  ボタン移動
  //========================================
  public void _moveSelect( Button btn ) {
    // 前と同じボタン
    if( selectBtn == btn ) return;

    // Reached only when the target differs from the current button, so hovering the already
    // selected button plays no sound.
    Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
    selectBtn = btn;
    selectBtn.Select();
  }

  //========================================
  //  ギャラリー選択
  //========================================
  public void onButtonGallery() {
    // 効果音再生
    Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

    // キャラステートを切り替え、アニメーション再生
    chara.changeScene();

    // キー操作プリセットを変更
    GameInput.updateKeyPreset( Conf_Game.E_KEY_PRISET.NONE );
    // The key preset and cursor filter change as soon as a choice is made, before the WAIT_ANIM
    // countdown begins.
    GameInput.forceCursorFilter( true );

    // ボタンガイド
    btnGuideController.IsPlayAnim = false;

    //----------------------------------------
    // 次のシーン
    eNextScene = Conf_Game.E_SCENE.GALLERY;
    // WAIT_ANIM lets the exit animation started by changeScene run for waitAnimTime before the
    // fade-out to the gallery.
    ePhase = E_PHASE.WAIT_ANIM;
  }

  //========================================
  //  プレイデータ選択
  //========================================
  public void onButtonPlayData() {
    // 効果音再生
    Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

    // キャラステートを切り替え、アニメーション再生
    chara.changeScene();

    // キー操作プリセットを変更
    GameInput.updateKeyPreset( Conf_Game.E_KEY_PRISET.NONE );
    GameInput.forceCursorFilter( true );

    // ボタンガイド
    btnGuideController.IsPlayAnim = false;

    //----------------------------------------
    // 次のシーン
    eNextScene = Conf_Game.E_SCENE.PLAY_DATA;
    ePhase = E_PHASE.WAIT_ANIM;
  }

  //========================================
  //  Click
  //========================================
  public void onClick( GameObject go ) {
    // フェーズ
    if( ePhase != E_PHASE.PLAY ) return;

    // Dispatches on the clicked object's name; only "Back" and "Decision" do anything, and any
    // other name is ignored.
    switch( go.name ) {
    // 戻る
    case "Back": {
        Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
        Singleton<GS_AudioMng>.Instance.stopBGM(1);
        // ボタンガイド
        btnGuideController.IsPlayAnim = false;

        //----------------------------------------
        ePhase = E_PHASE.FADE_OUT;
        SingletonMono<GS_FadeMng>.Instance.startFadeOut( 0 );
        break;
      }

    // 決定
    case "Decision": {
        if( selectBtn ) {
          // Unlike the A key path, this invokes the listeners without triggering the Animator
          // press animation.
          selectBtn.onClick?.Invoke();
        }
        break;
      }
    }
  }

  //========================================
  //  ポインタが乗った時
  //========================================
  public void onEnter( GameObject go, PointerEventData eventData ) {
    pointerEnter = go.GetComponent<Button>();

    // pointer is pressed in this situation
    if( eventData.pointerClick != null ) {
      // don't want to trigger click event in this case
      eventData.eligibleForClick = false;
      // Entering a button while the pointer is held down only records it in pointerEnter;
      // onPointerUp later moves the selection there.
      return;
    }

    // A plain hover moves the selection at once.
    _moveSelect( go.GetComponent<Button>() );
  }

  //========================================
  //  ポインタが外れた時
  //========================================
  public void onExit( GameObject go, PointerEventData eventData ) {
    // Clearing pointerEnter makes a release outside every button leave the selection unchanged.
    pointerEnter = null;
  }

  //========================================
  //  ポインタが上がった瞬間
  //========================================
  public void onPointerUp( GameObject go, PointerEventData eventData )  {
    // Here go is the object that received the press; releasing over a different button moves the
    // selection to the hovered one.
    if( pointerEnter == null ) return;
    // to avoid edge case
    if( go == pointerEnter.gameObject) return;

    // Releasing over the same button returns before this line, so the ordinary click on that
    // button handles it instead.
    _moveSelect( pointerEnter );
  }
}
