/*
 * Stand-in for UnityEngine.UI and UnityEngine.Events: graphics keep colours, sprites, text and
 * fill; Button, Slider, ScrollRect and InputField carry the events and values the scripts use
 * (a Slider clamps and reports a changed value; an InputField writes its child "Text").
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour { public int pixelDragThreshold = 10; }

    public class PointerEventData { public Vector2 position; }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour { public Color color = Color.white; }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public Type type;
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic { public string text = ""; }

    public class Selectable : UIBehaviour { public bool interactable = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();
        internal override void CloneState() { base.CloneState(); onClick = new ButtonClickedEvent(); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float current;
        public float minValue = 0, maxValue = 1;
        public SliderEvent onValueChanged { get; private set; } = new SliderEvent();
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
        internal override void CloneState() { base.CloneState(); onValueChanged = new SliderEvent(); }
    }

    public class Scrollbar : Selectable { }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        /// <summary>
        /// A plain stored number here; in Unity it is computed from the content and viewport bounds
        /// and setting it moves the content.
        /// </summary>
        public float verticalNormalizedPosition = 1;
        public ScrollRectEvent onValueChanged { get; private set; } = new ScrollRectEvent();
        internal override void CloneState() { base.CloneState(); onValueChanged = new ScrollRectEvent(); }
    }

    public class InputField : Selectable
    {
        public string text
        {
            // Reads and writes the child named "Text", giving "" without one, whereas Unity's
            // InputField keeps its own text.
            get { Text t = transform.Find("Text")?.GetComponent<Text>(); return t == null ? "" : t.text; }
            set { Text t = transform.Find("Text")?.GetComponent<Text>(); if (t != null) t.text = value; }
        }
    }
}
