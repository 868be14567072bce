/*
 * Runs the item menu scene through a per-frame phase machine: setup, fade-in, play, then either a
 * fade-out on cancel or a timed wait for the character's exit animation after the house or poster
 * button is chosen. Start hooks the two buttons to their handlers and summary texts and spawns the
 * chosen character from the object pool. Keyboard, pad and pointer input all move the shared
 * selectBtn, which Update re-selects every frame while no window is drawn. Finishing the fade-out
 * returns the character to the pool and switches to eNextScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//========================================
//
//  メニュー画面(アイテム編)
//
//========================================
public class ItemMenu : SceneBase {
  //========================================
  //  変数宣言
  //========================================
  // エディタオブジェクト
  [SerializeField]
  private Button selectBtn;
  // ハウスボタン
  [SerializeField]
  private PS_SelectMenuButton houseBtn;
  // ポスターボタン
  [SerializeField]
  private PS_SelectMenuButton posterBtn;
  // メニューテキスト
  [SerializeField]
  private PS_SelectMenuText menuTxt;
  // キャラクタ表示位置
  [SerializeField]
  private Transform charaPos;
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
  /// Picks the _update method Update runs; NONE has no case, so the scene goes idle after its scene
  /// change.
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
    bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.ITEM_MENU);
  }

  //========================================
  //  初期処理
  //========================================
  void Start() {
    // BGM
    Singleton<GS_AudioMng>.Instance.loadAudioClip( bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME );

    //----------------------------------------
    // ハウス
    houseBtn.init();
    houseBtn.OnClickAction  += onButtonHouse;
    // Focusing either button replaces the shared menu text with that button's summary label.
    houseBtn.OnSelectAction += () => {
      menuTxt.setMenuText( Singleton<GameData>.Instance.getLabel( "SUBMENU_SUMMARY_FURNITURE" ) );
    };
    // ポスター
    posterBtn.init();
    posterBtn.OnClickAction  += onButtonPoster;
    posterBtn.OnSelectAction += () => {
      menuTxt.setMenuText( Singleton<GameData>.Instance.getLabel( "SUBMENU_SUMMARY_POSTER" ) );
    };
    // メニューテキスト
    menuTxt.init();

    // ボタンガイド
    btnGuideController.init();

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
    // Only when the previous scene is the poster does the initial focus move to the poster
    // button; otherwise the Inspector-assigned selectBtn is kept.
    if( prevScene == Conf_Game.SceneName[(int)Conf_Game.E_SCENE.POSTER] ) {
      selectBtn = posterBtn.GetComponent<Button>();
    }
    // Called unconditionally, so the Inspector selectBtn must be assigned for arrivals from scenes
    // other than the poster.
    selectBtn.Select();

    // フェードイン
    SingletonMono<GS_FadeMng>.Instance.startFadeIn();
    // Setup completes in one frame; the following frames wait on the fade.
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
      // BGM starts here only when the previous scene is the main menu.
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
        // Plays the press animation through the button's Animator, then runs its onClick listeners
        // directly.
        selectBtn.GetComponent<Animator>().SetTrigger("Click");
        selectBtn.onClick?.Invoke();
      }
    }
    // 戻る
    else if( GameInput.getCancelKey() ) {
      // The back path leaves eNextScene at MAIN_MENU from Awake and skips the animation wait.
      Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
      Singleton<GS_AudioMng>.Instance.stopBGM(1);
      // ボタンガイド
      btnGuideController.IsPlayAnim = false;

      //----------------------------------------
      ePhase = E_PHASE.FADE_OUT;
      // With eNextScene still MAIN_MENU, _updateFadeOut unloads this scene's BGM clip before the
      // change.
      SingletonMono<GS_FadeMng>.Instance.startFadeOut( 0 );
    }
    else {
      // 選択ボタン移動
      Button btnNext;
      // btnNext receives the button selected after navigation; a change triggers the cursor
      // sound and the character timer reset.
      GameMaster.navigateButton( eInputType, selectBtn, out btnNext );
      // Nothing happens if navigation leaves the selection where it was.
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
    // Subtracts each frame's time from the Inspector value itself; for example, 1.0 at about
    // 0.0167 seconds per frame lasts about 60 frames.
    waitAnimTime -= Time.deltaTime;
    if( 0 >= waitAnimTime ) {
      // フェードアウトのみAddressablesで行ってるシーンを切り替える
      ePhase = E_PHASE.FADE_OUT;
      // Starts the fade only after the countdown, so the exit animation started by changeScene can
      // play.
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

    // The character is pooled while this scene still holds it, before changeScene runs.
    _releaseChara();
    Singleton<GameMain>.Instance.changeScene( eNextScene );
    // Parks the phase so the finished fade-out is not handled again.
    ePhase = E_PHASE.NONE;
  }

  //========================================
  //
  //  自作関数
  //
  //========================================
  //========================================
  //  キャラクタ生成
  //========================================
  private void _generateChara() {
    // Selected character from save data, prefab by its Addressables key, instance taken from the
    // object pool.
    GameDef.E_CHARA eChara = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
    string strPrefabKey = GameDef.getCharaPrefabKey( eChara );
    GameObject asset = SingletonMono<GS_AddressablesMng>.Instance.getData( strPrefabKey ) as GameObject;
    GameObject obj = SingletonMono<GS_ObjectPool>.Instance.getGameObject( asset );
    // false keeps the local transform values, placing the character relative to charaPos.
    obj.transform.SetParent( charaPos, false );
    // A fresh component per spawn; _releaseChara destroys it so reused objects start without one.
    chara = obj.AddComponent<PS_StageSelectChara>();
    chara.init( eChara );
    // Forces a uniform scale of 60 whatever the pooled object carried.
    chara.transform.localScale = Vector3.one * 60;
    // レイヤ設定
    obj.SetLayerRecursively( 5 );
  }

  //========================================
  //  キャラクタ解放
  //========================================
  private void _releaseChara() {
    // Mirrors _generateChara in reverse: release, put the layer back from 5 to 0, remove the
    // component, hand the object to the pool.
    chara.release();
    GameObject obj = chara.gameObject;
    obj.SetLayerRecursively( 0 );
    // Destroys only the added component, not the pooled GameObject.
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

    // Reached only for a different button, so hovering the current one is silent.
    Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
    selectBtn = btn;
    // Pointer moves restart the character's timer too, as keyboard moves do in _updatePlay.
    selectBtn.Select();

    // キャラタイマーリセット
    chara.resetTimer();
  }

  //========================================
  //  ハウスボタン
  //========================================
  public void onButtonHouse() {
    // 効果音再生
    Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

    // キャラステートを切り替え、アニメーション再生
    chara.changeScene();

    // キー操作プリセットを変更
    GameInput.updateKeyPreset( Conf_Game.E_KEY_PRISET.NONE );
    // The key preset and cursor filter change at the moment of choice, before the countdown.
    GameInput.forceCursorFilter( true );

    // ボタンガイド
    btnGuideController.IsPlayAnim = false;

    //----------------------------------------
    // 次のシーン
    eNextScene = Conf_Game.E_SCENE.PREVIEW_HOUSE;
    // WAIT_ANIM holds the scene for waitAnimTime before fading out to the house preview.
    ePhase = E_PHASE.WAIT_ANIM;
  }

  //========================================
  //  ポスターボタン
  //========================================
  public void onButtonPoster() {
    // 効果音再生
    Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

    // キャラステートを切り替え、アニメーション再生
    chara.changeScene();

    // キー操作プリセットを変更
    GameInput.updateKeyPreset( Conf_Game.E_KEY_PRISET.NONE );
    // Same input changes as the house button, applied before the wait.
    GameInput.forceCursorFilter( true );

    // ボタンガイド
    btnGuideController.IsPlayAnim = false;

    //----------------------------------------
    // 次のシーン
    eNextScene = Conf_Game.E_SCENE.POSTER;
    // Leads through the countdown and fade-out to the poster scene; returning from there focuses
    // this button.
    ePhase = E_PHASE.WAIT_ANIM;
  }

  //========================================
  //  Click
  //========================================
  public void onClick( GameObject go ) {
    // フェーズ
    if( ePhase != E_PHASE.PLAY ) return;

    // Acts only for objects named "Back" or "Decision"; other names fall through with no effect.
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
          // Runs the listeners without the Animator press trigger used by the A key.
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
    // Remembers the hovered button for onPointerUp even when the selection doesn't move now.
    pointerEnter = go.GetComponent<Button>();

    // pointer is pressed in this situation
    if( eventData.pointerClick != null ) {
      // don't want to trigger click event in this case
      eventData.eligibleForClick = false;
      // While the pointer is held, entering a button neither clicks nor selects it; the move waits
      // for release.
      return;
    }

    // An ordinary hover moves the selection straight away.
    _moveSelect( go.GetComponent<Button>() );
  }

  //========================================
  //  ポインタが外れた時
  //========================================
  public void onExit( GameObject go, PointerEventData eventData ) {
    // With nothing hovered, a later release leaves the selection unchanged.
    pointerEnter = null;
  }

  //========================================
  //  ポインタが上がった瞬間
  //========================================
  public void onPointerUp( GameObject go, PointerEventData eventData )  {
    // go is the pressed object; a release over another hovered button moves the selection there.
    if( pointerEnter == null ) return;
    // to avoid edge case
    if( go == pointerEnter.gameObject) return;

    // A release over the same button has already returned, leaving its own click to handle it.
    _moveSelect( pointerEnter );
  }
}
