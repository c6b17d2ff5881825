/*
 * Only for Japanese, Korean, Russian or Chinese, this turns on auto sizing with a 27.4 maximum on
 * the object's TextMeshPro, or on its TextMeshProUGUI if there is no TextMeshPro, and then removes
 * itself.
 */
using TMPro;
using UnityEngine;

public class FontAutoSize : MonoBehaviour
{
    void Start() 
    {
        if (LanguageManager.Instance.currentLang == "Japanese" || LanguageManager.Instance.currentLang == "Korean" || LanguageManager.Instance.currentLang == "Russian" || LanguageManager.Instance.currentLang == "Chinese")
        {
            TextMeshPro text = this.GetComponent<TextMeshPro>();
            if (null != text)
            {
                text.enableAutoSizing = true;
                text.fontSizeMax = 27.4f;
                text.fontSizeMin = 25.47f;               
            }
            else
            {
                TextMeshProUGUI textmesh = this.GetComponent<TextMeshProUGUI>();
                if (null != textmesh)
                {
                    textmesh.enableAutoSizing = true;
                    textmesh.fontSizeMax = 27.4f;
                    // On UI text the minimum depends on the object name: UNLOCK gets 20,
                    // SUREDELETE gets 29.15, and any other name gets 25.47.
                    if (this.gameObject.name == "UNLOCK")
                    {
                        textmesh.fontSizeMin = 20f;
                    }
                    else if (this.gameObject.name == "SUREDELETE")
                    {
                        textmesh.fontSizeMin = 29.15f;
                    }
                    else
                    {
                        textmesh.fontSizeMin = 25.47f;
                    }
                }
            }
        }
        Destroy(this);
    }
}
