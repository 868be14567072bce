/*
 * Pulses the cursor image between the skin's start and end colors, and the color freezes while a
 * window is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_CursorAnim : MonoBehaviour
{
    [SerializeField]
    private Image imgCursor;

    private Color colorStart;
    private Color colorEnd;
    private float animSpeed;

    private void Start()
    {
        colorStart = SingletonMono<PS_GameMng>.Instance.StageSettings.Skin.CursorColorStart;
        colorEnd = SingletonMono<PS_GameMng>.Instance.StageSettings.Skin.CursorColorEnd;
        animSpeed = SingletonMono<PS_GameMng>.Instance.StageSettings.Skin.CursorAnimSpeed;

        imgCursor.color = colorStart;
    }

    private void Update()
    {
        if (Singleton<GS_WindowMng>.Instance.isDrawWindow()) { return; }

        // PingPong runs from 0 to 1 and back. One full start-end-start cycle therefore takes 2 /
        // animSpeed seconds, so an animSpeed of 0.5 gives 4 seconds.
        imgCursor.color = Color.Lerp(colorStart, colorEnd, Mathf.PingPong(Time.time * animSpeed, 1f));
    }
}
