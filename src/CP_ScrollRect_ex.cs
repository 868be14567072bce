/*
 * A ScrollRect for use inside another scroll view. A drag mostly along an axis this view cannot
 * scroll is handed to scrollParent from begin to end, and any other drag scrolls this view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CP_ScrollRect_ex : ScrollRect
{
    bool routeToParent = false;

    [SerializeField]
    public ScrollRect scrollParent;

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        base.OnInitializePotentialDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (routeToParent)
        {
            if (scrollParent)
                this.scrollParent.OnDrag(eventData);
        }
        else
            base.OnDrag(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Decided once from the first drag delta. With horizontal off, delta (10, 3) goes to the
        // parent, and equal magnitudes keep the drag here. If scrollParent is unset, a routed drag
        // moves nothing.
        if (!this.horizontal && Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
            routeToParent = true;
        else if(!this.vertical && Mathf.Abs(eventData.delta.x) < Mathf.Abs(eventData.delta.y) )
            routeToParent = true;
        else
            routeToParent = false;
                
        if (routeToParent)
        {
            if (scrollParent)
                this.scrollParent.OnBeginDrag(eventData);
        }
        else
            base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (routeToParent)
        {
            if (scrollParent)
                this.scrollParent.OnEndDrag(eventData);
        }
        else
            base.OnEndDrag(eventData);

        // Reset so the next drag decides afresh.
        routeToParent = false;
    }    
}
