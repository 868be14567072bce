/*
 * Scrolls a TextMeshPro line leftward when it is wider than this object's rect. init measures the
 * text and decides whether scrolling is needed. startScroll begins a loop: wait waitTime seconds,
 * move left at speed units per second until the text has travelled txtWidth, then snap back to
 * zero and wait again. Example: preferred width 500 in a 300-wide rect with speed 100 gives
 * txtWidth 510 and about 5.1 seconds of movement per loop.
 */
using TMPro;
using UnityEngine;
public class PS_TextScroll : MonoBehaviour
{
  [SerializeField]
  [Header("Tipsを設定するText")]
  private TextMeshProUGUI txtMsg = default;
  [SerializeField]
  private Transform txtPos = default;
  [SerializeField]
  private float speed       = 1f;
  [SerializeField]
  [Header("スクロール待ち時間")]
  private float waitTime = 2f;
  private enum E_STATE
  {
    STOP,
    WAIT,
    SCROLL,
  }
  private RectTransform parent  = default;
  private E_STATE state         = E_STATE.STOP;
  private bool isOverSize       = false;
  private float txtWidth        = 0f;
  private float timer           = 0f;
  private void Update()
  {
    switch( state )
    {
    case E_STATE.WAIT:
      timer += Time.deltaTime;
      // Text that fits stays in WAIT and never moves.
      if( timer >= waitTime && isOverSize )
      {
        state = E_STATE.SCROLL;
      }
      break;
    case E_STATE.SCROLL:
      txtPos.localPosition += Vector3.left * speed * Time.deltaTime;
      if( txtPos.localPosition.x <= -txtWidth )
      {
        txtPos.localPosition      = Vector3.right * txtWidth;
        state                     = E_STATE.WAIT;
        txtPos.localPosition      = Vector3.zero;
        timer                     = 0f;
      }
      break;
    }
  }
  public void init( string text, bool isNecessarilyScroll = false )
  {
    state                         = E_STATE.STOP;
    timer                         = 0f;
    parent                        = GetComponent<RectTransform>();
    txtMsg.SetText( text );
    var size                      = new Vector2( txtMsg.preferredWidth , txtMsg.preferredHeight );
    isOverSize                    = ( size.x > parent.sizeDelta.x );
    // Forced scrolling sets the flag even when the text fits.
    if( isNecessarilyScroll )
    {
      isOverSize = true;
    }
    if( isOverSize )
    {
      txtMsg.rectTransform.sizeDelta  = size;
      txtWidth                        = ( txtMsg.rectTransform.sizeDelta.x + 10f );
    }
    else
    {
      // Text that fits fills the parent rect instead.
      txtMsg.rectTransform.sizeDelta  = parent.sizeDelta;
    }
  }
  public void startScroll()
  {
    state = E_STATE.WAIT;
    txtPos.localPosition = Vector3.zero;
    timer                = 0f;
  }
  public void stopScroll()
  {
    state = E_STATE.STOP;
    txtPos.localPosition = Vector3.zero;
    timer                = 0f;
  }
}
