/*
 * Stand-in for Unity's UI, events and event system (not Unity itself): Graphic, Text, Image,
 * RawImage, Button with onClick, ScrollRect and its drag handlers, UnityEvent and UnityAction, the
 * pointer handler interfaces and PointerEventData. Nothing is drawn; the host's `show` lists them.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IInitializePotentialDragHandler : IEventSystemHandler
    {
        void OnInitializePotentialDrag(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    /// <summary>
    /// Unlike Unity's Button, this one handles no pointer events, so interactable blocks nothing
    /// and onClick runs only when it is invoked directly.
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }

    /// <summary>A scroll view: a drag moves normalizedPosition by the finger's move over the content's scrollable size.</summary>
    public class ScrollRect : Behaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 normalizedPosition { get; set; }

        protected virtual void Start()
        {
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        /// <summary>
        /// This changes normalizedPosition at once, with none of the elastic overshoot or inertia
        /// that Unity's ScrollRect applies by moving the content. For example, with a view height
        /// of 400 and a content height of 600, the scrollable height is 200, and a delta.y of 50
        /// takes y from 0.5 to 0.25.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            var view = ((RectTransform)transform).sizeDelta;
            var scrollable = content.sizeDelta - view;
            var position = normalizedPosition;
            if (horizontal && scrollable.x > 0) position.x = Mathf.Clamp01(position.x - eventData.delta.x / scrollable.x);
            if (vertical && scrollable.y > 0) position.y = Mathf.Clamp01(position.y - eventData.delta.y / scrollable.y);
            normalizedPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
