/*
 * Runs the gallery scene as a four-phase state machine in Update, with the gallery content itself
 * delegated to the PS_GalleryMng singleton. Start loads the "Gallery" Addressables label and the
 * BGM clip, then passes this scene to the manager's init. Setup starts the manager and the
 * fade-in, play forwards every frame to the manager's update, and backDataMenu begins the
 * fade-out. Once the fade ends, the manager is released, the label freed, game data saved and the
 * scene changed to the data menu.
 */
using UnityEngine;
using UnityEngine.UI;

//========================================
//
//  ギャラリー画面
//
//========================================
public class Gallery : SceneBase {

  // フェーズ
  private enum E_PHASE {
    NONE = 0,
    SETUP,
    FADE_IN,
    PLAY,
    FADE_OUT,
    MAX
  }

  // BGMキー
  private string bgmKey;
  // フェーズ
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
    // Unlike the menu scenes, the phase is set to SETUP in Start, not here, after the label and
    // manager are ready.
    setBgCanvas();
    setUiCanvas();

    // 次のシーン
    eNextScene = Conf_Game.E_SCENE.DATA_MENU;
    // BGM
    bgmKey = Config.music.getSceneBgmKey( Conf_Game.E_SCENE.GALLERY );
  }

  //========================================
  //  初期処理
  //========================================
  private void Start() {
    // ギャラリー用のアセットラベル読み込み
    SingletonMono<GS_AddressablesMng>.Instance.loadLabel( "Gallery" );

    // BGM
    Singleton<GS_AudioMng>.Instance.loadAudioClip( bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME );

    // ギャラリーマネージャ
    SingletonMono<PS_GalleryMng>.Instance.init( this );

    // フェーズ
    ePhase = E_PHASE.SETUP;
  }

  //========================================
  //  終了処理
  //========================================
  private void OnDestroy() {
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
    case E_PHASE.FADE_OUT:  _updateFadeOut(); break;
    }
  }

  //========================================
  //  セットアップ
  //========================================
  private void _updateSetup() {
    // The manager is started before the fade-in begins, so its content is in place by the time it
    // becomes visible.
    SingletonMono<PS_GalleryMng>.Instance.startScene();

    // フェードイン
    SingletonMono<GS_FadeMng>.Instance.startFadeIn();
    ePhase = E_PHASE.FADE_IN;
  }

  //========================================
  //  フェードイン
  //========================================
  private void _updateFadeIn() {
    // フェード中
    if( SingletonMono<GS_FadeMng>.Instance.isFade() ) return;

    // BGMが再生されていなければ再生
    if( !Singleton<GS_AudioMng>.Instance.isPlayBgm() ) {
      // BGM starts only if none is playing; the data menu does not stop its BGM when the gallery
      // is chosen.
      Singleton<GS_AudioMng>.Instance.playBGM( bgmKey, true, GS_AudioMng.E_BGM_LOOP_MODE.NONE, 1, true );
    }

    //----------------------------------------
    // 次のフェーズへ
    ePhase = E_PHASE.PLAY;
  }

  //========================================
  //  プレイ中
  //========================================
  private void _updatePlay() {
    // In the play phase all per-frame work goes through the gallery manager; leaving the phase
    // happens only through backDataMenu.
    SingletonMono<PS_GalleryMng>.Instance.update();
  }

  //========================================
  //  フェードアウト
  //========================================
  private void _updateFadeOut() {
    // フェード中
    if( SingletonMono<GS_FadeMng>.Instance.isFade() ) return;

    // Cleanup runs only after the fade has finished, in the reverse order of Start: manager first,
    // then the label loaded in Start.
    SingletonMono<PS_GalleryMng>.Instance.release();

    // ギャラリー用のアセットラベル破棄
    SingletonMono<GS_AddressablesMng>.Instance.releaseLabel( "Gallery" );
    
    // Save data is written before the scene change, while this scene is still active.
    Singleton<GameData>.Instance.saveData();
    Singleton<GameMain>.Instance.changeScene( eNextScene );
    ePhase = E_PHASE.NONE;
  }

  //========================================
  //
  //  自作関数
  //
  //========================================
  //========================================
  //  データメニューに戻る
  //========================================
  public void backDataMenu() {
    //----------------------------------------
    // フェードアウト開始
    ePhase = E_PHASE.FADE_OUT;
    // eNextScene is fixed to the data menu in Awake and never changed, so this always leads back
    // there.
    SingletonMono<GS_FadeMng>.Instance.startFadeOut( 0 );
  }
}
