/*
 * Only for Japanese, Korean, Russian or Chinese, this sets the object's TextMeshPro font to
 * LanguageManager's font, or the TextMeshProUGUI font if there is no TextMeshPro. When TextToApply
 * is not empty, it also replaces the text with the localized string for that key. Other languages
 * leave the text as it is.
 */
using TMPro;
using UnityEngine;

public class FontApplier : MonoBehaviour
{
    public string TextToApply;
    void Start()
    {
        if (LanguageManager.Instance.currentLang == "Japanese" || LanguageManager.Instance.currentLang == "Korean" || LanguageManager.Instance.currentLang == "Russian" || LanguageManager.Instance.currentLang == "Chinese")
        {
            TextMeshPro text = this.GetComponent<TextMeshPro>();
            if (null != text)
            {
                text.font = LanguageManager.Instance.FontInUse;
                if (TextToApply != string.Empty)
                {
                    text.SetText(LanguageManager.Instance.LMan.getString(TextToApply));
                }              
            }
            else
            {
                TextMeshProUGUI textmesh = this.GetComponent<TextMeshProUGUI>();
                if (null != textmesh)
                {                
                    textmesh.font = LanguageManager.Instance.FontInUse;
                    if (TextToApply != string.Empty)
                    {
                        textmesh.SetText(LanguageManager.Instance.LMan.getString(TextToApply));
                    }
                }
            }
        }      
        // The component removes itself after Start in every case, so it acts only once.
        Destroy(this);
    }
}
