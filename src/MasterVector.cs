/*
 * Three seconds after the scene starts, enables this canvas and plays the jump animation, unless
 * the saved VectorJumpVal item is "1", in which case the object destroys itself. The English child
 * is hidden for other languages, and Rev plays the reverse animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MasterVector : MonoBehaviour
{
    public GameObject English;
    // Use this for initialization
    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        if (DesiPlayerPrefs.Instance.P1Items["VectorJumpVal"] == "1")
        {
            Destroy(gameObject);
            yield break;
        }
        if (LanguageManager.Instance.currentLang != "English")
        {
            English.SetActive(false);
        }
        yield return new WaitForSeconds(3f);
        GetComponent<Canvas>().enabled=true;
        GetComponent<Animation>().Play("MasterVectorJump");
	   
    }

    public void Rev()
    {
        GetComponent<Animation>().Play("MasterVectorJumpRev");
    }
}
