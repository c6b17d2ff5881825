/*
 * Drives the settings menu. Start restores the saved control scheme and hides every sub-panel. The
 * click handlers slide the main canvas left and bring one sub-panel in, and the BacktoMainCanvas
 * methods slide them back. The toggles for music, sound effects and vibration, and the three
 * control schemes, write straight into DesiPlayerPrefs.Instance.es2data and save at once.
 * screenOrder records which panel is showing so that Update can route the Escape key to the
 * matching back action, and Update also eases the control-scheme marker toward the last position
 * picked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Firebase.Analytics;


public class SettingsMenu : MonoBehaviour
{
    public GameObject DOTMUSIC;
    public GameObject DOTSFX;
    public GameObject DOTVIBR;
    public GameObject DOTCONTROL;
    public Animation CANVASMAINANIM;
    public Animation CANVASFLAGANIM;
    public Animation CANVASCONTROLSANIM;
    public Animation CANVASGAMEPROGRESSANIM;
    public Animation CANVASCONNECTANIM;
    public Animation CANVASSOUNDSANIM;

    public HomeScreenFuel HomeScreenFuel;

    /// <summary>
    /// Control scheme read once in Start, with values 1, 2 or 3, each matching a marker height. The
    /// later scheme clicks read the saved value rather than this field.
    /// </summary>
    private int CONTROLTYPE;
    /// <summary>
    /// Index 0 is shown for a toggle that is on and index 1 for one that is off, as the toggle
    /// handlers below assign them.
    /// </summary>
    public Sprite[] DOTS;

    public GameObject Leaves6;
    public GameObject CanvasCredits;
    public Image AOBLogo;
    /// <summary>
    /// Handle of a pending AboutScreenClose, kept so that reopening About can stop it before it
    /// hides the panel again.
    /// </summary>
    Coroutine aboutCloseCoro;
    /// <summary>
    /// Target of the marker glide; Update moves DOTCONTROL toward it only while AnimateNow is true.
    /// </summary>
    Vector3 DotNewLoc;
    bool AnimateNow;
    public TextMeshProUGUI VersionNumber;


    /// <summary>
    /// SmoothDamp's running speed, carried from frame to frame by ref.
    /// </summary>
    Vector3 velocity = Vector3.zero;
    /// <summary>
    /// Which screen is showing: 1 main, 2 language, 3 controls, 4 sounds, 5 game progress, 6
    /// connect, 7 About. Every open and back method sets it, and only Update's Escape handling
    /// reads it.
    /// </summary>
    int screenOrder = 1;

    void Start()
    {
        // With no saved "CONTROLS" tag the scheme defaults to 1, written to the save data as the
        // player does, so the click handlers below can read it.
        if (DesiPlayerPrefs.Instance.es2data.TagExists("CONTROLS"))
        {
            CONTROLTYPE = DesiPlayerPrefs.Instance.es2data.Load<int>("CONTROLS");
        }
        else
        {
            DesiPlayerPrefs.Instance.es2data.Add("CONTROLS", 1);
            CONTROLTYPE = 1;
        }

        // Places the marker with no animation, each scheme sitting 53 units below the previous
        // one; scheme 2, for example, lands at y -158.8. Any other saved value leaves the marker
        // where the scene put it.
        if (CONTROLTYPE == 1)
        {
            DOTCONTROL.transform.localPosition = new Vector3(-1188.6f, -105.8F, 0);
        }
        else if (CONTROLTYPE == 2)
        {
            DOTCONTROL.transform.localPosition = new Vector3(-1188.6f, -158.8F, 0);
        }
        else if (CONTROLTYPE == 3)
        {
            DOTCONTROL.transform.localPosition = new Vector3(-1188.6f, -210.8F, 0);
        }

        // Sub-panels start hidden, and each open handler re-activates its own before playing its
        // slide.
        CANVASCONTROLSANIM.gameObject.SetActive(false);
        CANVASSOUNDSANIM.gameObject.SetActive(false);
        CANVASFLAGANIM.gameObject.SetActive(false);
        CANVASGAMEPROGRESSANIM.gameObject.SetActive(false);
        CANVASCONNECTANIM.gameObject.SetActive(false);
        VersionNumber.SetText("v" + Application.version);
    }



    public void SocialOpener(string url)
    {
        Application.OpenURL(url);
        // The URL is passed as both the parameter name and its value.
        FirebaseAnalytics.LogEvent("SocialSettingsMenu", url, url);
    }

    public void soundsClick()
    {
        screenOrder = 4;
        // A present MUSIC, SFX or VIBR tag means that option is switched off, so those dots get
        // the off sprite before the sounds panel slides in.
        if (!CANVASSOUNDSANIM.gameObject.activeSelf) { CANVASSOUNDSANIM.gameObject.SetActive(true); }
        if (DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) DOTSFX.GetComponent<Image>().sprite = DOTS[1];
        if (DesiPlayerPrefs.Instance.es2data.TagExists("MUSIC")) DOTMUSIC.GetComponent<Image>().sprite = DOTS[1];
        if (DesiPlayerPrefs.Instance.es2data.TagExists("VIBR")) DOTVIBR.GetComponent<Image>().sprite = DOTS[1];
        // Re-enables the main canvas Animation if it was switched off, so its outgoing slide can
        // play; each open handler repeats this guard.
        if (!CANVASMAINANIM.enabled) { CANVASMAINANIM.enabled = true; }
        CANVASSOUNDSANIM.enabled = true;
        CANVASMAINANIM.Play("canvasMainSarkoLeft");
        CANVASSOUNDSANIM.Play("sarkoLeft");

    }


    public void controlsClick()
    {
        screenOrder = 3;
        if (!CANVASCONTROLSANIM.gameObject.activeSelf) { CANVASCONTROLSANIM.gameObject.SetActive(true); }
        if (!CANVASMAINANIM.enabled) { CANVASMAINANIM.enabled = true; }
        CANVASCONTROLSANIM.enabled = true;
        CANVASMAINANIM.Play("canvasMainSarkoLeft");
        CANVASCONTROLSANIM.Play("sarkoLeft");
    }


    public void languageClick()
    {
        screenOrder = 2;
        if (!CANVASFLAGANIM.gameObject.activeSelf) { CANVASFLAGANIM.gameObject.SetActive(true); }
        if (!CANVASMAINANIM.enabled) { CANVASMAINANIM.enabled = true; }
        CANVASFLAGANIM.enabled = true;
        CANVASMAINANIM.Play("canvasMainSarkoLeft");
        CANVASFLAGANIM.Play("sarkoLeft");
    }

    public void gameProgressClick()
    {
        screenOrder = 5;
        if (!CANVASGAMEPROGRESSANIM.gameObject.activeSelf) { CANVASGAMEPROGRESSANIM.gameObject.SetActive(true); }
        if (!CANVASMAINANIM.enabled) { CANVASMAINANIM.enabled = true; }
        CANVASGAMEPROGRESSANIM.enabled = true;
        CANVASMAINANIM.Play("canvasMainSarkoLeft");
        CANVASGAMEPROGRESSANIM.Play("sarkoLeft");
    }
    public void connectClick()
    {
        screenOrder = 6;
        if (!CANVASCONNECTANIM.gameObject.activeSelf) { CANVASCONNECTANIM.gameObject.SetActive(true); }
        if (!CANVASMAINANIM.enabled) { CANVASMAINANIM.enabled = true; }
        CANVASCONNECTANIM.enabled = true;
        CANVASMAINANIM.Play("canvasMainSarkoLeft");
        CANVASCONNECTANIM.Play("sarkoLeft");
    }
    public void creditsClick()
    {
        if (!CANVASMAINANIM.enabled) { CANVASMAINANIM.enabled = true; }
    }
    public void AboutClick()
    {
        // About is not a slide panel: it switches HomeScreenFuel's screen flags and shows the
        // credits canvas through AboutScreenOpen.
        screenOrder = 7;
        FirebaseAnalytics.LogEvent("ABOUT_CLICK", "About", null);
        if (AOBLogo.sprite == null)
        {
            // Loads the logo only while no sprite is set, from a path ending in the current
            // language, so later visits reuse it.
            AOBLogo.sprite = Resources.LoadAsync<Sprite>("Images/Shared/localization/AOBComplete/" + LanguageManager.Instance.currentLang).asset as Sprite;
        }

        // Leaves only aboutBool raised; AboutBackClick reverses this by raising settingsBool
        // again.
        HomeScreenFuel.homeBool = false;
        HomeScreenFuel.levelsBool = false;
        HomeScreenFuel.settingsBool = false;
        HomeScreenFuel.aboutBool = true;
        StartCoroutine(AboutScreenOpen());
    }

    IEnumerator AboutScreenOpen()
    {
        // Stops a close still waiting from an earlier Back, so it can't hide the panels that are
        // being reopened.
        if (aboutCloseCoro != null) StopCoroutine(aboutCloseCoro);

        Leaves6.SetActive(true);
        // Leaves6 and CanvasCredits are activated one frame apart.
        yield return HomeScreenFuel.delayEndOfFrame;
        CanvasCredits.SetActive(true);
        yield return HomeScreenFuel.delayEndOfFrame;
    }
    public void AboutBackClick()
    {
        screenOrder = 1;
        HomeScreenFuel.settingsBool = true;
        HomeScreenFuel.aboutBool = false;

        // Stores the handle so that AboutScreenOpen can cancel this close if About is reopened
        // during the wait.
        aboutCloseCoro = StartCoroutine(AboutScreenClose());
    }

    IEnumerator AboutScreenClose()
    {
        // Two 0.9 s waits give 1.8 s before both objects are hidden.
        yield return HomeScreenFuel.delay0point9s;
        yield return HomeScreenFuel.delay0point9s;
        Leaves6.SetActive(false);
        CanvasCredits.SetActive(false);
    }

    public void ResetGame()
    {
    }

    /// <summary>
    /// Toggles music with inverted storage: adding MUSIC with value 0 turns music off, and removing
    /// the tag turns it on. On a first click with no tag, the dot shows DOTS[1], the tag is added
    /// and the home AudioSource is disabled. The next click finds the tag, removes it and
    /// re-enables the source.
    /// </summary>
    public void MUSICClick()
    {
        FirebaseAnalytics.LogEvent("MUSIC_CLICK", "Music_Click", null);

        if (!DesiPlayerPrefs.Instance.es2data.TagExists("MUSIC"))
        {
            DOTMUSIC.GetComponent<Image>().sprite = DOTS[1];
            DesiPlayerPrefs.Instance.es2data.Add("MUSIC", 0);
            DesiPlayerPrefs.Instance.HomeScreenFuel.GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            DOTMUSIC.GetComponent<Image>().sprite = DOTS[0];
            DesiPlayerPrefs.Instance.es2data.loadedData.Remove("MUSIC");
            AudioSource music = DesiPlayerPrefs.Instance.HomeScreenFuel.GetComponent<AudioSource>();
            // Loads the clip only when none is assigned, taking the first asset found under that
            // path.
            if (music.clip == null)
            {
                music.clip = (AudioClip)Resources.LoadAll("Sounds/L1Theme", typeof(AudioClip))[0];
            }
            music.enabled = true;
        }
        // Both branches save at once, so the choice survives a restart.
        DesiPlayerPrefs.Instance.SaveES2Data();
    }


    /// <summary>
    /// Acts only when the saved scheme differs, so a repeat click neither saves nor moves the
    /// marker. JoystickClick and PhysicalClick follow the same pattern for schemes 2 and 3.
    /// </summary>
    public void GestureClick()
    {
        if (DesiPlayerPrefs.Instance.es2data.Load<int>("CONTROLS") != 1)
        {
            DotNewLoc = new Vector3(-1188.6f, -105.8F, 0);
            DesiPlayerPrefs.Instance.es2data.Add("CONTROLS", 1);
            // Hands the move to Update as a glide, rather than snapping the marker as Start does.
            AnimateNow = true;
            DesiPlayerPrefs.Instance.SaveES2Data();
        }
    }
    public void JoystickClick()
    {
        if (DesiPlayerPrefs.Instance.es2data.Load<int>("CONTROLS") != 2)
        {
            DotNewLoc = new Vector3(-1188.6f, -158.8F, 0);
            DesiPlayerPrefs.Instance.es2data.Add("CONTROLS", 2);
            AnimateNow = true;
            DesiPlayerPrefs.Instance.SaveES2Data();
        }

    }


    public void PhysicalClick()
    {
        if (DesiPlayerPrefs.Instance.es2data.Load<int>("CONTROLS") != 3)
        {
            DotNewLoc = new Vector3(-1188.6f, -210.8F, 0);
            DesiPlayerPrefs.Instance.es2data.Add("CONTROLS", 3);
            AnimateNow = true;
            DesiPlayerPrefs.Instance.SaveES2Data();
        }
    }

    /// <summary>
    /// Uses the same inverted tag scheme as MUSICClick, switching the jungle ambience and the
    /// river's AudioSource together.
    /// </summary>
    public void SFXClick()
    {
        FirebaseAnalytics.LogEvent("SFX_CLICK", "SFX_Click", null);
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            DOTSFX.GetComponent<Image>().sprite = DOTS[1];
            DesiPlayerPrefs.Instance.HomeScreenFuel.JungleAmbience.enabled = false;
            DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.RiverGO.GetComponent<AudioSource>().enabled = false;
            DesiPlayerPrefs.Instance.es2data.Add("SFX", 0);
        }
        else
        {
            DOTSFX.GetComponent<Image>().sprite = DOTS[0];
            // Loads the ambience clip only if it is missing, before the source is re-enabled.
            if (DesiPlayerPrefs.Instance.HomeScreenFuel.JungleAmbience.clip == null)
            {
                DesiPlayerPrefs.Instance.HomeScreenFuel.JungleAmbience.clip = Resources.Load<AudioClip>("Sounds/JungleAmbience");
            }
            DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.RiverGO.GetComponent<AudioSource>().enabled = true;
            DesiPlayerPrefs.Instance.HomeScreenFuel.JungleAmbience.enabled = true;
            DesiPlayerPrefs.Instance.es2data.loadedData.Remove("SFX");
        }
        DesiPlayerPrefs.Instance.SaveES2Data();
    }

    /// <summary>
    /// Only stores the flag and swaps the dot; nothing here starts or stops vibration.
    /// </summary>
    public void VIBRClick()
    {
        FirebaseAnalytics.LogEvent("VIBR_CLICK", "VIBR_Click", null);
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("VIBR"))
        {
            DOTVIBR.GetComponent<Image>().sprite = DOTS[1];
            DesiPlayerPrefs.Instance.es2data.Add("VIBR", 0);
        }
        else
        {
            DOTVIBR.GetComponent<Image>().sprite = DOTS[0];
            DesiPlayerPrefs.Instance.es2data.loadedData.Remove("VIBR");
        }
        DesiPlayerPrefs.Instance.SaveES2Data();
    }


    /// <summary>
    /// Each BacktoMainCanvas variant slides the main canvas back to the right and one sub-panel
    /// out, leaving that panel active. The number suffix does not match screenOrder; see Update.
    /// </summary>
    public void BacktoMainCanvas()
    {
        screenOrder = 1;
        CANVASMAINANIM.Play("canvasMainSarkoRight");
        CANVASFLAGANIM.Play("sarkoRight");
    }

    public void BacktoMainCanvas2()
    {
        screenOrder = 1;
        CANVASMAINANIM.Play("canvasMainSarkoRight");
        CANVASGAMEPROGRESSANIM.Play("sarkoRight");
    }
    public void BacktoMainCanvas3()
    {
        screenOrder = 1;
        CANVASMAINANIM.Play("canvasMainSarkoRight");
        CANVASCONNECTANIM.Play("sarkoRight");
    }
    public void BacktoMainCanvas4()
    {
        screenOrder = 1;
        CANVASMAINANIM.Play("canvasMainSarkoRight");
        CANVASSOUNDSANIM.Play("sarkoRight");
    }
    public void BacktoMainCanvas5()
    {
        screenOrder = 1;
        CANVASMAINANIM.Play("canvasMainSarkoRight");
        CANVASCONTROLSANIM.Play("sarkoRight");
    }

    void Update()
    {
        if (AnimateNow)
        {
            // Eases the marker with 0.15 s smoothing, and the flag clears only once the position
            // exactly equals the target.
            DOTCONTROL.transform.localPosition = Vector3.SmoothDamp(DOTCONTROL.transform.localPosition, DotNewLoc, ref velocity, 0.15f);
            if (DOTCONTROL.transform.localPosition == DotNewLoc) AnimateNow = false;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Maps screenOrder to its back action. 2 uses BacktoMainCanvas, 3 uses
            // BacktoMainCanvas5, 4 uses BacktoMainCanvas4, 5 uses BacktoMainCanvas2, 6 uses
            // BacktoMainCanvas3, and 7 uses AboutBackClick. On the main screen (1), Escape does
            // nothing here.
            if (screenOrder == 2)
            {
                BacktoMainCanvas();
            }
            else if (screenOrder == 3)
            {
                BacktoMainCanvas5();
            }
            else if (screenOrder == 4)
            {
                BacktoMainCanvas4();
            }
            else if (screenOrder == 5)
            {
                BacktoMainCanvas2();
            }
            else if (screenOrder == 6)
            {
                BacktoMainCanvas3();
            }
            else if (screenOrder == 7)
            {
                AboutBackClick();
            }
        }
    }
}
