// Stand-in for Unity's UI controls: Selectable, Button, InputField, Slider, Scrollbar and ScrollRect.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;

        // A control takes the press itself (so its parents do not); its look does not change here.
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
                onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        public string text = "";
        /// <summary>Invoked with the text when an edit ends (the host's "type" command).</summary>
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        /// <summary>Clamped to [minValue, maxValue]; a change invokes onValueChanged.</summary>
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Value;

        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public Scrollbar verticalScrollbar;
    }
}
