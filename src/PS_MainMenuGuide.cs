/*
 * Main-menu tutorial speech window: for each tutorial step it picks a title label and a message
 * label, fires a matching Animator trigger and restarts the base class's typing. Control enters
 * through changeNextStep, which loads the text first so the segment is hidden before _playTextAnim
 * resets the timer. When the reader confirms the last segment of a step, _nextText raises
 * onEndStep. The owner answers by calling changeNextStep with the following step.
 * setEndStepCallBack must be called before the first step ends.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class PS_MainMenuGuide : PS_BaseTutorialGuide
{
  [SerializeField]
  private TextMeshProUGUI txtTitle;
  [SerializeField]
  private Canvas canvas;
  /// <summary>
  /// Raised by _nextText when a step's text is finished; it must have a handler, or invoking it
  /// throws.
  /// </summary>
  public event Action onEndStep = default;
  public const string LABEL_GUIDE_START             = "TUTORIAL_GUIDE_START";
  public const string LABEL_TITLE_STAGE_SELECT      = "TITLE_STAGE_SELECT";
  public const string LABEL_GUIDE_NORMAL_PUZZLE     = "TUTORIAL_GUIDE_NORMAL_PUZZLE";
  public const string LABEL_TITLE_STAGE_SELECT_SP   = "TITLE_STAGE_SELECT_SP";
  public const string LABEL_GUIDE_SP_PUZZLE         = "TUTORIAL_GUIDE_SP_PUZZLE";
  public const string LABEL_TITLE_ITEM_MENU         = "TITLE_ITEM_MENU";
  public const string LABEL_GUIDE_CHANGE_FURNITURE  = "TUTORIAL_GUIDE_CHANGE_FURNITURE";
  public const string LABEL_TITLE_MUSIC             = "TITLE_MUSIC";
  public const string LABEL_GUIDE_MUSIC             = "TUTORIAL_GUIDE_MUSIC";
  public const string LABEL_TITLE_CHARA_MENU        = "TITLE_CHARA_MENU";
  public const string LABEL_GUIDE_CHANGE_CHARA      = "TUTORIAL_GUIDE_CHANGE_CHARA";
  public const string LABEL_TITLE_GALLERY           = "TITLE_GALLERY";
  public const string LABEL_GUIDE_GALLERY           = "TUTORIAL_GUIDE_GALLERY";
  public const string LABEL_GUIDE_GOTO_LIST         = "TUTORIAL_GUIDE_GOTO_LIST";
  public const string LABEL_CLOSING_1               = "TUTORIAL_CLOSING_1";
  public const string LABEL_TITLE_SETTINGS          = "TITLE_SETTINGS";
  public const string LABEL_CLOSING_2               = "TUTORIAL_CLOSING_2";
  public const string LABEL_CLOSING_3               = "TUTORIAL_CLOSING_3";
  /// <summary>
  /// Trigger hashes are computed once, so SetTrigger doesn't hash the name on every call.
  /// </summary>
  public static readonly int PUZZLE_NORMAL          = Animator.StringToHash( "PuzzleNormal" );
  public static readonly int PUZZLE_SP              = Animator.StringToHash( "PuzzleSp" );
  public static readonly int CHANGE_FURNITURE       = Animator.StringToHash( "ChangeFurniture" );
  public static readonly int MUSIC                  = Animator.StringToHash( "Music" );
  public static readonly int CHANGE_CHARA           = Animator.StringToHash( "ChangeChara" );
  public static readonly int GALLERY                = Animator.StringToHash( "Gallery" );
  public static readonly int SHOW_TEXT              = Animator.StringToHash( "ShowText" );
  public static readonly int GOTO_NORMAL            = Animator.StringToHash( "GotoNormal" );
  public static readonly int SETTINGS               = Animator.StringToHash( "Settings" );
  private void _loadStepText( PS_MainMenuTutorial.E_STEP step )
  {
    // Segments left over from the current label are shown before any new labels load, so one step
    // can span several windows.
    if( IsStillStepMsg )
    {
      _setMsgText();
      return;
    }
    // NONE and any unlisted step leave the text unchanged. GUIDE_SETTINGS shows the second closing
    // message and CLOSING_TEXT_2 the third.
    switch( step )
    {
    case PS_MainMenuTutorial.E_STEP.GUIDE_START:
      _setText( "" , LABEL_GUIDE_START );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_NORMAL_PUZZLE:
      _setText( LABEL_TITLE_STAGE_SELECT , LABEL_GUIDE_NORMAL_PUZZLE );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_SP_PUZZLE:
      _setText( LABEL_TITLE_STAGE_SELECT_SP , LABEL_GUIDE_SP_PUZZLE );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_FURNITURE:
      _setText( LABEL_TITLE_ITEM_MENU , LABEL_GUIDE_CHANGE_FURNITURE );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_MUSIC:
      _setText( LABEL_TITLE_MUSIC , LABEL_GUIDE_MUSIC );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_CHARA:
      _setText( LABEL_TITLE_CHARA_MENU , LABEL_GUIDE_CHANGE_CHARA );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_GALLERY:
      _setText( LABEL_TITLE_GALLERY , LABEL_GUIDE_GALLERY );
      break;
    case PS_MainMenuTutorial.E_STEP.GOTO_STAGE_SELECT:
      _setText( LABEL_TITLE_STAGE_SELECT , LABEL_GUIDE_GOTO_LIST );
      break;
    case PS_MainMenuTutorial.E_STEP.CLOSING_TEXT_1:
      _setText( "" , LABEL_CLOSING_1 );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_SETTINGS:
      _setText( LABEL_TITLE_SETTINGS , LABEL_CLOSING_2 );
      break;
    case PS_MainMenuTutorial.E_STEP.CLOSING_TEXT_2:
      _setText( "" , LABEL_CLOSING_3 );
      break;
    }
  }
  private void _setText( string titleLabel , string msgLabel )
  {
    // The title is looked up and set through the CP_LanguageText on the title object, not written
    // to txtTitle directly.
    txtTitle.GetComponent<CP_LanguageText>().updateText( Singleton<GameData>.Instance.getLabel( titleLabel ) );
    var msg       = Singleton<GameData>.Instance.getLabel( msgLabel );
    // Replaces any remaining segments; the first one shows at once and the rest wait for
    // confirmation.
    msgData       = msg.Split( SEPARATE_SYMBOL ).ToList();
    _setMsgText();
  }
  private void _playAnim( PS_MainMenuTutorial.E_STEP step )
  {
    // GUIDE_START and both closing steps share SHOW_TEXT; each guide step has its own trigger.
    switch( step )
    {
    case PS_MainMenuTutorial.E_STEP.GUIDE_START:
      animator.SetTrigger( SHOW_TEXT );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_NORMAL_PUZZLE:
      animator.SetTrigger( PUZZLE_NORMAL );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_SP_PUZZLE:
      animator.SetTrigger( PUZZLE_SP );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_FURNITURE:
      animator.SetTrigger( CHANGE_FURNITURE );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_MUSIC:
      animator.SetTrigger( MUSIC );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_CHARA:
      animator.SetTrigger( CHANGE_CHARA );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_GALLERY:
      animator.SetTrigger( GALLERY );
      break;
    case PS_MainMenuTutorial.E_STEP.GOTO_STAGE_SELECT:
      animator.SetTrigger( GOTO_NORMAL );
      break;
    case PS_MainMenuTutorial.E_STEP.CLOSING_TEXT_1:
      animator.SetTrigger( SHOW_TEXT );
      break;
    case PS_MainMenuTutorial.E_STEP.GUIDE_SETTINGS:
      animator.SetTrigger( SETTINGS );
      break;
    case PS_MainMenuTutorial.E_STEP.CLOSING_TEXT_2:
      animator.SetTrigger( SHOW_TEXT );
      break;
    }
  }
  protected override void _nextText()
  {
    // Invoked with no null check, so a handler from setEndStepCallBack must be in place.
    onEndStep();
  }
  public override void init( float txtWaitTime , float txtSpeed , float waitNextTime )
  {
    // Base init runs first, so msgData and the timings exist before the canvas is arranged.
    base.init( txtWaitTime , txtSpeed , waitNextTime );
    canvas.GetComponent<RectTransform>().sizeDelta  = new Vector2( 1920f , 1080f );
    canvas.GetComponent<RectTransform>().localScale = Vector3.one;
    canvas.transform.localPosition                  = Vector3.zero;
    // Sorting is overridden so the guide draws on the BG_Front layer whatever its parent canvas
    // order is.
    canvas.overrideSorting                          = true;
    canvas.sortingLayerName                         = "BG_Front";
  }
  public void setEndStepCallBack( Action onEndStep )
  {
    // Assignment inside the class replaces any earlier handler instead of adding to it.
    this.onEndStep = onEndStep;
  }
  public void changeNextStep( PS_MainMenuTutorial.E_STEP step )
  {
    // Order matters: the text is loaded and hidden, then the animation trigger fires, then the
    // typing timer and state are reset.
    _loadStepText( step );
    _playAnim( step );
    _playTextAnim( );
  }
  public void hideGuideUI()
  {
    // Jumps the animator to the start of its Wait state on layer 0, cutting off whatever guide
    // animation was playing.
    animator.Play( "Wait" , 0 , 0 );
  }
}
