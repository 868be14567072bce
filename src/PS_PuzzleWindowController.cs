/*
 * Routes button presses from the puzzle's pause, hint and confirm windows to PS_GameMng actions
 * and plays sounds. Each window is opened through GS_WindowMng with _onWindowClick as its
 * callback, which dispatches on the window GameObject's name and the button type. winMode records
 * whether the pending confirm window came from reset or quit, so the shared Win_Confirm handler
 * knows which action to run. pauseWinFilter is shown while a confirm window is open. init must run
 * first to clear the mode and hide the filter.
 */
using UnityEngine;
using System.Collections.Generic;


public class PS_PuzzleWindowController : MonoBehaviour
{
    private enum E_WIN_MODE { NONE, RESET, QUIT}

    [SerializeField] private Canvas pauseWinFilter = null;

    /// <summary>
    /// _openResetWindow and _openQuitWindow set this value, and the Win_Confirm branch reads it.
    /// With NONE, confirming runs neither action.
    /// </summary>
    private E_WIN_MODE winMode = E_WIN_MODE.NONE;

    /// <summary>
    /// eType is a GS_WindowMng.E_BTN_TYPE cast to int. A window name that matches no case does
    /// nothing.
    /// </summary>
    private void _onWindowClick(GameObject go,int eType)
    {
        switch (go.name)
        {
            case "Win_UseHint":
                if (eType == (int)GS_WindowMng.E_BTN_TYPE.CLOSE)
                {
                    GS_AudioMng.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                }
                else if((int)GS_WindowMng.E_BTN_TYPE.L == eType)
                {
                    GS_AudioMng.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                    _hint();
                }               
                // Pause is closed whatever button was pressed, including button types that play no
                // sound.
                PS_GameMng.Instance.closePause();
                break;

            case "Win_Pause":
                if (eType == (int)GS_WindowMng.E_BTN_TYPE.CLOSE)
                {
                    _closePause();
                }
                else if((int)GS_WindowMng.E_BTN_TYPE.L == eType)
                {
                    _openResetWindow();
                }                
                else if ((int)GS_WindowMng.E_BTN_TYPE.R == eType)
                {
                    _suspend();
                }                
                else if ((int)GS_WindowMng.E_BTN_TYPE.C == eType)
                {
                    _openQuitWindow();
                }
                break;

            case "Win_Confirm":
                // L confirms. The action chosen by winMode runs first, then the current window
                // closes; with NONE only the window closes.
                if ((int)GS_WindowMng.E_BTN_TYPE.L == eType)
                {
                    GS_AudioMng.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                    switch (winMode)
                    {
                        case E_WIN_MODE.RESET:
                            _resetPuzzle();
                            
                            break;
                        case E_WIN_MODE.QUIT:
                            _quitPuzzle();
                            
                            break;
                    }
                    GS_WindowMng.Instance.closeWindow();
                }
                else if ((int)GS_WindowMng.E_BTN_TYPE.R == eType)
                {
                    GS_AudioMng.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
                    // Cancel passes the current window's previous-window id to closeWindow. It
                    // also hides the filter that _openResetWindow or _openQuitWindow showed.
                    GS_WindowMng.Instance.closeWindow(GS_WindowMng.Instance.getCurrentWindow().getPrevWindowId());
                    pauseWinFilter.gameObject.SetActive(false);
                }
                break;
        }
    }
    private void _openResetWindow()
    {
        winMode = E_WIN_MODE.RESET;
        Dictionary<string, string> data = new Dictionary<string, string>();
        string confirm = GameData.Instance.getLabel("PUZZLE_CHECK_RESET_MSG");
        data.Add(GS_WindowMng.KEY_TITLE, confirm);
        // The localized question goes under KEY_TITLE, and clicks on the new window come back to
        // _onWindowClick.
        GS_WindowMng.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_Confirm", data, _onWindowClick);
        pauseWinFilter.gameObject.SetActive(true);
    }
    private void _openQuitWindow()
    {
        winMode = E_WIN_MODE.QUIT;
        Dictionary<string, string> data = new Dictionary<string, string>();
        string confirm = GameData.Instance.getLabel("PUZZLE_CHECK_QUIT_MSG");
        data.Add(GS_WindowMng.KEY_TITLE, confirm);
        GS_WindowMng.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_Confirm", data, _onWindowClick);
        pauseWinFilter.gameObject.SetActive(true);
    }
    private void _hint()
    {
        // The game manager's hint is an iterator, so it runs as a coroutine hosted on this
        // component.
        StartCoroutine(PS_GameMng.Instance.hint());
    }
    private void _suspend()
    {
        // Suspend and quit both close the pause afterwards. Reset leaves closing to the confirm
        // branch.
        PS_GameMng.Instance.suspend();
        _closePause();
    }
    private void _resetPuzzle()
    {
        PS_GameMng.Instance.resetPuzzle();
    }
    private void _quitPuzzle()
    {
        PS_GameMng.Instance.quitPuzzle();
        _closePause();
    }
    private void _closePause()
    {
        PS_GameMng.Instance.closePause();
    }

    

    public void init()
    {        
        winMode = E_WIN_MODE.NONE;
        // Puts the filter canvas on the Common_Canvas sorting layer before it is first hidden.
        pauseWinFilter.sortingLayerName = "Common_Canvas";
        pauseWinFilter.gameObject.SetActive(false);
    }
    public void openPauseWindow()
    {
        GS_WindowMng.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_Pause", null, _onWindowClick);
    }
    public void openHintWindow()
    {
        // The sound plays here on opening. The Win_UseHint branch plays sounds only for its own
        // buttons.
        GS_AudioMng.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        GS_WindowMng.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_UseHint", null, _onWindowClick);
    }
}
