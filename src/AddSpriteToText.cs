/*
 * At Start, puts a TextMeshPro inline sprite tag for spriteIndex in front of the existing text. It
 * uses the world-space TextMeshPro if there is one and otherwise the UI TextMeshProUGUI.
 */
using TMPro;
using UnityEngine;

public class AddSpriteToText : MonoBehaviour
{
    [SerializeField]
    public int spriteIndex;

    // Start is called before the first frame update
    void Start()
    {
        if (GetComponent<TextMeshPro>() != null)
        {
            string unmodifiedText = GetComponent<TextMeshPro>().text;
            // With spriteIndex 2 and the text "Coins", the result is "<sprite=2>Coins".
            GetComponent<TextMeshPro>().SetText("<sprite=" + spriteIndex + ">" + unmodifiedText);
        }
        else
        {
            string unmodifiedText = GetComponent<TextMeshProUGUI>().text;
            GetComponent<TextMeshProUGUI>().SetText("<sprite=" + spriteIndex + ">" + unmodifiedText);
        }
    }
}
