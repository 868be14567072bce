/*
 * Shows or hides a mouse guide through Animator triggers, following cursor mode only while
 * enabled.
 */
using UnityEngine;

public class PS_PuzzleMouseGuide : MonoBehaviour
{
    private bool bCursorMode = false;
    private bool bEnable = false;

    private void Awake()
    {
        bCursorMode = GameInput.isCursorMode();
        GetComponent<Animator>().SetTrigger(bCursorMode ? "Draw" : "Hide");
    }

    private void Update()
    {
        if (bEnable == false)
        {
            return;
        }

        if (bCursorMode != GameInput.isCursorMode())
        {
            bCursorMode = GameInput.isCursorMode();
            GetComponent<Animator>().SetTrigger(bCursorMode ? "Draw" : "Hide");
        }
    }

    /// <summary>
    /// A drawn guide gets a Hide trigger. If the guide is still enabled in cursor mode, the next
    /// Update sees the mismatch and triggers Draw.
    /// </summary>
    public void setEnable(bool bEnable)
    {
        this.bEnable = bEnable;

        if (bCursorMode)
        {
            bCursorMode = false;
            GetComponent<Animator>().SetTrigger(bCursorMode ? "Draw" : "Hide");
        }
    }
}
