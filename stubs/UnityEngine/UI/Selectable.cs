// Stand-in for the game engine's UI controls (Selectable, Button, Toggle, ToggleGroup, Slider,
// Scrollbar, InputField): state plus events, no drawing, written from the calls in src/.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;
        Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // A placeholder control (from a missing prefab or scene) takes its own Image as its graphic,
        // as the missing prefab would have set it.
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null && go != null && go.PlaceholderTree && !destroyed)
                    m_TargetGraphic = (Graphic)go.GetComponentNoCreate(typeof(Graphic)) ?? go.GetComponent<Image>();
                return m_TargetGraphic;
            }
            set { m_TargetGraphic = value; }
        }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual bool IsInteractable() { return m_Interactable && GroupsAllowInteraction(); }

        bool GroupsAllowInteraction()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.GetComponents(typeof(CanvasGroup)))
                {
                    var g = (CanvasGroup)c;
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        internal void Press() { UIEvents.Raise(m_OnClick, this); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        readonly ToggleEvent m_OnValueChanged = new ToggleEvent();
        bool m_IsOn;
        ToggleGroup m_Group;

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } }
        public Graphic graphic { get; set; }

        public bool isOn { get { return m_IsOn; } set { Set(value); } }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null && IsActive())
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn) m_Group.NotifyToggleOn(this);
                }
            }
        }

        void OnEnable() { group = m_Group; }
        void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }

        void Set(bool value)
        {
            if (m_IsOn == value) return;
            bool grouped = m_Group != null && m_Group.isActiveAndEnabled && IsActive();
            // The last toggle on in a group that doesn't allow switching off stays on.
            if (grouped && !value && !m_Group.allowSwitchOff && !m_Group.AnyTogglesOnBut(this)) return;
            m_IsOn = value;
            if (grouped && value) m_Group.NotifyToggleOn(this);
            UIEvents.Raise(m_OnValueChanged, m_IsOn, this);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }

        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

        // Turning one toggle on turns the others off, each raising its own onValueChanged.
        public void NotifyToggleOn(Toggle toggle)
        {
            // A toggle that was never registered with this group is accepted here, while Unity
            // throws an ArgumentException for it.
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t == toggle || t == null) continue;
                bool allow = allowSwitchOff;
                allowSwitchOff = true;
                try { t.isOn = false; }
                finally { allowSwitchOff = allow; }
            }
        }

        public bool AnyTogglesOn() { return m_Toggles.Exists(t => t != null && t.isOn); }
        internal bool AnyTogglesOnBut(Toggle toggle) { return m_Toggles.Exists(t => t != null && t != toggle && t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.FindAll(t => t != null && t.isOn); }

        public void SetAllTogglesOff()
        {
            bool allow = allowSwitchOff;
            allowSwitchOff = true;
            try { foreach (Toggle t in m_Toggles.ToArray()) if (t != null) t.isOn = false; }
            finally { allowSwitchOff = allow; }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        readonly SliderEvent m_OnValueChanged = new SliderEvent();
        float m_MinValue;
        float m_MaxValue = 1f;
        bool m_WholeNumbers;
        float m_Value;

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }
        public float normalizedValue
        {
            // Gives 0 only when min and max are exactly equal, while Unity also does so when they
            // are approximately equal.
            get { return m_MinValue == m_MaxValue ? 0f : Mathf.Clamp01((m_Value - m_MinValue) / (m_MaxValue - m_MinValue)); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = (float)System.Math.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            UIEvents.Raise(m_OnValueChanged, v, this);
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }

        readonly ScrollEvent m_OnValueChanged = new ScrollEvent();
        float m_Value;
        float m_Size = 0.2f;

        public ScrollEvent onValueChanged { get { return m_OnValueChanged; } }
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                UIEvents.Raise(m_OnValueChanged, v, this);
            }
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        readonly SubmitEvent m_OnEndEdit = new SubmitEvent();
        readonly OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        string m_Text = "";
        int m_CharacterLimit;

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } }
        public ContentType contentType { get; set; }
        public Graphic placeholder { get; set; }
        public Text textComponent { get; set; }
        public bool isFocused { get; private set; }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = System.Math.Max(0, value); text = m_Text; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                // Only trims to characterLimit, while Unity also drops characters that the content
                // type rejects and, in single-line fields, line breaks.
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
                if (v == m_Text) return;
                m_Text = v;
                if (textComponent != null)
                    textComponent.text = contentType == ContentType.Password || contentType == ContentType.Pin ? new string('*', v.Length) : v;
                UIEvents.Raise(m_OnValueChanged, v, this);
            }
        }

        /// <summary>
        /// Focus is set at once here, while Unity activates the field on its next update, so there
        /// isFocused turns true a frame later.
        /// </summary>
        public void ActivateInputField() { if (IsActive() && IsInteractable()) isFocused = true; }

        internal void EndEdit()
        {
            isFocused = false;
            UIEvents.Raise(m_OnEndEdit, m_Text, this);
        }
    }
}
