// Stand-in for TextMesh Pro (TMPro): text components that store what the scripts set, nothing drawn; an input field raises its edit events when its text is set.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : Object { }

    public class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public float fontSizeMin { get; set; } = 18f;
        public float fontSizeMax { get; set; } = 72f;
        public bool enableAutoSizing { get; set; }
        public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
        public void SetText(string sourceText) { text = sourceText; }
    }

    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        string textValue = "";
        // Setting the text stands for the player typing it and leaving the field: during a frame,
        // onValueChanged (when the text changes), then onEndEdit.
        public string text
        {
            get { return textValue; }
            set
            {
                bool changed = textValue != value;
                textValue = value;
                World.OnMainThread(() =>
                {
                    if (changed) onValueChanged.Invoke(value);
                    onEndEdit.Invoke(value);
                });
            }
        }
    }
}
