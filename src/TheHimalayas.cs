/*
 * Rewrites a label containing a space as a smaller first word, a line break, then the second word.
 */
using UnityEngine;
using TMPro;

public class TheHimalayas : MonoBehaviour
{
    void Start()
    {
        TextMeshPro MyTMP = GetComponent<TextMeshPro>();
        if (MyTMP.text.Contains(" "))
        {
            MyTMP.text = "<size=-16>" + MyTMP.text.Split(' ')[0] + "</size><br>" + MyTMP.text.Split(' ')[1];
        }
    }
}
