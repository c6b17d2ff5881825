/*
 * Sets a UI text to the language font and to FrontString followed by the translation keyed by this
 * object's name.
 */
using UnityEngine;
using TMPro;

public class TextMeshCustomText : MonoBehaviour
{
    public string FrontString;

	void Start ()
    {
        TextMeshProUGUI MyTMP = GetComponent<TextMeshProUGUI>();
        MyTMP.font = LanguageManager.Instance.FontInUse;
        string MyStr = FrontString + LanguageManager.Instance.LMan.getString(this.name);
        // Only the object named BAKICOINS also gets the translated POWERUPS entry appended.
        if (this.gameObject.name == "BAKICOINS")
        {
            MyStr = MyStr + ", +3 " + LanguageManager.Instance.LMan.getString("POWERUPS");
        }
        MyTMP.SetText(MyStr);
	}
}
