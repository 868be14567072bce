/*
 * Spawns the GAME_START and GAME_CLEAR prefabs under a canvas, plays a sound for each, and reports
 * their end through two events. IsDuringCutin is set when an item is added. endGameStart or
 * endGameFinish clears it after the matching event has run.
 */
using UnityEngine;

public class PS_CutinController : SingletonMono<PS_CutinController>
{
    public enum E_TYPE
    {
        NONE = 0,

        GAME_START,
        GAME_CLEAR,
    }

    [SerializeField] private Transform itemParentCanvas = null;

    [SerializeField] private GameObject prefGameStart = null;

    [SerializeField] private GameObject prefGameEnd = null;

    public event System.Action onEndGameStartAction;
    public event System.Action onEndGameFinishAction;

    public bool IsDuringCutin { get; private set; } = false;

    public void init()
    {
        IsDuringCutin = false;
    }

    public void addItem(E_TYPE eType)
    {
        IsDuringCutin = true;

        switch (eType)
        {
            case E_TYPE.GAME_START:
                Singleton<GS_AudioMng>.Instance.playSE("SE_Puzzle_Start", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                PS_CutinItem itemStart = Instantiate(prefGameStart).GetComponent<PS_CutinItem>();
                // worldPositionStays is false, so the prefab keeps its local layout under the
                // canvas.
                itemStart.transform.SetParent(itemParentCanvas, false);
                itemStart.init(2f, eType);
                break;

            case E_TYPE.GAME_CLEAR:
                Singleton<GS_AudioMng>.Instance.playSE("SE_Puzzle_Finish", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                PS_CutinItem itemClear = Instantiate(prefGameEnd).GetComponent<PS_CutinItem>();
                itemClear.transform.SetParent(itemParentCanvas, false);
                itemClear.init(3f, eType);
                break;
        }
    }

    public void endGameStart()
    {
        // The event needs at least one subscriber, because invoking a null event throws. Handlers
        // still see IsDuringCutin as true.
        onEndGameStartAction();

        IsDuringCutin = false;
    }

    public void endGameFinish()
    {
        onEndGameFinishAction();

        IsDuringCutin = false;
    }
}
