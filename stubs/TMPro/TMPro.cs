// Stand-in for TextMesh Pro (TMPro): text components that store what the scripts set; nothing is drawn.
using UnityEngine;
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
        public string text { get; set; } = "";
    }
}
