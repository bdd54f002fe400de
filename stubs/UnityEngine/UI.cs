// Stand-in for the engine's UI (Text, Image, Button, Slider), UnityEvent with the scene's
// persistent listeners, and the pointer events of EventSystems. Written from the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> persistentListeners = new List<UnityAction>();
        [NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>A listener wired in the scene: it survives RemoveAllListeners, as in the engine.</summary>
        public void AddPersistentListener(UnityAction call) { persistentListeners.Add(call); }
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (var call in persistentListeners.ToArray()) call();
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is ignored in this stub; the engine's event data keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    /// <summary>Stand-in for the scene's event trigger: calls its listeners on pointer up.</summary>
    public class EventTrigger : MonoBehaviour, IPointerUpHandler
    {
        public Events.UnityEvent pointerUp = new Events.UnityEvent();
        public void OnPointerUp(PointerEventData eventData) { pointerUp.Invoke(); }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// Gives null here on a plain Transform; the engine's Graphic always has a RectTransform.
        /// </summary>
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        private float fillAmountField = 1f;
        public Sprite sprite;

        /// <summary>Kept within 0..1, as in the engine.</summary>
        public float fillAmount
        {
            get { return fillAmountField; }
            set { fillAmountField = Mathf.Clamp01(value); }
        }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        private float valueField;
        public float minValue = 0f;
        public float maxValue = 1f;

        public float value
        {
            get { return valueField; }
            // No change event fires here, unlike the engine's Slider, which also reclamps when
            // minValue or maxValue change.
            set { valueField = Mathf.Clamp(value, minValue, maxValue); }
        }
    }
}
