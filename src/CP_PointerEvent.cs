/*
 * Forwards pointer enter, exit, down and up to UnityEvents that can be assigned in the Inspector;
 * down and up also pass this GameObject and the event data. The click, select, deselect, move and
 * submit handlers do nothing, but implementing them still makes the EventSystem deliver those
 * events to this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class CP_PointerEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler, IMoveHandler, ISubmitHandler
{
    public UnityEvent onEnter;
    public UnityEvent onExit;
    public UnityEvent<GameObject, PointerEventData> onDown;
    public UnityEvent<GameObject, PointerEventData> onUp;
        
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Guards against events never assigned, e.g. on a component added from code.
        if (null != onEnter)
            onEnter.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (null != onExit)
            onExit.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (null != onDown)
            onDown.Invoke(gameObject, eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (null != onUp)
            onUp.Invoke(gameObject, eventData);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnSelect(BaseEventData eventData)
    {
    }

    public void OnDeselect(BaseEventData eventData)
    {
    }

    public void OnMove(AxisEventData eventData)
    {
    }

    public void OnSubmit(BaseEventData eventData)
    {
    }
}
