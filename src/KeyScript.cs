/*
 * Handles a collectible key that is tied by its GameObject name (keyparent1 to keyparent4) to one
 * of four key slots on the SUML4DOORS component of DoorManager. In Awake, a save tag made of the
 * scene name plus the object name means the key was already taken: unless its stored value is -1,
 * the key is shown in the top canvas and its flag set, and the object is destroyed either way. A
 * layer-9 trigger saves that tag, plays the vanish animation and sound, and KeyFound marks the key
 * after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ES2Types;

public class KeyScript : MonoBehaviour
{
    Animation KeyGayabAnim;
    CircleCollider2D CC2D;
    public GameObject DoorManager;
    SUML4DOORS SUML4DOORS;
    public AudioClip KeyFoundAC;
    void Awake()
    {
        // DoorManager must be assigned before Awake, since every later step reads this component.
        SUML4DOORS = DoorManager.GetComponent<SUML4DOORS>();
        KeyGayabAnim = GetComponent<Animation>();
        CC2D = GetComponent<CircleCollider2D>();
        // The tag is keyed per scene, so keys with the same object name in different scenes are
        // tracked separately.
        if (DesiPlayerPrefs.Instance.es2data.TagExists(Fading.Instance.SceneName + gameObject.name))
        {
            if (DesiPlayerPrefs.Instance.es2data.Load<int>(Fading.Instance.SceneName + gameObject.name) != -1)
            {
                if (!SUML4DOORS.KeyTopCanvas.activeSelf)
                {
                    SUML4DOORS.KeyTopCanvas.SetActive(true);
                }
                if (gameObject.name == "keyparent1")
                {
                    SUML4DOORS.KeysInTopCanvas[0].SetActive(true);
                    SUML4DOORS.key1door1 = true;
                }
                else if (gameObject.name == "keyparent2")
                {
                    SUML4DOORS.KeysInTopCanvas[1].SetActive(true);
                    SUML4DOORS.key2door2 = true;
                }
                else if (gameObject.name == "keyparent3")
                {
                    SUML4DOORS.KeysInTopCanvas[2].SetActive(true);
                    SUML4DOORS.key3door3 = true;
                }
                else if (gameObject.name == "keyparent4")
                {
                    SUML4DOORS.KeysInTopCanvas[3].SetActive(true);
                    SUML4DOORS.key4door4 = true;
                }
            }
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 9)
        {
            // Disabling the collider first keeps the pickup from firing again while the vanish
            // animation plays.
            CC2D.enabled = false;
            KeyGayabAnim.Play("KeyGayab");
            // The tag is saved at once, so reloading the scene skips the pickup and restores the
            // key from Awake.
            DesiPlayerPrefs.Instance.es2data.Add(Fading.Instance.SceneName + gameObject.name, 1);

            StartCoroutine(KeyFound());

            // The sound plays only when no "SFX" tag exists, so the presence of that tag mutes it.
            if(!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(KeyFoundAC, 0.8f);
            }
        }
    }
    IEnumerator KeyFound()
    {
        // The 0.1 s delay comes from a shared singleton, and the canvas updates after it.
        yield return SingletonRefrencee.Instance.delay0point1s;
        if (!SUML4DOORS.KeyTopCanvas.activeSelf)
        {
            SUML4DOORS.KeyTopCanvas.SetActive(true);
        }
        if(gameObject.name == "keyparent1") {
            SUML4DOORS.KeysInTopCanvas[0].SetActive(true);
            SUML4DOORS.CanvasMsgLockedAnim1.Play("keyfound");
            SUML4DOORS.key1door1 = true;
        } else if(gameObject.name == "keyparent2") {
            SUML4DOORS.KeysInTopCanvas[1].SetActive(true);
            SUML4DOORS.CanvasMsgLockedAnim2.Play("keyfound");
            SUML4DOORS.key2door2 = true;
        } else if(gameObject.name == "keyparent3") {
            SUML4DOORS.KeysInTopCanvas[2].SetActive(true);
            SUML4DOORS.CanvasMsgLockedAnim3.Play("keyfound");
            SUML4DOORS.key3door3 = true;
        } else if(gameObject.name == "keyparent4") {
            SUML4DOORS.KeysInTopCanvas[3].SetActive(true);
            SUML4DOORS.CanvasMsgLockedAnim4.Play("keyfound");
            SUML4DOORS.key4door4 = true;
        }
    }
}
