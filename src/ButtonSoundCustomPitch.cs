/*
 * Plays ClickSound on each click of the sibling Button through an AudioSource that Start adds to
 * this GameObject, and skips it while the saved data holds an "SFX" tag.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]

public class ButtonSoundCustomPitch : MonoBehaviour
{
    public AudioClip ClickSound;
    AudioSource source;
    public float pitchDirection = 1;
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
        source = this.gameObject.AddComponent<AudioSource>();
        source.clip = this.ClickSound;
        source.playOnAwake = false;
        // Pitch is copied once here, so changing pitchDirection after Start has no effect.
        source.pitch = pitchDirection;        
        thisButton.onClick.AddListener(() => {
            PlaySound();
        });
    }

    void PlaySound()
    {
        if (DesiPlayerPrefs.Instance.es2data.TagExists("SFX") == false)
        {
            source.PlayOneShot(ClickSound);
        }


    }
}
