/*
 * Runs the main-menu tutorial sequence. init passes timings and the changeNextStep callback to the
 * guide, builds a sortable footer canvas and takes a character from the object pool. Each frame,
 * update lets SELECT open the skip window, starts the first step when step is NONE, and otherwise
 * hands off to the guide. Each time the guide finishes a step, changeNextStep advances step by one
 * and moves the character to that step's charaPoses entry, or changes scene after a route's last
 * step. A first visit runs GUIDE_START through GOTO_STAGE_SELECT, then goes to stage select; a
 * revisit runs CLOSING_TEXT_1 through CLOSING_TEXT_2, then returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
public class PS_MainMenuTutorial : MonoBehaviour
{
  [SerializeField]
  private PS_MainMenuGuide guide      = default;
  [SerializeField]
  private Transform charaPos          = default;
  [SerializeField]
  private GameObject goSkip           = default;
  [SerializeField]
  private GameObject goSettings       = default;
  [SerializeField]
  private PS_BtnGuideController btnGuideController  = default;
  [SerializeField]
  [EnumIndex(typeof(E_STEP))]
  private PS_TutorialCharaArrangement[] charaPoses  = default;
  [SerializeField]
  private float txtWaitTime           = 1f;
  [SerializeField]
  private float txtSpeed              = 1f;
  [SerializeField]
  private float waitNextTime          = 0.5f;
  /// <summary>
  /// Declaration order is playback order: changeNextStep moves to the next value with step + 1.
  /// </summary>
  public enum E_STEP
  {
    NONE,
    GUIDE_START,
    GUIDE_NORMAL_PUZZLE,
    GUIDE_SP_PUZZLE,
    GUIDE_MUSIC,
    GUIDE_CHARA,
    GUIDE_FURNITURE,
    GUIDE_GALLERY,
    GOTO_STAGE_SELECT,
    CLOSING_TEXT_1,
    GUIDE_SETTINGS,
    CLOSING_TEXT_2,
  }
  MainMenu scene                      = default;
  PS_StageSelectChara chara           = default;
  /// <summary>
  /// NONE means no step has started yet; update uses it to start the first step on its first call.
  /// </summary>
  E_STEP step = E_STEP.NONE;
  private void _setupFooter()
  {
    // Adds a Canvas with its own sorting layer to the footer, plus a GraphicRaycaster so its
    // buttons receive clicks.
    var canvas    = transform.Find( "TutorialGuide/Canvas/Footer" ).gameObject.AddComponent<Canvas>();

    canvas.overrideSorting  = true;
    canvas.sortingLayerName = "Common_Canvas";
    canvas.gameObject.AddComponent<GraphicRaycaster>();

    btnGuideController.init();
    // チュートリアル終了済みか？
    if( Singleton<GameData>.Instance.IsFinishMainMenuTutorial )
    {
      goSkip.SetActive( false );
    }
    else
    {
      // Only a first run hides settings and turns on the button guide's animation; a revisit hides
      // the skip button instead.
      goSettings.SetActive( false );
      btnGuideController.IsPlayAnim = true;
    }
  }
  private void changeNextStep()
  {
    // Both route ends hide the guide and leave the scene; only other steps advance.
    if( step == E_STEP.GOTO_STAGE_SELECT )
    {
      // ステージ選択シーンへ
      guide.hideGuideUI();
      scene.changeScene( Conf_Game.E_SCENE.STAGE_SELECT , false );
    }
    else if( step == E_STEP.CLOSING_TEXT_2 )
    {
      guide.hideGuideUI();
      scene.changeScene( Conf_Game.E_SCENE.MAIN_MENU , false );
    }
    else
    {
      // Example: after GUIDE_GALLERY ends, step becomes GOTO_STAGE_SELECT, and the end of that
      // step later triggers the stage-select change above.
      step = (E_STEP)( step + 1 );
      guide.changeNextStep( step );

      var pos   = charaPoses[ (int)step ];
      charaPos.localPosition  = pos.pos;
      chara.changeDir( pos.isLeft );
      // Position and facing are applied on every step; the animation changes only when that step's
      // entry asks for one.
      if( pos.IsPlayAnim )
      {
        chara.changeAnim( pos.CharaAnimType );
      }
    }
  }
  private void _generateChara()
  {
    var charaKey                        = GameDef.getCharaPrefabKey( GameDef.E_CHARA.MIKU );
    var prefab                          = SingletonMono<GS_AddressablesMng>.Instance.getData( charaKey ) as GameObject;
    var gen                             = SingletonMono<GS_ObjectPool>.Instance.getGameObject( prefab );
    gen.transform.SetParent( charaPos , false );
    chara                               = gen.AddComponent<PS_StageSelectChara>();
    chara.init( GameDef.E_CHARA.MIKU );
    chara              .transform.localScale  = Vector3.one * 0.6f;
    // step is NONE here, so the starting pose comes from charaPoses[0].
    charaPos.localPosition              = charaPoses[ (int)step ].pos;
    chara.changeDir( charaPoses[ (int)step ].isLeft );

    gen.SetLayerRecursively( 5 );
  }
  private void _releaseChara()
  {
    // Reverses _generateChara: resets the layer, removes the added component, then returns the
    // object to the pool.
    chara.release();
    var go = chara.gameObject;
    go.SetLayerRecursively( 0 );
    Destroy( chara );
    SingletonMono<GS_ObjectPool>.Instance.releaseGameObject( go );
  }
  private void _onWindowClick( GameObject go , int eType )
  {
    // Only the tutorial skip window is handled; clicks from other windows are ignored.
    if( go.name == "Win_TutorialSkip" )
    {
      // The L button confirms: the tutorial is marked finished and the main menu reloads. Any
      // other button resumes the character and guide.
      if( (int)GS_WindowMng.E_BTN_TYPE.L == eType )
      {
        Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter" , GS_AudioMng.E_SE_PLAY_TYPE.LARGE , true );
        Singleton<GameData>.Instance.IsFinishMainMenuTutorial   = true;
        scene.changeScene( Conf_Game.E_SCENE.MAIN_MENU , true );
      }
      else
      {
        Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel" , GS_AudioMng.E_SE_PLAY_TYPE.LARGE , true );
        chara.unpause();
        guide.unpause();
      }
      // Both branches close the window.
      Singleton<GS_WindowMng>.Instance.closeWindow( 0 );
    }
  }
  public void init( MainMenu scene )
  {
    this.scene                                    = scene;
    step                                          = E_STEP.NONE;
    guide.init( txtWaitTime , txtSpeed , waitNextTime );
    guide.setEndStepCallBack( changeNextStep );
    _setupFooter();
    _generateChara();
  }
  public void update()
  {
    btnGuideController.update();

    // SELECT opens the skip window only before the tutorial is finished, pausing the character and
    // guide while it is shown.
    if( GameInput.getKeyDown( GS_Input.E_KEY.SELECT , GameInput.getInputType() ) )
    {
      if( Singleton<GameData>.Instance.IsFinishMainMenuTutorial )
      {
        return;
      }
      Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter" , GS_AudioMng.E_SE_PLAY_TYPE.LARGE , true );
      chara.pause();
      guide.pause();
      Singleton<GS_WindowMng>.Instance.addLoadPrefab(
      GS_WindowMng.E_ADD_MODE.ADD ,
      "Win_TutorialSkip" ,
      null ,
      _onWindowClick );
    }

    // First call only: picks the route from the finished flag, starts its first step and returns,
    // so guide.update first runs on the next frame.
    if( step == E_STEP.NONE )
    {
      if( Singleton<GameData>.Instance.IsFinishMainMenuTutorial )
      {
        // 復習で見にきた場合
        step = E_STEP.CLOSING_TEXT_1;
        guide.gameObject.SetActive( true );
        guide.changeNextStep( step );
      }
      else
      {
        // 最初　
        step = E_STEP.GUIDE_START;
        guide.gameObject.SetActive( true );
        guide.changeNextStep( step );
      }
      chara.changeAnim( PS_CharaAnim.E_CHARA_ANIM.PAGE );
      return;
    }

    guide.update();
  }
  public void changeScene()
  {
    chara.changeAnim( PS_CharaAnim.E_CHARA_ANIM.LETS_GO );
  }
  public void endScene()
  {
    _releaseChara();
  }
  public void onClick( GameObject go )
  {
    // Clicks are ignored while the scene isn't in play.
    if( !scene.IS_PLAY )
    {
      return;
    }

    switch( go.name )
    {
    case "Bg":
      // Background clicks advance or skip text through the guide's click path.
      guide.updateNext();
      break;
    case "Skip":
      {
        if( Singleton<GameData>.Instance.IsFinishMainMenuTutorial )
        {
          return;
        }
        // Opens the same skip window as SELECT, but without pausing the character or guide.
        Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter" , GS_AudioMng.E_SE_PLAY_TYPE.LARGE , true );
        Singleton<GS_WindowMng>.Instance.addLoadPrefab(
        GS_WindowMng.E_ADD_MODE.ADD ,
        "Win_TutorialSkip" ,
        null ,
        _onWindowClick );
      }
      break;
    }
  }
}
