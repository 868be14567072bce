/*
 * Counts down a cut-in's display time after init. When it expires, it tells the cut-in controller
 * that the game-start or game-clear cut-in has ended, then destroys its own object.
 */
using UnityEngine;

public class PS_CutinItem : MonoBehaviour
{
    private float timeLimit;
    public PS_CutinController.E_TYPE eType { get; private set; }
    public bool IsStart { get; private set; }

    private void Update()
    {
        // An item of type NONE, or one not yet started, does not count down.
        if (eType == PS_CutinController.E_TYPE.NONE) { return; }
        if (!IsStart) { return; }

        timeLimit -= Time.deltaTime;
        if (timeLimit <= 0)
        {
            switch (eType)
            {
                case PS_CutinController.E_TYPE.GAME_START :
                    { SingletonMono<PS_CutinController>.Instance.endGameStart(); break; }

                case PS_CutinController.E_TYPE.GAME_CLEAR :
                    { SingletonMono<PS_CutinController>.Instance.endGameFinish(); break; }
            }
            // Runs for every type, so an expired item of any other type is destroyed without
            // notifying the controller.
            stop();
        }
    }

    public void init(float timeLimit, PS_CutinController.E_TYPE eType)
    {
        this.timeLimit = timeLimit;
        this.eType = eType;

        IsStart = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Resumes the countdown from the time remaining, not from the value given to init.
    /// </summary>
    public void play()
    {
        IsStart = true;
        gameObject.SetActive(true);
    }

    public void stop()
    {
        eType = PS_CutinController.E_TYPE.NONE;

        Destroy(gameObject);
    }
}
