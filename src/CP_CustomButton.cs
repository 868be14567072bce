/*
 * A selectable button that shows its state through Animator triggers and times each press to tell
 * a click from a long press. Pointer down arms a press flag and resets a timer. While the flag is
 * armed, Update adds frame time, and when the total reaches fPrassTime it raises onLongClick and
 * disarms, so the following pointer up raises nothing. A pointer up while still armed raises
 * onClick, unless the hold has run past fClickTime. Deselect always disarms the press, and exit
 * disarms it only when fClickTime is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Button with click, long press and an animator driven by triggers. Press handling is guarded by
/// Interactable, so it only runs while the button is enabled through setEnable.
/// </summary>
public class CP_CustomButton : Selectable
{
    [SerializeField]
    private Animator anim;

    public UnityEvent<GameObject> onClick;
    public UnityEvent<GameObject> onLongClick;
    public UnityEvent<GameObject, PointerEventData> onEnter;
    public UnityEvent<GameObject, PointerEventData> onExit;
    public UnityEvent<GameObject, PointerEventData> onDown;
    public UnityEvent<GameObject, PointerEventData> onUp;

    [SerializeField]
    private bool Interactable = true;
    [SerializeField]
    private float fClickTime = 0.0f;
    [SerializeField]
    private float fPrassTime = 1.0f;

    private bool bPrassButton = false;
    private float fPrassTimer = 0.0f;

    protected override void Awake()
    {
        base.Awake();

        if (!Interactable)
        {
            _setAnimState("Disabled");
        }
    }

    private void Update()
    {
        if (bPrassButton)
        {
            // A long press is timed only while fClickTime is positive. With the default of 0 the
            // timer never advances, so a hold of any length ends as a normal click on release.
            if(0.0f < fClickTime)
            {
                fPrassTimer += Time.deltaTime;

                // With fPrassTime at 1.0 and 60 fps, this fires on about the 60th frame of the
                // hold.
                if (fPrassTime <= fPrassTimer)
                {
                    // Disarming here means the later pointer up finds bPrassButton false and
                    // raises no onClick.
                    bPrassButton = false;
                    fPrassTimer = 0.0f;

                    onLongClick?.Invoke(this.gameObject);

                    _setAnimState("Click");
                }
            }
        }
    }

    private void _setAnimState(string sState)
    {
        // Does nothing when no Animator is assigned, so presses still work without animation.
        if (anim != null)
        {
            anim.SetTrigger(sState);
        }
    }

    public void setEnable(bool bEnable)
    {
        // Only this private flag changes. The base Selectable.interactable property keeps its own
        // value.
        Interactable = bEnable;

        if (!Interactable)
        {
            _setAnimState("Disabled");
        }
        else
        {
            _setAnimState("Normal");
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if (Interactable)
        {
            _setAnimState("Highlighted");
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (Interactable)
        {
            // When fClickTime is 0, leaving the button keeps the press armed, so a later pointer
            // up can still raise onClick.
            if(0.0f != fClickTime)
            {
                bPrassButton = false;
                _setAnimState("Normal");
            }
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (Interactable)
        {
            // Arms the press and restarts the timer, so each press is measured from zero.
            bPrassButton = true;
            fPrassTimer = 0.0f;
            _setAnimState("Pressed");
        }
    }


    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (Interactable)
        {
            if (bPrassButton)
            {
                bPrassButton = false;

                // With fClickTime 0.3 and fPrassTime 1.0, a release after 0.5 s returns here
                // without onClick. A release after 0.2 s falls through and counts as a click.
                if(0.0f < fClickTime && fClickTime < fPrassTimer)
                {
                    _setAnimState("Normal");
                    return;
                }

                fPrassTimer = 0.0f;
                
                onClick?.Invoke(this.gameObject);

                _setAnimState("Click");
            }
        }
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        // Losing selection cancels a pending press, so neither a click nor a long press fires
        // until the next pointer down.
        bPrassButton = false;
        _setAnimState("Normal");
    }
}
