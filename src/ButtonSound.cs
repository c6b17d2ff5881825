/*
 * Plays ClickSound through DesiPlayerPrefs.Instance.UnifiedAudioSource each time the sibling
 * Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]

public class ButtonSound : MonoBehaviour
{

    public AudioClip ClickSound;

    Button thisButton
    {
        get
        {
            return GetComponent<Button>();
        }
    }

    // Use this for initialization
    void Start()
    {
        thisButton.onClick.AddListener(() => {
            PlaySound();
        });
    }

    void PlaySound()
    {
        // Sound plays only while no "SFX" tag exists, so adding the tag silences every click.
        if (DesiPlayerPrefs.Instance.es2data.TagExists("SFX") == false)
        {
			DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(ClickSound);
        }

    }
}
