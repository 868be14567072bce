using UnityEngine;

/// <summary>
/// Counts elapsed seconds while running. It starts stopped and can resume from an earlier time
/// passed to the constructor.
/// </summary>
public class PS_Timer {
	private bool isStop;

	public float ElapsedTime { get; private set; }

	public PS_Timer(float interruptionTime = 0.0f) {
		this.isStop = true;
		ElapsedTime = interruptionTime;
	}

	public void update() {
		// Nothing accumulates until startTimer has been called.
		if( isStop ) { return; }
		// 途中参加もあり得るので経過時間と加算
		ElapsedTime += Time.deltaTime;
		// Keeps the total between 0 and 359999 seconds, however long the timer runs.
		ElapsedTime = Mathf.Clamp( ElapsedTime, 0.0f, 359999.0f );
	}

	public void startTimer() {
		isStop = false;
	}

	public void stopTimer() {
		isStop = true;
	}
}
