// Stand-in for Unity's UnityEngine.UI.InputField: an editable string; setting text fires onValueChanged and updates the label Text.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        // Unity's values.
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            Password = 7,
            Custom = 9,
        }

        public enum LineType
        {
            SingleLine = 0,
            MultiLineSubmit = 1,
            MultiLineNewline = 2,
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = "";
        [SerializeField] ContentType m_ContentType;
        [SerializeField] LineType m_LineType;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] Text m_TextComponent;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public Text textComponent
        {
            get => m_TextComponent;
            set => m_TextComponent = value;
        }

        public int characterLimit
        {
            get => m_CharacterLimit;
            set => m_CharacterLimit = Mathf.Max(0, value);
        }

        // As in Unity, a content type other than Standard/Autocorrected/Custom forces a single line.
        public ContentType contentType
        {
            get => m_ContentType;
            set
            {
                m_ContentType = value;
                if (value != ContentType.Standard && value != ContentType.Autocorrected && value != ContentType.Custom)
                    m_LineType = LineType.SingleLine;
            }
        }

        // As in Unity, changing the line type of a field with a restricting content type makes it Custom.
        public LineType lineType
        {
            get => m_LineType;
            set
            {
                if (m_LineType == value)
                    return;
                m_LineType = value;
                if (m_ContentType != ContentType.Standard && m_ContentType != ContentType.Autocorrected)
                    m_ContentType = ContentType.Custom;
            }
        }

        // As in Unity: null becomes "", a single-line field drops newlines and tabs, the character limit cuts
        // the end, and onValueChanged fires for any assignment that differs from the current text.
        public string text
        {
            get => m_Text;
            set
            {
                if (m_Text == value)
                    return;
                value = (value ?? "").Replace("\0", "");
                if (m_LineType == LineType.SingleLine)
                    value = value.Replace("\n", "").Replace("\t", "");
                m_Text = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value;
                if (m_TextComponent != null)
                    m_TextComponent.text = m_ContentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
                onValueChanged.Invoke(m_Text);
            }
        }
    }
}
