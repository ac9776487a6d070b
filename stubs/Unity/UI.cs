// Stand-in for Unity's API, not Unity: events, canvases, UI widgets, TextMesh Pro texts and dropdowns, the event system.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates Unity's events, UI widgets, TextMesh Pro texts and dropdown and the event system as
    /// plain value holders: events call a copy of their listener list, CopySettings copies widget
    /// values from a source component, and the dropdown's value, ClearOptions and AddOptions
    /// refresh its caption.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public struct Rect
    {
        public float width, height;
        public Rect(float width, float height) { this.width = width; this.height = height; }
    }

    /// <summary>Size only: UI layout is not computed.</summary>
    public class RectTransform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// In Unity this is the object's own transform; here each Graphic owns a separate,
        /// size-only RectTransform.
        /// </summary>
        public RectTransform rectTransform { get; } = new RectTransform();

        internal override void CopySettings(Component source, Func<object, object> remap)
        {
            var g = (Graphic)source;
            color = g.color;
            rectTransform.sizeDelta = g.rectTransform.sizeDelta;
        }
    }

    public class Image : Graphic { }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
    }

    public class Selectable : MonoBehaviour
    {
        public ColorBlock colors { get; set; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float current;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;

        /// <summary>Clamped to [minValue, maxValue].</summary>
        public float value
        {
            get => current;
            // Unlike Unity's Slider, setting value here raises no change event.
            set => current = Mathf.Clamp(value, minValue, Math.Max(minValue, maxValue));
        }

        public float normalizedValue => maxValue - minValue <= 0 ? 0 : (current - minValue) / (maxValue - minValue);

        internal override void CopySettings(Component source, Func<object, object> remap)
        {
            var s = (Slider)source;
            minValue = s.minValue;
            maxValue = s.maxValue;
            current = s.current;
        }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";

        internal override void CopySettings(Component source, Func<object, object> remap)
        {
            base.CopySettings(source, remap);
            text = ((TMP_Text)source).text;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int selected;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>The text the closed dropdown shows.</summary>
        public string captionText { get; private set; } = "";

        public int value
        {
            get => selected;
            set
            {
                int clamped = Math.Max(0, Math.Min(value, options.Count - 1));
                if (clamped == selected) return;
                selected = clamped;
                RefreshShownValue();
                onValueChanged.Invoke(selected);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            selected = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> newOptions)
        {
            foreach (var o in newOptions) options.Add(new OptionData(o));
            RefreshShownValue();
        }

        public void RefreshShownValue() => captionText = selected < options.Count ? options[selected].text : "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this) current = null;
        }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
