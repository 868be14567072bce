/*
 * Shows how many hints remain out of 3, as a "n/3" label, and swaps from the On object to the Off
 * object once the count reaches zero.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// init must run before setHintCount so that the On object is the visible one at the start.
/// </summary>
public class PS_HintUI : MonoBehaviour {
	[SerializeField] private TextMeshProUGUI txtHintCountOn = null;
	[SerializeField] private TextMeshProUGUI txtHintCountOff = null;
    [SerializeField] private GameObject goOn = null;
    [SerializeField] private GameObject goOff = null;

    public void init() {
		/* ヒント残数 */
		setHintCount( 3 );
		goOn.SetActive( true );
		goOff.SetActive( false );
	}

	public void setHintCount(int hintCount) {
		/* ヒント残数 */
		txtHintCountOn.SetText( string.Format( "{0}/{1}", hintCount, 3 ) );
		// Only zero changes which object is shown; any other count just rewrites the On label, for
		// example 2 gives "2/3".
		if( hintCount == 0 ) {
			goOn.SetActive( false );
			goOff.SetActive( true );
			txtHintCountOff.SetText( string.Format( "{0}/{1}", hintCount, 3 ) );
		}
	}
}
