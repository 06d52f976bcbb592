using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class NestedScrollRect : ScrollRect
{
    bool routeToParent;

    /// <summary>
    /// This function is called when the user's finger touches the mobile screen.
    /// </summary>
    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        //イベントを親まで通す
        transform.DoParentEventSystemHandler<IInitializePotentialDragHandler>(parent => parent.OnInitializePotentialDrag(eventData));
        base.OnInitializePotentialDrag(eventData);
    }

    /// <summary>
    /// This function is called when dragging our finger across mobile screen.
    /// </summary>
    public override void OnDrag(PointerEventData eventData)
    {
        if (routeToParent)
            transform.DoParentEventSystemHandler<IDragHandler>(parent => parent.OnDrag(eventData));
        else
            base.OnDrag(eventData);
    }

    // Called by a BaseInputModule before a drag is started.
    public override void OnBeginDrag(PointerEventData eventData)
    {
        // vertical->horisontal
        if (!horizontal && Math.Abs(eventData.delta.x) > Math.Abs(eventData.delta.y))
            routeToParent = true;
        else if (!vertical && Math.Abs(eventData.delta.x) < Math.Abs(eventData.delta.y))
            routeToParent = true;
        else
            routeToParent = false;

        if (routeToParent)
            transform.DoParentEventSystemHandler<IBeginDragHandler>(parent => parent.OnBeginDrag(eventData));
        else
            base.OnBeginDrag(eventData);
    }

    // Called by a BaseInputModule before a drag is started.
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (routeToParent)
            transform.DoParentEventSystemHandler<IEndDragHandler>(parent => parent.OnEndDrag(eventData));
        else
            base.OnEndDrag(eventData);
        routeToParent = false;
    }
}
