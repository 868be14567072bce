/*
 * Writes strings that are already formatted into two labels: the running timer and the best time.
 */
using UnityEngine;
using TMPro;

public class PS_TimerView : MonoBehaviour {
	[SerializeField] private TextMeshProUGUI txtTimer = null;
	[SerializeField] private TextMeshProUGUI txtBestTime = null;

	public void setTimer(string time) {
		txtTimer.SetText( time );
	}

	public void setBestTime(string bestTime) {
		txtBestTime.SetText( bestTime );
	}

}
