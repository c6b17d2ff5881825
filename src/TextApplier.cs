/*
 * Gives a world-space or UI TextMeshPro on this object the current language font and, when a key
 * is set, the string translated from that key. It then removes itself, so it runs only once.
 */
using UnityEngine;
using TMPro;

public class TextApplier : MonoBehaviour
{
    public string TextToApply;

	void Start ()
    {
        TextMeshPro MyTMP = GetComponent<TextMeshPro>();
        if (MyTMP != null)
        {
            MyTMP.font = LanguageManager.Instance.FontInUse;
            if (TextToApply != string.Empty)
                MyTMP.SetText(LanguageManager.Instance.LMan.getString(TextToApply));
        }
        else
        {
            // The UI variant is tried only when there is no world-space TextMeshPro. With neither,
            // nothing changes except that this component is removed.
            TextMeshProUGUI MyTMPRO = GetComponent<TextMeshProUGUI>();
            if(MyTMPRO != null)
            {
                MyTMPRO.font = LanguageManager.Instance.FontInUse;
                if (TextToApply != string.Empty)
                    MyTMPRO.SetText(LanguageManager.Instance.LMan.getString(TextToApply));
            }
        }
        Destroy(this);
	}
}
