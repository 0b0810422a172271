// Stand-in for Unity's UI, event and input-event modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): Text, Image, Button, Slider, UnityEvent and pointer handlers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> persistent = new List<UnityAction>(), runtime = new List<UnityAction>();

        /// <summary>Not Unity API: what a scene file's OnClick list holds; RemoveAllListeners keeps these.</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveAllListeners() => runtime.Clear();

        public void Invoke()
        {
            foreach (var call in persistent.Concat(runtime).ToList()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite overrideSprite;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_Value;
        [SerializeField] float m_MaxValue = 1;

        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                m_MaxValue = value;
                this.value = m_Value;
            }
        }

        /// <summary>
        /// The lower bound here is always 0, where Unity's Slider clamps to its minValue, and
        /// setting the value fires no onValueChanged event, which Unity's Slider does.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, 0, maxValue); }
    }
}
