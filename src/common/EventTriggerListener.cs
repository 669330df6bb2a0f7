/*
 * Lets code attach click and pointer-up callbacks to any object. Get reuses the object's listener
 * or adds one, and each override passes the event on together with the object it came from.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace common
{
    /// <summary>
    /// Passes pointer events on an object to plain delegates.
    /// </summary>
    public class EventTriggerListener : EventTrigger
    {
        public delegate void VoidDelegate(GameObject go, PointerEventData eventData);
        public VoidDelegate onClick;
        public VoidDelegate onUp;

        /// <summary>
        /// Every caller of Get on one object receives the same listener, so they all share its
        /// onClick and onUp slots.
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
                listener = go.AddComponent<EventTriggerListener>();
            return listener;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
                onClick(gameObject, eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null)
                onUp(gameObject, eventData);
        }
    }
}
