// Stand-in for the UnityEngine.UI pieces the game uses (InputField with its change and submit events, Text) and UnityEngine.Canvas: they keep their text and settings; InputField.text raises onValueChanged when it changes, and the stub-only Submit raises onEndEdit, as typing would.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed partial class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public partial class Text : MonoBehaviour
    {
        string m_text = "";
        public string text { get { return m_text; } set { m_text = value ?? ""; } }
        public Color color { get; set; } = Color.black;
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
    }

    public partial class InputField : MonoBehaviour
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        string m_text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public Text textComponent { get; set; }
        public Text placeholder { get; set; }
        public int characterLimit { get; set; }
        public bool interactable { get; set; } = true;
        public bool isFocused { get; private set; }

        /// <summary>Setting a different text raises onValueChanged, as Unity does.</summary>
        public string text
        {
            get { return m_text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_text) return;
                m_text = v;
                if (textComponent != null) textComponent.text = v;
                if (onValueChanged != null) onValueChanged.Invoke(v);
            }
        }

        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
        public void Select() { isFocused = true; }

        /// <summary>Stub-only: ends editing as the user would (raises onEndEdit with the text).</summary>
        public void Submit()
        {
            isFocused = false;
            if (onEndEdit != null) onEndEdit.Invoke(m_text);
        }
    }
}
