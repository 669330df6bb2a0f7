using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
/// <summary>
/// A horizontal row of equal cells moved by dragging; on release the centred cell snaps into place.
/// </summary>
public class ScrollCorrect : MonoBehaviour, IDragHandler, IEndDragHandler {
    public RectTransform content;
    public float cellWidth = 300;
    public UnityAction<int> onSetCurrent;
    public UnityAction onStop;
    Tweener _snapTween;

    public void init()
    {
        content.anchoredPosition = new Vector2(0, content.anchoredPosition.y);
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (_snapTween != null)
            _snapTween.Kill();
        // The content stays within its cells: x runs from 0 (first centred) to -cellWidth per further cell.
        float x = Mathf.Clamp(content.anchoredPosition.x + eventData.delta.x, -cellWidth * (content.childCount - 1), 0);
        content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);
        if (onSetCurrent != null)
            onSetCurrent(currentIndex());
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        Vector2 target = new Vector2(-cellWidth * currentIndex(), content.anchoredPosition.y);
        _snapTween = DOTween.To(() => content.anchoredPosition, x => content.anchoredPosition = x, target, 0.2f);
        _snapTween.OnComplete(() => {
            if (onStop != null)
                onStop();
        });
    }
    int currentIndex()
    {
        return Mathf.RoundToInt(-content.anchoredPosition.x / cellWidth);
    }
}
