// Stand-in for Unity's UI, events and event system: the members the game's scripts call.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _calls.Add(call);
        public void RemoveListener(UnityAction call) => _calls.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in _calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    // Unity's version runs the entries set in the inspector; none are set here, so the base does nothing.
    public class EventTrigger : MonoBehaviour, IPointerUpHandler, IPointerClickHandler
    {
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        /// <summary>
        /// A missing sprite throws here, unlike Unity, which leaves the size unchanged.
        /// </summary>
        public void SetNativeSize() => rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        /// <summary>
        /// Calls the listeners on every click, unlike Unity's Button, which does nothing while it
        /// is inactive or not interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }
}
