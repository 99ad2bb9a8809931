// Stand-in for Unity (UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI): events and
// the UI widgets' state, with no drawing. A pointer event is delivered by calling its handler.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public enum EventTriggerType { PointerDown, PointerUp }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerDown(BaseEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(BaseEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers)
                if (e.eventID == id)
                    e.callback.Invoke(eventData);
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A click reaches the listeners only on an active, interactable button.</summary>
        public void OnPointerClick(BaseEventData eventData)
        {
            if (gameObject.activeInHierarchy && interactable)
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// A plain field: setting it raises no event, unlike Unity's Toggle.isOn, which fires
        /// onValueChanged.
        /// </summary>
        public bool isOn;
    }

    public class Slider : Selectable
    {
        private float current;
        public float minValue = 0f, maxValue = 1f;
        /// <summary>
        /// Clamps into the range but raises no event, unlike Unity's Slider, whose setter fires
        /// onValueChanged.
        /// </summary>
        public float value { get => current; set => current = value < minValue ? minValue : value > maxValue ? maxValue : value; }
    }
}
