/*
 * Shared text-window logic for tutorial guides: a label's text is split into segments, and each
 * segment is typed out one character at a time by raising TextMeshPro's maxVisibleCharacters.
 * update() runs a three-phase state machine: typing (UPDATE_ANIM), a pause before the continue
 * icon appears (WAIT_NEXT), and waiting for confirmation (UPDATE_NEXT). updateNext() is the
 * click-driven path through the same phases. When the last segment is confirmed, the subclass's
 * _nextText decides what follows. init must run first, since it creates msgData and stores the
 * three timings.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
public abstract class PS_BaseTutorialGuide : MonoBehaviour
{
  [SerializeField]
  protected Animator animator               = default;
  [SerializeField]
  protected Animation focusArrow            = default;
  [SerializeField]
  protected Animation txtArrow              = default;
  [SerializeField]
  protected CP_LanguageText txtMsg          = default;
  [SerializeField]
  protected GameObject goBtnIcon            = default;
  /// <summary>
  /// Current phase for update(); every transition is set by the methods below, and init starts it
  /// at UPDATE_ANIM.
  /// </summary>
  protected E_TEXT_STATE txtState           = default;
  /// <summary>
  /// Shared by all phases: counts seconds since the last revealed character or since waiting began,
  /// and may start negative to add an initial delay.
  /// </summary>
  protected float timer                     = 0;
  protected float txtWaitTime               = 0f;
  protected float txtSpeed                  = 0f;
  protected float waitNextTime              = 0f;
  /// <summary>
  /// Segments still to be shown for the current label; _setMsgText consumes the front one.
  /// </summary>
  protected List<string> msgData            = default;
  /// <summary>
  /// Length of the segment being typed; typing stops once maxVisibleCharacters reaches it.
  /// </summary>
  protected int currentMsgLength            = 0;
  /// <summary>
  /// The two-character sequence backslash plus l inside a label marks where one window of text ends
  /// and the next begins.
  /// </summary>
  protected const string SEPARATE_SYMBOL    = "\\l";
  protected enum E_TEXT_STATE
  {
    UPDATE_ANIM,
    WAIT_NEXT,
    UPDATE_NEXT,
  }
  public bool IsStillStepMsg
  {
    // True while segments remain after the one on screen; init creates msgData empty, so this
    // reads false before any text is loaded.
    get { return msgData.Count > 0; }
  }

  protected void _loadText( string label )
  {
    // Starting below zero delays the first character: with txtWaitTime 1 and txtSpeed 1, the timer
    // climbs from -1 and the first character shows after 2 seconds.
    timer       = 0 - txtWaitTime;
    var msg     = Singleton<GameData>.Instance.getLabel( label );
    // Only splits the text; the first segment reaches the screen when _setMsgText is called.
    msgData     = msg.Split( SEPARATE_SYMBOL ).ToList();
  }
  protected void _setMsgText()
  {
    // Needs at least one segment in msgData; the full text is set but hidden by the next line,
    // then revealed by _updateAnim.
    txtMsg  .updateText( msgData[ 0 ] );
    txtMsg.Tmp.maxVisibleCharacters = 0;
    currentMsgLength          = msgData[0].Length;
    msgData.RemoveAt( 0 );
  }
  protected void _txtSe()
  {
    // Nothing is left to reveal, so there is no sound and no out-of-range Substring.
    if( txtMsg.Tmp.text.Length <= txtMsg.Tmp.maxVisibleCharacters )
    {
      return;
    }
    int next        = txtMsg.Tmp.maxVisibleCharacters;
    // This is the character about to be revealed; newlines and whitespace stay silent, so gaps in
    // the text make no talk sound.
    string check    = txtMsg.Tmp.text.Substring( next , 1 );
    if( check != "\n" && !string.IsNullOrWhiteSpace( check ) )
    {
      Singleton<GS_AudioMng>.Instance.playSE( "SE_Talk" , GS_AudioMng.E_SE_PLAY_TYPE.MEDIUM , true );
    }
  }
  protected void _playTextAnim()
  {
    txtState        = E_TEXT_STATE.UPDATE_ANIM;
    // Same negative start as _loadText, so each new step waits txtWaitTime before typing.
    timer           = 0f - txtWaitTime;
    goBtnIcon.SetActive( false );
  }
  protected virtual void _updateAnim()
  {
    timer += Time.deltaTime;
    // An A or B press jumps to the whole segment; the code below still runs in the same frame.
    if( _canSkipText() )
    {
      _skipText();
    }
    if( timer >= txtSpeed )
    {
      // One character appears per txtSpeed seconds; after the last one the state moves to
      // WAIT_NEXT without a sound.
      txtMsg.Tmp.maxVisibleCharacters++;
      timer = 0f;
      if( txtMsg.Tmp.maxVisibleCharacters >= currentMsgLength )
      {
        txtState = E_TEXT_STATE.WAIT_NEXT;
        return;
      }
      _txtSe();
    }
  }
  protected void _skipText()
  {
    txtState = E_TEXT_STATE.WAIT_NEXT;
    Debug.Log( "CHARA INFO : " + txtMsg.Tmp.textInfo.characterCount );
    // Reveals the whole segment at once and skips the per-character sounds.
    txtMsg.Tmp.maxVisibleCharacters = currentMsgLength;
  }
  protected void _getMoreStepText()
  {
    txtState        = E_TEXT_STATE.UPDATE_ANIM;
    // Zero, not minus txtWaitTime, so later segments of the same label start typing without the
    // opening delay.
    timer           = 0f;
    _setMsgText();
  }
  protected abstract void _nextText();
  protected virtual void _updateWaitNext()
  {
    timer += Time.deltaTime;
    // Once the segment is fully shown, the continue icon appears only after waitNextTime seconds
    // pass.
    if( timer >= waitNextTime )
    {
      goBtnIcon.SetActive( true );
      timer = 0f;
      txtState = E_TEXT_STATE.UPDATE_NEXT;
    }
  }
  protected virtual void _updateNext()
  {
    if( GameInput.getKeyDown( GS_Input.E_KEY.A , GameInput.getInputType() ) )
    {
      Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter" , GS_AudioMng.E_SE_PLAY_TYPE.LARGE , true );
      goBtnIcon.SetActive( false );
      // Segments of the same label are shown in turn before the step is handed to _nextText.
      if( IsStillStepMsg )
      {
        _getMoreStepText();
        return;
      }
      _nextText();
    }
  }

  protected virtual bool _canSkipText()
  {
    // Segments of three characters or fewer can't be skipped.
    if( txtMsg.Tmp.text.Length <= 3 )
    {
      return false;
    }

    var type    = GameInput.getInputType();
    bool pushA  = GameInput.getKeyDown( GS_Input.E_KEY.A , type );
    bool pushB  = GameInput.getKeyDown( GS_Input.E_KEY.B , type );
    if( pushA || pushB )
    {
      return true;
    }

    return false;
  }
  public virtual void init( float txtWaitTime , float txtSpeed , float waitNextTime )
  {
    // txtWaitTime -> ウィンドウが開いてからの待ち時間 ( 英語だと読む時間即す )
    // txtSpeed    ->  1文字ずつ表示してくスピード
    // waitNextTime -> テキスト表示し終わってからの待ち時間
    msgData                                 = new List<string>();
    txtState                                = PS_BaseTutorialGuide.E_TEXT_STATE.UPDATE_ANIM;
    this.txtWaitTime                        = txtWaitTime;
    this.txtSpeed                           = txtSpeed;
    this.waitNextTime                       = waitNextTime;
    goBtnIcon.SetActive( false );
    // Loads the talk sound that _txtSe plays.
    Singleton<GS_AudioMng>.Instance.loadAudioClip( "SE_Talk" , GS_AudioMng.E_LOAD_TYPE.GAME );
  }
  /// <summary>
  /// Called once per frame by the owner; only one phase handler runs per call.
  /// </summary>
  public void update()
  {
    switch (txtState)
    {
    case E_TEXT_STATE.UPDATE_ANIM:
      _updateAnim();
      break;
    case E_TEXT_STATE.WAIT_NEXT:
      _updateWaitNext();
      break;
    case E_TEXT_STATE.UPDATE_NEXT:
      _updateNext();
      break;
    }
  }
  public virtual void pause()
  {
    // Each piece is optional and skipped when unassigned; an animator speed of 0 freezes it
    // without losing its state.
    if( animator!=null)
    {
      animator.speed        = 0f;
    }
    if( focusArrow!=null)
    {
      focusArrow.Stop();
    }
    if( txtArrow!=null)
    {
      txtArrow.Stop();
    }
  }
  public virtual void unpause()
  {
    if( animator!=null)
    {
      animator.speed  = 1f;
    }
    if( focusArrow!=null)
    {
      focusArrow.Play();
    }
    if( txtArrow!=null)
    {
      txtArrow.Play();
    }
  }
  public void updateNext()
  {
    // Click input path: WAIT_NEXT ignores the click, so the continue icon must be showing before a
    // click can advance.
    switch (txtState)
    {
    case E_TEXT_STATE.UPDATE_ANIM:
      // Shows the whole segment and moves to WAIT_NEXT; the counter step below then runs only when
      // timer has already reached txtSpeed.
      _skipText();
      if( timer >= txtSpeed )
      {
        txtMsg.Tmp.maxVisibleCharacters++;
        timer = 0f;
        if( txtMsg.Tmp.maxVisibleCharacters >= currentMsgLength )
        {
          txtState = E_TEXT_STATE.WAIT_NEXT;
          return;
        }
        _txtSe();
      }
      break;
    case E_TEXT_STATE.UPDATE_NEXT:
      // Same confirmation handling as _updateNext, without needing the A key.
      Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter" , GS_AudioMng.E_SE_PLAY_TYPE.LARGE , true );
      goBtnIcon.SetActive( false );
      if( IsStillStepMsg )
      {
        _getMoreStepText();
        return;
      }
      _nextText();
      break;
    }
  }
}
