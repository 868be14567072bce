/*
 * Turns a press on a UI object into a short tap, long tap or swipe, and drives an optional
 * Animator through button-state triggers. The pointer handlers only record the press time, the
 * down and up positions and whether the pointer is still held. Update classifies the gesture each
 * frame while a press time is pending, then calls the matching callback. A zero fTapTime means no
 * gesture is pending, and each finished or cancelled gesture sets it back to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class CP_MouseEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    float fTapTime;
    /// <summary>
    /// True from pointer down until release or exit; Update waits for it to clear before choosing
    /// between a tap and a swipe.
    /// </summary>
    bool bTapDown;
    float fLongTapTime;
    float fDistanceSwipe;
    Vector2 vecDownPos;
    Vector2 vecUpPos;
    Animator anim;

    public enum E_DIR
    {
        UP,
        DOWN,
        LEFT,
        RIGHT,
    }

    public UnityAction<GameObject, E_DIR> onSwipe { private get; set; }
    public UnityAction<GameObject> onShortTap { private get; set; }
    public UnityAction<GameObject> onLongTap { private get; set; }

    void Awake()
    {
        fTapTime = 0.0f;
        bTapDown = false;
        fLongTapTime = GS_Def.LONG_TAP_TIME;
        fDistanceSwipe = GS_Def.SWIPE_DISTANCE;
        anim = GetComponent<Animator>();
    }
    void Start()
    {
    }
    void OnDestroy()
    {
    }
    void Update()
    {
        float _fTapTime = fTapTime;

        if (0.0f == _fTapTime)
            return;

        // The long tap fires as soon as the press outlasts fLongTapTime, even while the pointer is
        // still held. With no onLongTap set, the press is never treated as long and is classified
        // only on release.
        if (null != onLongTap && fLongTapTime < Time.time - _fTapTime)
        {
            if (null == onLongTap)
                return;

            _setTrigger(E_BUTTON.HIGHLIGHTED);

            onLongTap(gameObject);

            bTapDown = false;
            fTapTime = 0.0f;

            return;
        }

        // Reached only after release. Movement under fDistanceSwipe on both axes counts as a short
        // tap, and anything else counts as a swipe.
        if (false == bTapDown)
        {
            _setTrigger(E_BUTTON.HIGHLIGHTED);

            if (Mathf.Abs(vecUpPos.x - vecDownPos.x) < fDistanceSwipe &&
                Mathf.Abs(vecUpPos.y - vecDownPos.y) < fDistanceSwipe)
            {
                if (null != onShortTap)
                    onShortTap(gameObject);

            }
            else if (null != onSwipe)
            {
                float fDir = GS_Math.getDirection(vecUpPos.x - vecDownPos.x, vecUpPos.y - vecDownPos.y);
                float fAngle = fDir;

                // fAngle folds the direction into 0..180 so one test serves both sides. For
                // example, fDir 300 gives fAngle 60, which is neither under 45 nor over 135, and
                // fDir is over 180, so the swipe is LEFT. fDir 200 gives 160, so it is DOWN.
                if (180.0f < fAngle)
                    fAngle = 360 - fAngle;

                E_DIR eDir;

                if (fAngle < 45.0f)
                    eDir = E_DIR.UP;

                else if (135.0f < fAngle)
                    eDir = E_DIR.DOWN;

                else if (180.0f < fDir)
                    eDir = E_DIR.LEFT;

                else
                    eDir = E_DIR.RIGHT;

                onSwipe(gameObject, eDir);
            }
            fTapTime = 0.0f;
        }       
    }

    /// <summary>
    /// Indexed by casting E_BUTTON, so this order must match the enum's order.
    /// </summary>
    private string[] BUTTON_TRIGGER = new string[]
    {
        "Normal",
        "Pressed",
        "Highlighted",
        "Disabled",
    };

    private enum E_BUTTON
    {
        NORMAL,
        PRESSED,
        HIGHLIGHTED,
        DISABLED,
    }

    private void _setTrigger(E_BUTTON eAnim)
    {
        if (null == anim)
            return;

        _setTrigger(BUTTON_TRIGGER[(int)eAnim]);
    }
    private void _setTrigger(string sAnim)
    {
        if (null == anim)
            return;

        anim.SetTrigger(sAnim);
    }
    private void _playAnim_cf(E_BUTTON eAnim, float fFixedTime = 0.0f)
    {
        _playAnim_cf(BUTTON_TRIGGER[(int)eAnim], fFixedTime);
    }
    private void _playAnim_cf(string sAnim, float fFixedTime = 0.0f)
    {
        if (null == anim)
            return;

        anim.CrossFade(sAnim, fFixedTime);        
    }
    public void setup(float fLongTapTime)
    {
        this.fLongTapTime = fLongTapTime;
    }
    public void setAnim(Animator anim)
    {
        this.anim = anim;
    }
    /// <summary>
    /// Re-enabling snaps the Animator to Normal and clears every trigger, so none left from before
    /// the disable fires afterward.
    /// </summary>
    public void setAnimEnable(bool bEnable)
    {
        if (null == anim)
            return;

        anim.enabled = bEnable;

        if (anim.enabled)
        {
            _playAnim_cf(BUTTON_TRIGGER[0], 0.0f);

            for (int i = 0; i < BUTTON_TRIGGER.Length; i++)
                anim.ResetTrigger(BUTTON_TRIGGER[i]);
        }
    }

    #region IPointerEvent
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("OnPointerDown : " + gameObject.name + " : " + eventData);
        _playAnim_cf(E_BUTTON.PRESSED);

        vecDownPos = eventData.position;
        bTapDown = true;
        fTapTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A release that ends a drag cancels the gesture, so neither a tap nor a swipe is reported
        // for it.
        if (eventData.dragging)
        {
            fTapTime = 0.0f;

            return;
        }
        vecUpPos = eventData.position;
        bTapDown = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (false == bTapDown)
            return;

        bTapDown = false;
        fTapTime = 0.0f;

        _playAnim_cf(E_BUTTON.HIGHLIGHTED, 0.1f);
    }
    #endregion
}
