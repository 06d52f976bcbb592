/*
 * A horizontal scroll rect that snaps to one of two pages, at normalized x 0 or 1. At the end of a
 * drag or after SetPage, Update eases toward the target page and then raises the page-index event.
 * The event fires only when the target page differs from the page the move started on.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SnapScrollRect : ScrollRect
{
    private static readonly float PageSizeX = 1242;

    /// <summary>
    /// Bias added to x before rounding, so a short drag is enough to move to the other page.
    /// </summary>
    private static readonly float CompletionValueSize = 0.6f;

    public int CurrentPageIndex { get; private set; }

    private Vector2 targetPosition;

    private float dragBeginPosition;

    private bool dragging;

    private int prevIndex;

    private int nextIndex;

    readonly Subject<int> pageIndexChangeObservable = new Subject<int>();

    protected override void Start()
    {
        base.Start();
        // Applies any SetPage call made before Start, so the view opens on that page.
        normalizedPosition = targetPosition;
    }

    public IObservable<int> OnPageIndexChangeObservable()
    {
        return pageIndexChangeObservable;
    }
    
    /// <summary>
    /// Repeating a call with the current target does nothing. prevIndex records where the move
    /// started, so Update can tell whether the page changed.
    /// </summary>
    public void SetPage(int index)
    {
        if (nextIndex == index) return;
        prevIndex = nextIndex;
        nextIndex = index;
        targetPosition = SnapPosition(nextIndex);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        dragBeginPosition = normalizedPosition.x;
        // The page the drag started on; the event is skipped if the drag snaps back to it.
        prevIndex = CurrentPageIndex;
        dragging = true;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        nextIndex = SnapSceneIndex();
        targetPosition = SnapPosition(nextIndex);
        dragging = false;
    }

    void Update()
    {
        if (dragging || normalizedPosition == targetPosition) return;

        // Moves 14·deltaTime of the remaining distance each frame, about 23% at 60 fps, and jumps
        // to the target once within 0.08.
        if (Vector2.Distance(normalizedPosition, targetPosition) > 0.08f)
        {
            normalizedPosition = Vector2.Lerp(normalizedPosition, targetPosition, 14*Time.deltaTime);
        }
        else
        {
            normalizedPosition = targetPosition;
            // The target is reached, but the page did not change, so no event is raised.
            if (prevIndex == nextIndex) return;
            CurrentPageIndex = nextIndex;
            pageIndexChangeObservable.OnNext(nextIndex);
        }
    }

    /// <summary>
    /// The bias follows the drag direction. For example, a drag from 0 to x 0.45 gives round(1.05)
    /// = 1, and a drag from 1 to x 0.7 gives round(0.1) = 0. The result is clamped to the two
    /// pages.
    /// </summary>
    int SnapSceneIndex()
    {
        float completion;
        if(dragBeginPosition - normalizedPosition.x <= 0)//start pos is left
        {
            completion = CompletionValueSize;
        }
        else//start pos is right
        {
            completion = -CompletionValueSize;
        }
        var index = Mathf.RoundToInt(normalizedPosition.x + completion);
        index = Mathf.Clamp(index, 0, 1);
        return index;
    }

    Vector2 SnapPosition(int index)
    {
        // The y position is kept, so only the horizontal position snaps.
        return new Vector2(index, normalizedPosition.y);
    }
}
