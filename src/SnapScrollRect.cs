using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Pages of a horizontal ScrollRect: page i of n sits at horizontalNormalizedPosition i / (n - 1).
/// A drag moves the pages with the pointer and snaps to the nearest page when it ends.
/// </summary>
public class SnapScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    const float PAGE_WIDTH = 640; // as SelectLevelController lays out its pages

    public ScrollRect scroll;
    public Action<int> onPageChanged;

    int numPages = 1;
    int page = -1;
    float beginPosition;
    float beginPointerX;
    Coroutine moving;

    public void InitPoints(int pages)
    {
        numPages = Mathf.Max(1, pages);
        page = -1;
    }

    float PagePosition(int index)
    {
        return numPages > 1 ? (float)index / (numPages - 1) : 0;
    }

    public void SetPage(int index, bool immediately)
    {
        index = Mathf.Clamp(index, 0, numPages - 1);
        if (moving != null)
            StopCoroutine(moving);
        if (immediately)
            scroll.horizontalNormalizedPosition = PagePosition(index);
        else
            moving = StartCoroutine(MoveTo(PagePosition(index)));

        if (index != page)
        {
            page = index;
            if (onPageChanged != null)
                onPageChanged(index);
        }
    }

    IEnumerator MoveTo(float target)
    {
        float start = scroll.horizontalNormalizedPosition;
        for (float t = 0; t < 0.2f; t += Time.deltaTime)
        {
            scroll.horizontalNormalizedPosition = Mathf.Lerp(start, target, t / 0.2f);
            yield return null;
        }
        scroll.horizontalNormalizedPosition = target;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (moving != null)
            StopCoroutine(moving);
        beginPosition = scroll.horizontalNormalizedPosition;
        beginPointerX = Input.mousePosition.x;
    }

    // Dragging left by one page width moves one page on.
    public void OnDrag(PointerEventData eventData)
    {
        if (numPages > 1)
        {
            float moved = (Input.mousePosition.x - beginPointerX) / (PAGE_WIDTH * (numPages - 1));
            scroll.horizontalNormalizedPosition = Mathf.Clamp01(beginPosition - moved);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        SetPage(Mathf.RoundToInt(scroll.horizontalNormalizedPosition * (numPages - 1)), false);
    }
}
