// Stand-in for the Unity engine: events, the event system and the UI components (state only).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Unity's Button also ignores a click that is not from the left button or that reaches an
    /// inactive button, while this stub checks only interactable.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    /// <summary>The pointer is over a UI object, and it is selected, for the frames of a host click.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject => Host.pointerTarget;
        public bool IsPointerOverGameObject() => Host.pointerTarget != null;
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();

        void OnEnable() => current = this;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1f;
        float valueField;
        /// <summary>
        /// The setter here only clamps, so onValueChanged is never raised, unlike Unity's Slider,
        /// which raises it when the value changes.
        /// </summary>
        public float value { get => valueField; set => valueField = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}
