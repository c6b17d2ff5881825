/*
 * Drives the home screen of this partial MonoBehaviour. Button handlers start canvas slide
 * animations or set page flags, and Update reads keys, eases the object toward the page chosen by
 * those flags and animates the camera's orthographic size through the zoom state in lvlzoomin. All
 * per-frame work is skipped while SKIPGO is non-null. The page flags are tested in the order
 * settings, levels, home, about, so only the first one set moves the page. lvlzoomin takes the
 * values 0 (idle breathing), 1 (zooming in), 2 (zoomed with drift) and -1 (zooming out).
 */
using UnityEngine.UI;
using UnityEngine;
using Firebase.Auth;
using TMPro;
using Firebase.Analytics;

public partial class HomeScreenFuel : MonoBehaviour
{
    public void showAllLeaderboards()
    {
        // The Animation components are fetched only on the first call, so BackToMainGPG needs
        // showAllLeaderboards to have run once before it.
        if (CANVASMAINGPGANIM == null)
        {
            CANVASMAINGPGANIM = CANVASMAINGPG.GetComponent<Animation>();
            CANVASLeaderANIM = CANVASLeader.GetComponent<Animation>();
            CANVASMAINGPGANIM.enabled = true;
        }
        CANVASLeaderANIM.enabled = true;
        CANVASMAINGPGANIM.Play("canvasMainSarkoLeft");
        CANVASLeaderANIM.Play("sarkoLeft");
    }
    public void BackToMainGPG()
    {
        CANVASMAINGPGANIM.Play("canvasMainSarkoRight");
        CANVASLeaderANIM.Play("sarkoRight");
    }
    public void Settings()
    {
        FirebaseAnalytics.LogEvent("SETTINGS_CLICK", "Settings_Click", null);
        SettingsMenu.GetComponent<GraphicRaycaster>().enabled = true;
        HomeScreenEvlelorTouch.EvlelorHSAnimation.enabled = false;
        if (!SettingsMenu.activeSelf)
        {
            GPGMenu.SetActive(false);
            SettingsMenu.SetActive(true);
        }
        // Setting settingsBool and clearing the other page flags makes Update slide the page
        // toward x = -pageDistance on the following frames.
        settingsBool = true;
        HomeScreenRightNow = false;
        homeBool = false;
        levelsBool = false;
    }

    void Update()
    {

        if (SKIPGO == null)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                if (CreateProfile2)
                {
                    ButtonCreateProfile2();
                }
            }
            // Arrow keys are read only on frames where Escape was not pressed, and only when
            // useOfArrow is set.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (ImageLoading2.activeSelf)
                {
                    // Escape closes the loading image only when neither fadingLoader nor
                    // disableEscapebutton is set.
                    if (!fadingLoader && !disableEscapebutton)
                    {
                        StartCoroutine(FadeDisable());
                    }
                }
            }
            else if (useOfArrow)
            {
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    ScrollSnapRect.PreviousScreen();
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    ScrollSnapRect.NextScreen();
                }
            }


            if (settingsBool)
            {
                Vector2 goToPosition;
                goToPosition.x = -pageDistance;
                goToPosition.y = 0;
                // One shared velocity is carried across every page branch, so switching targets
                // mid-slide keeps the current momentum.
                transform.position = Vector2.SmoothDamp(transform.position, goToPosition, ref velocity, speed, Mathf.Infinity, Time.smoothDeltaTime);
                Vector3 nextScreen;
                nextScreen.x = -pageDistance;
                nextScreen.y = nextScreen.z = 0;
                // Unity's Vector3 equality is approximate (within about 1e-5), so the flag clears
                // once SmoothDamp gets that close to the target.
                if (transform.position == nextScreen)
                {
                    settingsBool = false;
                }
            }
            else if (levelsBool)
            {
                Vector2 goToPosition;
                goToPosition.x = pageDistance;
                goToPosition.y = 0;
                transform.position = Vector2.SmoothDamp(transform.position, goToPosition, ref velocity, speed, Mathf.Infinity, Time.smoothDeltaTime);
                Vector3 nextScreen;
                nextScreen.x = pageDistance;
                nextScreen.y = nextScreen.z = 0;
                if (transform.position == nextScreen)
                {
                    levelsBool = false;
                }
            }
            else if (homeBool)
            {
                Vector2 goToPosition;
                goToPosition.x = 0;
                goToPosition.y = 0;
                transform.position = Vector2.SmoothDamp(transform.position, goToPosition, ref velocity, speed, Mathf.Infinity, Time.smoothDeltaTime);
                Vector3 nextScreen;
                nextScreen.x = 0;
                nextScreen.y = nextScreen.z = 0;
                if (transform.position == nextScreen)
                {
                    homeBool = false;

                }
                else if (transform.position.x <= 2.8f)
                {
                    // IMPORTANT INGREDIENT TO STOP SNAP SENSATIONS.
                    if (doneCheck)
                    {
                        // Clearing doneCheck once the page is within 2.8 units of home keeps the
                        // snap logic from firing during the return slide.
                        doneCheck = false;
                    }
                }
            }
            else if (aboutBool)
            {
                Vector2 goToPosition;
                goToPosition.x = -2f * pageDistance;
                goToPosition.y = 0;
                // The about slide has no arrival check, so it keeps damping toward -2 ×
                // pageDistance every frame until another flag is set.
                transform.position = Vector2.SmoothDamp(transform.position, goToPosition, ref velocity, speed, Mathf.Infinity, Time.smoothDeltaTime);
            }




            if (!pinchZoomInAction)
            {
                if (swooshswooshallowed)
                {
                    // t runs between 0 and 1 with a 5-second period; at Time.time = 1.25 the sine
                    // is 1, t = 1 and the size is 3.27.
                    float t = (Mathf.Sin(Time.time * 0.4f * Mathf.PI) + 1.0f) / 2.0f;
                    if (lvlzoomin == 0)
                    {
                        Camera.orthographicSize = Mathf.Lerp(3.37f, 3.27f, t);
                    }
                    else if (lvlzoomin == 2) 
                    {
                        // In the zoomed state the size changes by at most campanamt per frame, so
                        // the drift accumulates over time and is not reset.
                        Camera.orthographicSize = Camera.orthographicSize + Mathf.Sin(Time.time) * campanamt;
                    }
                }   
            }

            if (lvlzoomin == 1)
            {
                // Zooms in toward size 0.5 with a 0.2 s smoothing time, then hands over to state 2
                // below 0.5001.
                Camera.orthographicSize = Mathf.SmoothDamp(Camera.orthographicSize, 0.50f, ref velocityfloat, 0.2f, Mathf.Infinity, Time.smoothDeltaTime);
                if (Camera.orthographicSize <= 0.500100f)
                {
                    lvlzoomin = 2;
                    campanamt = 0.0003f;
                    swooshswooshallowed = true;
                }
                else
                {
                    // Breathing is switched off while the zoom is in transit so the two size
                    // writers do not fight.
                    if (swooshswooshallowed)
                    {
                        swooshswooshallowed = false;
                    }
                }
            }
            else if (lvlzoomin == -1)
            {
                Camera.orthographicSize = Mathf.SmoothDamp(Camera.orthographicSize, 3.37f, ref velocityfloat, 0.25f, Mathf.Infinity, Time.smoothDeltaTime);
                if (Camera.orthographicSize >= 3.369f)
                {
                    float t = (Mathf.Sin(Time.time * 0.4f * Mathf.PI) + 1.0f) / 2.0f;
                    // State 0 resumes only when the breathing curve is also near its top (t ≤
                    // 0.01), so the size does not jump at the handover.
                    if (Mathf.Lerp(3.37f, 3.27f, t) >= 3.369f)
                    {
                        lvlzoomin = 0;
                        campanamt = 0.0012f;
                        swooshswooshallowed = true;
                    }
                }
                else
                {
                    if (swooshswooshallowed)
                    {
                        swooshswooshallowed = false;
                    }
                }
            }   
        }
    }   
}
