// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): components that hold
// their values (a new slider or field value calls its listeners; a field takes what the host
// types; a toggle group keeps one toggle on; a grid lays out its children), and events that call
// their listeners. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();

        /// <summary>A copy with each listener remapped, as Instantiate remaps persistent listeners.</summary>
        internal abstract UnityEventBase CloneWith(Func<Delegate, Delegate> remap);
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> persistent_ = new List<UnityAction>();
        private readonly List<UnityAction> listeners_ = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners_.Add(call); }

        /// <summary>
        /// Stand-in only (Unity has no such call at run time): a listener as a scene file holds
        /// it, called before the others and kept by RemoveAllListeners.
        /// </summary>
        public void AddPersistentListener(UnityAction call) { persistent_.Add(call); }

        public override void RemoveAllListeners() { listeners_.Clear(); }

        internal override UnityEventBase CloneWith(Func<Delegate, Delegate> remap)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            foreach (UnityAction call in persistent_) copy.persistent_.Add((UnityAction)remap(call));
            foreach (UnityAction call in listeners_) copy.listeners_.Add((UnityAction)remap(call));
            return copy;
        }

        public void Invoke()
        {
            foreach (UnityAction call in persistent_.Concat(listeners_).ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners_ = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners_.Add(call); }
        public override void RemoveAllListeners() { listeners_.Clear(); }

        internal override UnityEventBase CloneWith(Func<Delegate, Delegate> remap)
        {
            UnityEvent<T0> copy = (UnityEvent<T0>)Activator.CreateInstance(GetType(), true);
            foreach (UnityAction<T0> call in listeners_) copy.listeners_.Add((UnityAction<T0>)remap(call));
            return copy;
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners_.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
        public Font font { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool isOn_;
        private ToggleGroup group_;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get { return group_; }
            set { group_ = value; value.toggles_.Add(this); }
        }

        public bool isOn
        {
            get { return isOn_; }
            set { Set(value, true); }
        }

        /// <summary>
        /// Sets the value, calling onValueChanged on a change only when sendCallback; turned on,
        /// it first turns the other toggles of its group off.
        /// </summary>
        public void Set(bool value, bool sendCallback)
        {
            if (isOn_ == value) return;
            isOn_ = value;
            if (value && group_ != null) group_.toggles_.Where(t => t != this).ToList().ForEach(t => t.isOn = false);
            if (sendCallback) onValueChanged.Invoke(value);
        }
    }

    /// <summary>Toggles of which one at most is on: one turned on turns the others off.</summary>
    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles_ = new List<Toggle>();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float value_;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>A new value calls onValueChanged, as a drag of the handle does.</summary>
        public float value
        {
            get { return value_; }
            set
            {
                if (value_ == value) return;
                value_ = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string text_ = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        /// <summary>The Text that shows what the field holds.</summary>
        public Text textComponent { get; set; }

        /// <summary>A new text calls onValueChanged, then shows in the text component.</summary>
        public string text
        {
            get { return text_; }
            set
            {
                string text = value ?? string.Empty;
                if (text_ == text) return;
                text_ = text;
                onValueChanged.Invoke(text);
                if (textComponent != null) textComponent.text = text;
            }
        }

        /// <summary>
        /// Stand-in only (Unity has no such call): the user types text into the field in place of
        /// what it held, then leaves it (onEndEdit).
        /// </summary>
        public void Type(string typed)
        {
            text = typed;
            onEndEdit.Invoke(text);
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
        public void StopMovement() { }
    }

    /// <summary>
    /// Places its active children in cells from its top left, row by row, as many to a row as its
    /// width holds (one at least), each by its top left corner, and fits its height to the rows,
    /// as the ContentSizeFitter beside it in a scene does. Laid out in LateUpdate.
    /// </summary>
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; }
        public Vector2 spacing { get; set; }

        protected void LateUpdate()
        {
            RectTransform rect = (RectTransform)transform;
            int columns = Math.Max(1, (int)((rect.sizeDelta.x + spacing.x) / (cellSize.x + spacing.x)));
            int count = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                ((RectTransform)child).anchoredPosition = new Vector2(count % columns * (cellSize.x + spacing.x), -(count / columns) * (cellSize.y + spacing.y));
                count++;
            }
            int rows = (count + columns - 1) / columns;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, Math.Max(0, rows * (cellSize.y + spacing.y) - spacing.y));
        }
    }
}
