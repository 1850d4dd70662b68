// Stand-in for the Unity engine's UI and events (UnityEngine.UI, UnityEngine.Events): buttons,
// images, texts, sliders and layout fields, with listeners a host invokes for taps and drags.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) l();
        }
        internal override UnityEventBase Copy()
        {
            var e = (UnityEvent)MemberwiseClone();
            e.listeners = new List<UnityAction>(listeners);
            return e;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg)
        {
            foreach (var l in listeners.ToArray()) l(arg);
        }
        internal override UnityEventBase Copy()
        {
            var e = (UnityEvent<T0>)MemberwiseClone();
            e.listeners = new List<UnityAction<T0>>(listeners);
            return e;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : Events.UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        float current;
        /// <summary>Setting a different value raises onValueChanged.</summary>
        public float value
        {
            get => current;
            set
            {
                value = System.Math.Clamp(value, minValue, maxValue);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing;
    }
}

namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }
}
