/*
 * Stand-in for Unity's UI and event types and for TextMesh Pro: graphics, images, text, buttons,
 * toggles, an input field, and UnityEvent/UnityAction with the conversion from System.Action that
 * the IL2CPP interop gives.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public class UnityAction
    {
        private readonly System.Action action;
        private UnityAction(System.Action action) { this.action = action; }
        public static implicit operator UnityAction(System.Action action) => new UnityAction(action);
        public void Invoke() => action();
    }

    public class UnityAction<T>
    {
        private readonly System.Action<T> action;
        private UnityAction(System.Action<T> action) { this.action = action; }
        public static implicit operator UnityAction<T>(System.Action<T> action) => new UnityAction<T>(action);
        public void Invoke(T arg) => action(arg);
    }

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public override void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToList()) l.Invoke(); }
        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            // The clone gets its own list holding every listener, including ones added by
            // AddListener, while Unity's Instantiate carries over only serialized listeners and
            // drops runtime ones; UnityEvent<T> below does the same.
            copy.listeners = new List<UnityAction>(listeners);
            return copy;
        }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        private List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) => listeners.Add(call);
        public override void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T arg) { foreach (var l in listeners.ToList()) l.Invoke(arg); }
        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent<T>)MemberwiseClone();
            copy.listeners = new List<UnityAction<T>>(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }
        public float fillAmount { get; set; } = 1f;
        public bool preserveAspect { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
    }

    public class CanvasScaler : Behaviour
    {
    }

    public class GraphicRaycaster : Behaviour
    {
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        // The serialized field and the property are one event, as in the engine.
        public ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : Events.UnityEvent<bool>
        {
        }

        private bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // Setting a new value raises onValueChanged, as a click does.
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516 }
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string m_text = "";
        public string text { get => m_text; set => m_text = value; }
        public float fontSize { get; set; } = 36f;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public TextOverflowModes overflowMode { get; set; }
        public bool richText { get; set; } = true;
        public bool enableWordWrapping { get; set; } = true;
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public class SubmitEvent : UnityEngine.Events.UnityEvent<string>
        {
        }

        /// <summary>
        /// Nothing in this stub raises onEndEdit, while in TextMesh Pro the field raises it with
        /// the text when editing ends.
        /// </summary>
        public string text { get; set; } = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }
}
