// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the widgets'
// state and events only; nothing is drawn. Not Unity: written from the scripts' calls only.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class RawImage : Graphic
    {
        public Texture texture;
    }
    public class GridLayoutGroup : Behaviour { }
    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
    public class Toggle : Behaviour
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
    }
    public class Slider : Behaviour
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// This stub always clamps the value to 0..1 because it has no minValue or maxValue, unlike
        /// Unity's Slider.
        /// </summary>
        [SerializeField] float m_Value;
        /// <summary>A change calls the listeners, as a player's drag does.</summary>
        public float value { get => m_Value; set { value = Mathf.Clamp01(value); if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); } }
    }
    /// <summary>
    /// The content is a column (and a row) of its active children, itemSize each, seen through viewSize.
    /// A drag moves the content by its delta; the normalized positions follow from the content's size.
    /// </summary>
    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public Transform content;
        public float itemSize = 100;
        public float viewSize = 300;
        float offsetX, offsetY;
        /// <summary>
        /// Both axes share this one extent, taken from the count of active children times itemSize,
        /// whereas Unity measures the content and viewport rects.
        /// </summary>
        float Extent()
        {
            int n = 0;
            foreach (Transform t in content) if (t.gameObject.activeSelf) n++;
            return Math.Max(0, n * itemSize - viewSize);
        }
        public float verticalNormalizedPosition
        {
            get { float e = Extent(); return e <= 0 ? 1 : 1 - Mathf.Clamp(offsetY, 0, e) / e; }
            set => offsetY = (1 - value) * Extent();
        }
        public float horizontalNormalizedPosition
        {
            get { float e = Extent(); return e <= 0 ? 0 : Mathf.Clamp(offsetX, 0, e) / e; }
            set => offsetX = value * Extent();
        }
        public void OnBeginDrag(PointerEventData data) { }
        public void OnDrag(PointerEventData data)
        {
            // In this stub, drags clamp at the ends; Unity's default elastic movement lets the
            // content overshoot and spring back.
            offsetY = Mathf.Clamp(offsetY + data.delta.y, 0, Extent());
            offsetX = Mathf.Clamp(offsetX - data.delta.x, 0, Extent());
        }
        public void OnEndDrag(PointerEventData data) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        /// <summary>The host sets it to the clicked object before invoking, as Unity does.</summary>
        public GameObject currentSelectedGameObject;
        void Awake() { current = this; }
    }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public enum EventTriggerType { PointerDown, PointerUp }
    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }
        public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
    }
}
