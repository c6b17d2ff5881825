/*
 * Manages four locked doors, each with a dialog canvas that has an Animation, a door with a 2D
 * collider and an opening clip, a blockade and shadow objects. Awake puts any door whose per-scene
 * save tag holds -1 straight into its opened state. A YesOpen method opens its door only when that
 * door's key flag is true, closes the dialog through the matching NoCancel method and records the
 * -1 tag. Method number N uses only door N's fields and KeysInTopCanvas[N-1].
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SUML4DOORS : MonoBehaviour
{

    //######Doors details######
    public Canvas Canvas1, Canvas2, Canvas3, Canvas4;

    [HideInInspector]
    public Animation CanvasMsgLockedAnim1, CanvasMsgLockedAnim2, CanvasMsgLockedAnim3, CanvasMsgLockedAnim4;

    public GameObject Door1, Door2, Door3, Door4;
    [HideInInspector]
    public bool diagIsVisible, diagIsVisible2, diagIsVisible3, diagIsVisible4;
    public GameObject KeyTopCanvas;

    [Header("Door1")]
    public GameObject blockade;
    [Header("Door1")]
    public GameObject door1ROT;
   public GameObject[] bandhShadows1;

    [Header("Door2")]
    public GameObject blockade2;
    [Header("Door2")]
    public GameObject door2ROT;
    public GameObject[] bandhShadows2;

    [Header("Door3")]
    public GameObject blockade3;
    [Header("Door3")]
    public GameObject door3ROT;
    public GameObject[] bandhShadows3;

    [Header("Door4")]
    public GameObject blockade4;
    [Header("Door4")]
    public GameObject door4ROT;
    public GameObject[] bandhShadows4;

    [HideInInspector] public bool key1door1, key2door2, key3door3, key4door4;

    public GameObject[] KeysInTopCanvas;

    /// <summary>
    /// Runs once when the object loads, so saved-open doors look opened from the start; each canvas
    /// must carry an Animation, or the cached handle is null and the NoCancel calls throw.
    /// </summary>
    private void Awake()
    {
        CanvasMsgLockedAnim1 = Canvas1.GetComponent<Animation>();
        CanvasMsgLockedAnim2 = Canvas2.GetComponent<Animation>();

        CanvasMsgLockedAnim3 = Canvas3.GetComponent<Animation>();
        CanvasMsgLockedAnim4 = Canvas4.GetComponent<Animation>();
        

        // The tag is the scene name followed by keyparent1, so each scene keeps its own door
        // state; for a scene named A the tag is Akeyparent1, and a missing tag leaves the door
        // locked.
        if (DesiPlayerPrefs.Instance.es2data.TagExists(Fading.Instance.SceneName + "keyparent1"))
        {
            // Only -1, the value YesOpen writes, counts as opened; any other stored value leaves
            // the door as authored.
            if (DesiPlayerPrefs.Instance.es2data.Load<int>(Fading.Instance.SceneName + "keyparent1") == -1)
            {


                    // Sets the rotating part straight to zero rotation instead of replaying the
                    // opening clip.
                    door1ROT.transform.eulerAngles = Vector3.zero;
                    Door1.GetComponent<BoxCollider2D>().enabled = false;
                    // The blockade and shadows are destroyed, not hidden; bandhShadows1 needs at
                    // least three entries or the indexing throws.
                    Destroy(blockade);
                    Destroy(bandhShadows1[0]);
                    Destroy(bandhShadows1[1]);
                    Destroy(bandhShadows1[2]);
            }
        }

        if (DesiPlayerPrefs.Instance.es2data.TagExists(Fading.Instance.SceneName + "keyparent2"))
        {
            if (DesiPlayerPrefs.Instance.es2data.Load<int>(Fading.Instance.SceneName + "keyparent2") == -1)
            {




                door2ROT.transform.eulerAngles = Vector3.zero;
                Door2.GetComponent<BoxCollider2D>().enabled = false;
                Destroy(blockade2);
                // Door 2 removes only two shadows, so bandhShadows2 needs just two entries.
                Destroy(bandhShadows2[0]);
                    Destroy(bandhShadows2[1]);
            }
        }

        if (DesiPlayerPrefs.Instance.es2data.TagExists(Fading.Instance.SceneName + "keyparent3"))
        {
            if (DesiPlayerPrefs.Instance.es2data.Load<int>(Fading.Instance.SceneName + "keyparent3") == -1)
            {
                
            

                door3ROT.transform.eulerAngles = Vector3.zero;
                Door3.GetComponent<BoxCollider2D>().enabled = false;
                Destroy(blockade3);
                Destroy(bandhShadows3[0]);
                Destroy(bandhShadows3[1]);
                Destroy(bandhShadows3[2]);
            }
        }

        if (DesiPlayerPrefs.Instance.es2data.TagExists(Fading.Instance.SceneName + "keyparent4"))
        {
            if (DesiPlayerPrefs.Instance.es2data.Load<int>(Fading.Instance.SceneName + "keyparent4") == -1)
            {
              


                door4ROT.transform.eulerAngles = Vector3.zero;
                Door4.GetComponent<BoxCollider2D>().enabled = false;
                Destroy(blockade4);
                Destroy(bandhShadows4[0]);
                Destroy(bandhShadows4[1]);
                Destroy(bandhShadows4[2]);
            }
        }
    }

    /// <summary>
    /// Plays the dialog's reverse clip and clears the shared EndScreen flag; YesOpen calls it too,
    /// so an accepted dialog closes the same way as a declined one.
    /// </summary>
    public void NoCancel()
    {
        SingletonRefrencee.Instance.EndScreen = false;
        CanvasMsgLockedAnim1.Play("doormsgusekeyrev");
        diagIsVisible = false;
    }
    public void NoCancel2()
    {
        SingletonRefrencee.Instance.EndScreen = false;
        CanvasMsgLockedAnim2.Play("doormsgusekeyrev");
        diagIsVisible2 = false;
    }
    public void NoCancel3()
    {
        SingletonRefrencee.Instance.EndScreen = false;
        CanvasMsgLockedAnim3.Play("doormsgusekeyrev");
        diagIsVisible3 = false;
    }
    public void NoCancel4()
    {
        SingletonRefrencee.Instance.EndScreen = false;
        CanvasMsgLockedAnim4.Play("doormsgusekeyrev");
        diagIsVisible4 = false;
    }

    /// <summary>
    /// Does nothing unless key1door1 is true; this class never sets the key flags, so they must
    /// already be true when the confirm action runs.
    /// </summary>
    public void YesOpen()
    {
        if (key1door1 == true)
        {
            NoCancel();
            // The blockade is only deactivated here and the shadows stay; on a later load Awake's
            // destroy path removes them.
            Door1.GetComponent<Animation>().Play("suml4door1");
            blockade.SetActive(false);
            KeyTopCanvas.SetActive(false);
            
            // KeysInTopCanvas needs four entries, since YesOpen4 uses index 3.
            KeysInTopCanvas[0].SetActive(false);
            DesiPlayerPrefs.Instance.es2data.Add(Fading.Instance.SceneName +
                                                 "keyparent1", -1);
            KeyTopCanvas.SetActive(false);
        }

    }

    public void YesOpen2()
    {
        if (key2door2 == true)
        {
            NoCancel2();
            // Every door plays the clip named suml4door1, so each door's Animation must hold a
            // clip with that name.
            Door2.GetComponent<Animation>().Play("suml4door1");
            blockade2.SetActive(false);
            KeyTopCanvas.SetActive(false);

            KeysInTopCanvas[1].SetActive(false);
            DesiPlayerPrefs.Instance.es2data.Add(Fading.Instance.SceneName +
                                                 "keyparent2", -1);
            KeyTopCanvas.SetActive(false);
        }

    }

    public void YesOpen3()
    {
        if (key3door3 == true)
        {
            NoCancel3();
            Door3.GetComponent<Animation>().Play("suml4door1");
            blockade3.SetActive(false);
            KeyTopCanvas.SetActive(false);

            KeysInTopCanvas[2].SetActive(false);
            DesiPlayerPrefs.Instance.es2data.Add(Fading.Instance.SceneName +
                                                 "keyparent3", -1);
            KeyTopCanvas.SetActive(false);
        }

    }
    public void YesOpen4()
    {
        if (key4door4 == true)
        {
            NoCancel4();
            Door4.GetComponent<Animation>().Play("suml4door1");
            blockade4.SetActive(false);
            KeyTopCanvas.SetActive(false);

            KeysInTopCanvas[3].SetActive(false);
            DesiPlayerPrefs.Instance.es2data.Add(Fading.Instance.SceneName +
                                                 "keyparent4", -1);
            KeyTopCanvas.SetActive(false);
        }

    }
}
