/*
 * A two-state switch that moves its knob between startPos and endPos and swaps the graphic's
 * colour. Each pointer-up flips it and then reports the new state through onValChange.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using common;
public class SlideToggle : MonoBehaviour {
    public Vector2 startPos;
    public Vector2 endPos;
    public bool isChosen=false;
    public Color originColor;
    public Color chosenColor;
    public Image targetGraphic;
    public RectTransform slide;
    public UnityEngine.Events.UnityAction<bool> onValChange;
    public void Start () {
        EventTriggerListener.Get(this.gameObject).onUp = onclick;
        setChosen(isChosen);
    }

    /// <summary>
    /// Sets the state and visuals without raising onValChange, so owners can resync it from their
    /// own data without a feedback loop.
    /// </summary>
    public void setChosen(bool val)
    {
        isChosen = val;
        if (isChosen)
        {
            targetGraphic.color = chosenColor;
            slide.anchoredPosition = endPos;
        }
        else
        {
            targetGraphic.color = originColor;
            slide.anchoredPosition = startPos;
        }
    }
    public void onclick(GameObject obj, PointerEventData eventData)
    {
        setChosen(!isChosen);
        if (onValChange != null)
        {
            onValChange(isChosen);
        }
    }
}
