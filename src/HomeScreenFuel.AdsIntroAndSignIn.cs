/*
 * Handles home-screen rewarded-ad results, the end of the intro, the first-run tutorial bubbles,
 * and the email, Google Play Games and Facebook sign-in flows that end in Firebase Auth. A
 * finished ad starts a coroutine that saves the new gem balance first and then animates the
 * on-screen counter up to it. When the Unity Ads video fails or is not ready, the coroutine falls
 * back to DesiPlayerPrefs' rewardBasedVideo and otherwise shows a server error. Email sign-up
 * depends on CheckEmailAvailability having set the shared availability string before
 * CreateUserAndVerifyEmail runs. Each sign-in path drives the same full-screen loader, whose
 * phases set the shared disableEscapebutton flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using TMPro;
using Spine.Unity;
using Prime31;
using System;
using System.Linq;
using Firebase.Auth;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Firebase.Analytics;
using System.Threading.Tasks;

public partial class HomeScreenFuel : MonoBehaviour
{
    /// <summary>
    /// Result callback for the Unity Ads "rewardedVideo" placement. A skipped ad gives no reward. A
    /// failed ad is retried once on the other rewarded video with the "Gems" tag before the error
    /// message is shown.
    /// </summary>
    private void HandleShowResultGems(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GemsBuyMoreCancel();
                // Grants 20 gems. The coroutine persists the balance before it animates, so the
                // reward does not depend on the animation finishing.
                StartCoroutine(dosauGEMSGALORE(20));
                FirebaseAnalytics.LogEvent("REWARDEDADGEMS", "ADSHOWN", null);
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                if (DesiPlayerPrefs.Instance.rewardBasedVideo.IsLoaded())
                {
                    DesiPlayerPrefs.Instance.RewardedAdShow("Gems");
                }
                else
                {
                    CANNOTCONTACTSERVER("MIDDLE");
                    Debug.LogError("The ad failed to be shown.");
                    FirebaseAnalytics.LogEvent("REWARDEDADGEMS", "ERROR", null);
                }
                break;
        }
    }
    /// <summary>
    /// The new total is written to P1Items and saved locally before any text changes, so the
    /// counter only catches up visually. The upload comes after the animation, and a coroutine
    /// stops if this object is deactivated or destroyed before then.
    /// </summary>
    public IEnumerator dosauGEMSGALORE(int gainGems)
    {
        float duration = 2f;
        float speed = 0.01f;
        int Gems = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["Gems"]);
        int start = Gems;
        int counter = 0;
        int target = Gems + gainGems;
        DesiPlayerPrefs.Instance.P1Items["Gems"] = target.ToString();
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        doSauGEMS.SetActive(true);
        doSauGEMS.GetComponent<Animation>().Play("200gems");
        DoSauGemsText.SetText("+" + gainGems + " " + LanguageManager.Instance.LMan.getString("GEMS"));
        yield return delay0point05s;
        // The lerp aims 50 past the real total so the count passes the target well before the loop
        // ends. The first overshoot then snaps the texts to the exact total and breaks. For
        // example, 100 plus 20 gives a target of 120 and a targetlong of 170. The counter is 100 +
        // 70 × progress, which first exceeds 120 at progress 0.3, so the count ends on about the
        // 60th frame.
        int targetlong = target + 50;
        // timer grows by a fixed 0.01 per frame rather than by elapsed time, so the count's speed
        // depends on the frame rate. At most 200 frames pass, and the break always comes first.
        for (float timer = 0; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
            counter = (int)Mathf.Lerp(start, targetlong, progress);
            if (counter <= target)
            {
                GemsText1.text = counter.ToString();
                GemsText2.text = counter.ToString();
                // GemsText3 is optional, while the other two texts are assumed to be assigned.
                if (GemsText3 != null)
                {
                    GemsText3.text = counter.ToString();
                }
            }
            else
            {
                GemsText1.text = target.ToString();
                GemsText2.text = target.ToString();
                if (GemsText3 != null)
                {
                    GemsText3.text = target.ToString();
                }
                break;
            }
            yield return null;
        }
        DesiPlayerPrefs.Instance.UploadData();
    }
    /// <summary>
    /// Prefers the Unity Ads placement. If it is not ready, it uses DesiPlayerPrefs' rewarded video
    /// with the "Coins" tag, and if neither is available it shows the server error.
    /// </summary>
    public void ShowRewardedAdforTENEvlelorCoins()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResultTENEvlelorCoins });
        }
        else
        {
            if (DesiPlayerPrefs.Instance.rewardBasedVideo.IsLoaded())
            {
                DesiPlayerPrefs.Instance.RewardedAdShow("Coins");
            }
            else
            {
                CANNOTCONTACTSERVER("MIDDLE");
            }
        }
    }
    /// <summary>
    /// Mirrors HandleShowResultGems for coins: a finished ad starts the coin award with 10 and the
    /// given offset, a skip does nothing, and a failure falls back to the other ad provider.
    /// </summary>
    private void HandleShowResultTENEvlelorCoins(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                StartCoroutine(dosauCOINSGALORESec(10, -1251f));
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                if (DesiPlayerPrefs.Instance.rewardBasedVideo.IsLoaded())
                {
                    DesiPlayerPrefs.Instance.RewardedAdShow("Coins");
                }
                else
                {
                    CANNOTCONTACTSERVER("MIDDLE");
                }
                break;
        }
    }
    /// <summary>
    /// Fades an audio source to silence. The "introsounddesign" source drops by 0.2 every frame, so
    /// it goes from volume 1 to 0 in five steps, and then its GameObject is destroyed. Any other
    /// source drops by 0.1 per delay0point05s wait and is left at volume 0, still alive. A source
    /// that starts at volume 0 skips the loop.
    /// </summary>
    IEnumerator VolumeRollOff(AudioSource inputAudioSource)
    {
        float tempvol = inputAudioSource.volume;
        if (inputAudioSource.name == "introsounddesign")
        {
            while (tempvol > 0)
            {
                // Clamp01 keeps the volume from going below zero, so the loop condition reaches
                // exactly 0 and ends.
                tempvol = Mathf.Clamp01(tempvol - 0.2f);
                inputAudioSource.volume = tempvol;
                yield return delayEndOfFrame;
                // After each wait, Unity's null comparison detects a source destroyed elsewhere.
                // The intro branch then exits without reaching its own Destroy call.
                if (inputAudioSource == null)
                {
                    tempvol = 0f;
                    yield break;
                }
            }
            UnityEngine.Object.Destroy(inputAudioSource.gameObject);
        }
        else
        {
            while (tempvol > 0)
            {
                tempvol = Mathf.Clamp01(tempvol - 0.1f);
                inputAudioSource.volume = tempvol;
                yield return delay0point05s;
                if (inputAudioSource == null)
                {
                    tempvol = 0f;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Switches from the intro to the home screen. The steps guarded by HomeLoadedNowShort (ads,
    /// music, fade-in, save and the longer waits) run only on the first load, because that flag is
    /// set to true partway through.
    /// </summary>
    IEnumerator IntroENDCoroutine()
    {
        if (!Fading.Instance.HomeLoadedNowShort)
        {
            yield return delay0point05s;
            // Players whose profile has the "PREMIUM" tag see no ad. Others get the custom ad when
            // the "ADSHOW" pref is exactly "TRUE", and ShowAd otherwise.
            if (!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM"))
            {
                if (PlayerPrefs.GetString("ADSHOW") == "TRUE")
                {
                    yield return delay0point05s;
                    StartCoroutine(HomeScreenEvlelorTouch.ShowCustomAD());
                }
                else
                {
                    ShowAd();
                }
            }
            HomeScreenEvlelorTouch.EvlelorHSAnimation.enabled = true;
            AudioSource musicSource = GetComponent<AudioSource>();
            // The "MUSIC" and "SFX" tags act as off switches: the theme and the jungle ambience
            // are enabled only when the matching tag is absent. LoadAll(...)[0] assumes at least
            // one clip exists under Sounds/L1Theme.
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("MUSIC"))
            {
                musicSource.clip = (AudioClip)Resources.LoadAll("Sounds/L1Theme", typeof(AudioClip))[0];
                yield return delay0point05s;
                musicSource.enabled = true;
            }
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            {
                JungleAmbience.clip = Resources.Load<AudioClip>("Sounds/JungleAmbience");
                JungleAmbience.enabled = true;
            }
        }
        // The raycaster, intro animation object and related fields are enabled or destroyed and
        // then cleared. This teardown therefore expects to run once per instance, since a second
        // pass would reach null fields.
        HSCanvasRaycaster.enabled = true;
        HSCanvasRaycaster = null;
        Camera.enabled = true;
        INTROEvlelorHSAnimation = null;
        SKIPGO = null;
        UnityEngine.Object.Destroy(INTROAnim.gameObject);
        LoaderFamily.SetActive(true);
        DesiPlayerPrefs.Instance.introEND = true;
        Clouds.SetActive(true);
        // This changes the global time scale, so every deltaTime-based tween from now on,
        // including BringInGem, PopOutGem and GemSlide, runs 8% faster.
        Time.timeScale = 1.08f;
        HSMain.SetActive(true);
        ButterflyHS.SetActive(true);
        ButterflyMovement.DesiStart();
        if (!Fading.Instance.HomeLoadedNowShort)
        {
            Fading.Instance.InitFadeIn();
            HomeScreenEvlelorTouch.StartCoroutine("FadeIn");
            BGZoomOut.Play("bgZoomOut");
            LogoAnim.Play("AOBLOGOENTER");
            DesiPlayerPrefs.Instance.SaveES2Data();
            Resources.UnloadUnusedAssets();
            GC.Collect();
            transform.position = new Vector3(0.0f, 2.2f, 0.0f);
            homeBool = true;
            // Setting this flag makes every later run skip all first-load blocks, including the
            // one at the top of this coroutine.
            Fading.Instance.HomeLoadedNowShort = true;
            // On first load the home reveal waits four extra delay0point9s steps before the shared
            // waits below. A return visit only gets the final two waits.
            yield return delay0point9s;
            yield return delay0point9s;
            yield return delay0point9s;
            yield return delay0point9s;
        }
        yield return delay0point9s;
        yield return delay0point4s;
        //Signin Panel
        if (!PlayerPrefs.HasKey("LoggedIn"))
        {
            if (!SignInWindowAnim.gameObject.activeSelf)
            {
                SignInWindowAnim.gameObject.SetActive(true);
            }
            SignInWindowAnim.Play("LevelSelectPopUp");
            yield return delay0point4s;
            HomeScreenEvlelorTouch.EvlelorHS.SetActive(false);
        }
        else
        {
            StartCoroutine(CheckedCloudSaveNormalFlowContinue(1));
        }
    }

    /// <summary>
    /// x selects the continuation. 1 plays the home fade-in, the gem pop-in and the fruits panel. 2
    /// enables pinch zoom and opens the tutorial popup. 0 and any other value do nothing.
    /// </summary>
    public IEnumerator CheckedCloudSaveNormalFlowContinue(int x)
    {
        if (x == 0)
        {
        }
        else if (x == 1)
        {
            yield return delayEndOfFrame;
            HomeAnim.Play("homeFadeIn");
            StartCoroutine(BringInGem());
            FruitsPanelAnim.Play("StartEnter");
            PinchZoom.enabled = true;
        }
        else if (x == 2)
        {
            yield return delayEndOfFrame;
            PinchZoom.enabled = true;
            yield return delay0point9s;
            // DestroyTUT removes the tutorial's parent object, so TutPopUp can compare equal to
            // null after the wait. The coroutine then stops instead of playing on a destroyed
            // object.
            if (TutPopUp == null)
            {
                yield break;
            }
            TutPopUp.Play("LevelSelectPopUp");
            TutPopUp.transform.parent.GetChild(0).gameObject.SetActive(true);
            TutPopUp.transform.parent.GetChild(1).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Grows GemBringer toward scale 1 over about one second of scaled time. Each frame lerps from
    /// the previous result, which gives an ease-out. Starting from 0, t = 0.1 gives 0.1, and then t
    /// = 0.2 gives 0.1 + 0.9 × 0.2 = 0.28. The loop ends with t just under 1, so the final scale
    /// lands close to 1 but not necessarily on it.
    /// </summary>
    public IEnumerator BringInGem()
    {
        yield return delay0point2s;
        float scale = GemBringer.transform.localScale.x;
        float elapsedTime = 0;
        while (elapsedTime < 1f)
        {
            scale = Mathf.Lerp(scale, 1.0f, (elapsedTime / 1f));
            Vector3 tempscaler;
            tempscaler.x = scale;
            tempscaler.y = scale;
            tempscaler.z = scale;
            GemBringer.transform.localScale = tempscaler;
            elapsedTime = elapsedTime + UnityEngine.Time.deltaTime;
            yield return delayEndOfFrame;
        }
    }
    /// <summary>
    /// Same feedback lerp as BringInGem, but it shrinks toward 0 over half a second, leaving the
    /// scale near zero rather than exactly zero.
    /// </summary>
    public IEnumerator PopOutGem()
    {
        float scale = GemBringer.transform.localScale.x;
        float elapsedTime = 0;
        while (elapsedTime < 0.5f)
        {
            scale = Mathf.Lerp(scale, 0f, (elapsedTime / 0.5f));
            Vector3 tempscaler;
            tempscaler.x = scale;
            tempscaler.y = scale;
            tempscaler.z = scale;
            GemBringer.transform.localScale = tempscaler;
            elapsedTime = elapsedTime + UnityEngine.Time.deltaTime;
            yield return delayEndOfFrame;
        }
    }
    /// <summary>
    /// Toggles the gem bar on gemslidefixer. At 0 it slides in to x = -50 and sets the flag to 1.
    /// At 1 it slides out to x = -313.4 and sets it back to 0. The balance text is refreshed from
    /// P1Items before either move.
    /// </summary>
    public IEnumerator GemSlide()
    {
        GemsTMP2.text = DesiPlayerPrefs.Instance.P1Items["Gems"];
        float targetposx;
        if (gemslidefixer == 0)
        {
            HomeScreenEvlelorTouch.BarPopIn.Play("BarIn");
            targetposx = -50f;
            if (!GemsTMP2.gameObject.activeSelf)
            {
                GemsTMP2.gameObject.SetActive(true);
            }
            GemsTMP2.GetComponent<Animation>().Play("GemsSlide");
            gemslidefixer = 1;
        }
        else
        {
            targetposx = -313.4f;
            GemsTMP2.GetComponent<Animation>().Play("GemsSlideOut");
            gemslidefixer = 0;
            // Outside the tutorial the bar simply hides. In tutorial mode the bar stays and the
            // arrow, pointer and smudge animations move on to the next tutorial step. TUTMODE is
            // cleared so this happens only once.
            if (!TUTMODE)
            {
                HomeScreenEvlelorTouch.BarPopIn.Play("BarOut");
            }
            else
            {
                // This wait happens before the slide tween below starts, so in tutorial mode the
                // bar begins moving a little later.
                yield return delay0point2s;
                StartCoroutine(LerpTutArrow(new Vector3(-0.52f, 0.66f, 0), -90));
                ArrowTUT.GetChild(0).GetComponent<Animation>().Play("PointerBackForth");
                DesiPlayerPrefs.Instance.HomeScreenFuel.TutPopUp.transform.parent.Find("smudge2").GetComponent<Animation>().Play("HUNGERTIMER");
                TUTMODE = false;
            }
        }
        // Only x is tweened on the parent's local position, using the same ease-out lerp as
        // BringInGem, over 0.75 seconds.
        Vector3 temppos = GemBringer.transform.parent.localPosition;
        float posx = temppos.x;
        float elapsedTime = 0;
        while (elapsedTime < 0.75f)
        {
            posx = Mathf.Lerp(posx, targetposx, (elapsedTime / 0.75f));
            temppos.x = posx;
            GemBringer.transform.parent.localPosition = temppos;
            elapsedTime = elapsedTime + UnityEngine.Time.deltaTime;
            yield return delayEndOfFrame;
        }
    }

    /// <summary>
    /// Plays the "HUNGERTIMER" smudge animation backwards from its last frame by setting its time
    /// to the clip length and its speed to -1. The speed stays -1 on that state until something
    /// resets it. The method then shows the bubble with its step children hidden, enables Clicker2
    /// and hides the bar.
    /// </summary>
    public void EndTut()
    {
        var state = TutPopUp.transform.parent.Find("smudge2").GetComponent<Animation>()["HUNGERTIMER"];
        state.time = state.length;
        state.speed = -1;
        TutPopUp.transform.parent.Find("smudge2").GetComponent<Animation>().Play("HUNGERTIMER");
        ArrowTUT.gameObject.SetActive(false);
        BubbleEvlelor.transform.Find("DRAGDROP").gameObject.SetActive(false);
        BubbleEvlelor.transform.Find("LONGPRESS").gameObject.SetActive(false);
        BubbleEvlelor.SetActive(true);
        Clicker2.SetActive(true);
        DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.HSFruitsEnter.barIn = false;
        DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.BarPopIn.Play("BarOut");
    }
    /// <summary>
    /// Advances the tutorial bubble one step per tap. The first active child found in the order
    /// TOUCHBAKI, LONGPRESS, DRAGDROP, PointerParent decides the step, so the check order matters.
    /// The DRAGDROP step mirrors the pointer with a negative scale and brings the home screen in
    /// quickly. The PointerParent step reverses the bubble and disables Clicker2, which ends the
    /// taps.
    /// </summary>
    public void Clicker2Bubble()
    {
        if (BubbleEvlelor.transform.Find("TOUCHBAKI").gameObject.activeSelf)
        {
            BubbleEvlelor.transform.Find("TOUCHBAKI").gameObject.SetActive(false);
            BubbleEvlelor.transform.Find("LONGPRESS").gameObject.SetActive(true);
        }
        else if (BubbleEvlelor.transform.Find("LONGPRESS").gameObject.activeSelf)
        {
            BubbleEvlelor.transform.Find("DRAGDROP").gameObject.SetActive(true);
            BubbleEvlelor.transform.Find("LONGPRESS").gameObject.SetActive(false);
        }
        else if (BubbleEvlelor.transform.Find("DRAGDROP").gameObject.activeSelf)
        {
            BubbleEvlelor.transform.Find("DRAGDROP").gameObject.SetActive(false);
            BubbleEvlelor.transform.Find("Bubble").gameObject.SetActive(false);
            BubbleEvlelor.transform.Find("PointerParent").localScale = new Vector3(-0.45f, -0.45f, 1f);
            StartCoroutine(BringInGem());
            HomeAnim.Play("homeFadeInRealFast");
        }
        else if (BubbleEvlelor.transform.Find("PointerParent").gameObject.activeSelf)
        {
            BubbleEvlelor.GetComponent<Animation>().Play("BubbleEvlelorRev");
            Clicker2.SetActive(false);
        }
    }
    /// <summary>
    /// After a short wait the whole tutorial parent is destroyed. Later checks on TutPopUp then see
    /// null.
    /// </summary>
    IEnumerator DestroyTUT()
    {
        yield return delay0point5s;
        UnityEngine.Object.Destroy(TutPopUp.transform.parent.gameObject);
    }
    public void EmailToOptions()
    {
        LOGINPARENTANIMATOR.SetTrigger("SIGNUP");
    }
    /// <summary>
    /// Choice 1 means sign up, and any other value means sign in. The stored signuporsignin string
    /// picks both the animator trigger and which email box is visible, and
    /// FROMSIGNUPWITHEMAILTOCREACC reads it later to play the matching back trigger.
    /// </summary>
    public void SignUpWithEmailBTN(int choice)
    {
        if (choice == 1)
        {
            signuporsignin = "signup";
        }
        else
        {
            signuporsignin = "signin";
        }
        if (signuporsignin == "signup")
        {
            LOGINPARENTANIMATOR.SetTrigger("SIGNUPWITHEMAIL");

            EMAILSIGNINBOX.SetActive(false);
            EMAILSIGNUPBOX.SetActive(true);
        }
        else
        {
            LOGINPARENTANIMATOR.SetTrigger("SIGNINWITHEMAIL");

            EMAILSIGNINBOX.SetActive(true);
            EMAILSIGNUPBOX.SetActive(false);
        }
    }
    public void FROMSIGNUPWITHEMAILTOCREACC()
    {
        if (signuporsignin == "signup")
        {
            LOGINPARENTANIMATOR.SetTrigger("SIGNUPWITHEMAILBACK");
        }
        else
        {
            LOGINPARENTANIMATOR.SetTrigger("SIGNINWITHEMAILBACK");
        }
    }
    public void BACKTOHSFROMCREATEACC()
    {
        LOGINPARENTANIMATOR.SetTrigger("SIGNUPTOHS");

    }
    /// <summary>
    /// Opens the options screen in sign-in mode and swaps the heading texts. It also stores
    /// "signin" so the next email step and its back button follow the sign-in path.
    /// </summary>
    public void CREATEACCSIGNINBUTTONCOMBO(int xtw)
    {
        LOGINPARENTANIMATOR.SetTrigger("SIGNUP");

        SignUpwithtxt.SetActive(false);
        SignInwithtxt.SetActive(true);
        signuporsignin = "signin";
    }
    private void OnEnable()
    {
        TwitterManager.requestDidFailEvent += requestDidFailEvent;
    }

    /// <summary>
    /// Removing a delegate that was never added is a no-op in C#, so these removals are harmless
    /// even when no sign-in was started.
    /// </summary>
    private void OnDisable()
    {
        TwitterManager.requestDidFailEvent -= requestDidFailEvent;
        // A home screen that has gone runs none of the Facebook and Twitter sign-ins' handlers.
        FacebookLogOut();
        TwitterManager.loginSucceededEvent -= loginSucceeded;
        TwitterManager.loginFailedEvent -= loginFailed;
        TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
    }
    /// <summary>
    /// Polls the email availability lookup: CreateUserAndVerifyEmail starts this again while the
    /// state is still "checking", so it repeats until CheckEmailAvailability's callback sets
    /// another value.
    /// </summary>
    private IEnumerator checkingAvailabitlity()
    {
        yield return delay0point9s;
        CreateUserAndVerifyEmail();
    }
    /// <summary>
    /// The email is trimmed and lowercased. It needs more than three characters, an "@", a "." and
    /// no inner spaces. The password needs at least six characters and no spaces. The first failing
    /// field plays its shake animation and nothing is sent.
    /// </summary>
    public void SignInWithEmail()
    {
        string email = ENTEREMAILCREATE2.text.ToLower().Trim();
        string password = ENTERPASSWORDCREATE2.text.Trim();
        if (email.Length <= 3 || email.Contains("@") == false || email.Contains(".") == false || email.Contains(" ") == true)
        {
            ENTEREMAILCREATE2.GetComponent<Animation>().Play("ENTERCORRECTEMAIL");
        }
        else if (password.Length <= 5 || password.Contains(" "))
        {
            ENTERPASSWORDCREATE2.GetComponent<Animation>().Play("ENTERCORRECTPASS");
        }
        else
        {
            FullScreenLoaderShow();
            // The continuation runs on the captured Unity synchronization context, so the UI and
            // loader calls inside it happen on the main thread.
            DesiPlayerPrefs.Instance.auth.SignInWithEmailAndPasswordAsync(email, password).ContinueWith(task =>
            {
                if (task.IsCanceled)
                {
                    Debug.LogError("SignInWithEmailAndPasswordAsync was canceled.");
                    CANNOTCONTACTSERVER("MIDDLE");
                    FullScreenLoaderPhase3();
                    return;
                }
                if (task.IsFaulted)
                {
                    Debug.LogError("SignInWithEmailAndPasswordAsync encountered an error: " + task.Exception);
                    // Failures are told apart by substrings of the exception text. A missing
                    // account shows NOACCOUNTEXISTS and fades the loader directly, with the same
                    // two effects as FullScreenLoaderPhase3. A wrong password and every other
                    // error also end the loader, each with its own message.
                    if (task.Exception.ToString().Contains("no user record"))
                    {
                        NOACCOUNTEXISTS();
                        disableEscapebutton = false;
                        ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
                    }
                    else if (task.Exception.ToString().Contains("password is invalid"))
                    {
                        WRONGPASSOWRD();
                        FullScreenLoaderPhase3();
                    }
                    else
                    {
                        CANNOTCONTACTSERVER("MIDDLE");
                        FullScreenLoaderPhase3();
                    }
                    return;
                }

                Firebase.Auth.FirebaseUser newUser = task.Result;
                Debug.LogFormat("User signed in successfully: {0} ({1})", newUser.DisplayName, newUser.UserId);
                DesiPlayerPrefs.Instance.AuthStateChangedDesiLoggedIn(email);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

    }
    /// <summary>
    /// Validates name, email and password in that order. It then acts on the availability string
    /// that CheckEmailAvailability set. Any value other than the four handled ones falls through
    /// and does nothing.
    /// </summary>
    public void CreateUserAndVerifyEmail()
    {
        string name = ENTERNAMECREATE.text.Trim();
        string email = ENTEREMAILCREATE.text.ToLower().Trim();
        string password = ENTERPASSWORDCREATE.text.Trim();
        if (name.Length < 1)
        {
            ENTERNAMECREATE.GetComponent<Animation>().Play("ENTERCORRECTNAME");
        }
        else if (email.Length <= 3 || email.Contains("@") == false || email.Contains(".") == false || email.Contains(" ") == true)
        {
            ENTEREMAILCREATE.GetComponent<Animation>().Play("ENTERCORRECTEMAIL");
        }
        else if (password.Length <= 5 || password.Contains(" "))
        {
            ENTERPASSWORDCREATE.GetComponent<Animation>().Play("ENTERCORRECTPASS");
        }
        else if (availability == "checking")
        {
            StartCoroutine(checkingAvailabitlity());
        }
        else if (availability == "false")
        {
            EMAILACCOUNTALREADYEXISTS();
        }
        else if (availability == "servererror")
        {
            // Resets the state so the next attempt waits on a new lookup instead of reporting the
            // same error again.
            availability = "checking";
            CANNOTCONTACTSERVER("MIDDLE");
        }
        else if (availability == "true")
        {
            byte[] randomBytes = new byte[4];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }
            // The code is uniform-ish in 1116–9995: the random uint modulo 8880 gives 0–8879, and
            // adding 1116 shifts it. For example, 10000 % 8880 = 1120, and 1120 + 1116 = 2236.
            VerificationCode = (1116 + (int)(BitConverter.ToUInt32(randomBytes, 0) % (9996 - 1116))).ToString();
            StartCoroutine(VerifyEmail(email, VerificationCode));

        }
    }
    /// <summary>
    /// Sets availability from the sign-in providers Firebase lists for the email. An invalid email
    /// returns silently and leaves the previous state in place.
    /// </summary>
    public void CheckEmailAvailability()
    {
        string email = ENTEREMAILCREATE.text.ToLower().Trim();
        if (email.Length <= 3 || email.Contains("@") == false || email.Contains(".") == false || email.Contains(" ") == true)
        {
            return;
        }
        DesiPlayerPrefs.Instance.auth.FetchProvidersForEmailAsync(email).ContinueWith((authTask) =>
        {

            if (DesiPlayerPrefs.Instance.LogTaskCompletion(authTask, "Fetch Providers"))
            {
                if (authTask.IsCanceled)
                {
                    availability = "servererror";
                    return;
                }
                if (authTask.IsFaulted)
                {
                    availability = "servererror";
                    return;
                }
                // Only an existing "password" provider marks the email as taken. An address
                // registered only through another provider counts as available.
                if (authTask.Result.Count() > 0 && authTask.Result.Contains("password"))
                {
                    availability = "false";
                }
                else
                {
                    availability = "true";
                }
            }
            else
            {
                availability = "servererror";
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }
    ////////login stuff
    public void FullScreenLoaderShow()
    {
        ImageLoading2.SetActive(true);
        disableEscapebutton = false;
        ImageLoading2.GetComponent<Animation>().Play("LoggingYouIn");
    }
    public void FullScreenLoaderPhase2()
    {
        disableEscapebutton = true;
        ImageLoading2.GetComponent<Animation>().Play("signtosnapshotload");
    }
    public void FullScreenLoaderPhase3()
    {
        ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
        disableEscapebutton = false;
    }
    public void SignUpWithGoogle()
    {
        FullScreenLoaderShow();
        StartCoroutine(LogInGPG());
    }
    /// <summary>
    /// Play Games is configured and activated once, guarded by GPGActivated. The email and ID token
    /// it requests are what FurtherGPGAuth later reads to build the Firebase credential and the
    /// account email.
    /// </summary>
    private IEnumerator LogInGPG()
    {
        if (!GPGActivated)
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
                        .Builder().RequestEmail().RequestIdToken()
                        .Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            GPGActivated = true;
        }
        yield return delayEndOfFrame;
        // An already authenticated local user goes straight to the Firebase step. Otherwise a
        // failed Authenticate fades the loader and shows the server error.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    StartCoroutine(FurtherGPGAuth());
                }
                else
                {
                    ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
                    disableEscapebutton = false;
                    CANNOTCONTACTSERVER("MIDDLE");
                }
            });
        }
        else
        {
            StartCoroutine(FurtherGPGAuth());
        }
    }
    /// <summary>
    /// Removing both handlers before adding them stops repeated taps from subscribing twice. A
    /// session that is already valid skips the login dialog and calls the handler directly.
    /// </summary>
    public void SignUpWithFacebook()
    {
        FullScreenLoaderShow();
        FacebookLogOut();
        Prime31.FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
        Prime31.FacebookManager.loginFailedEvent += loginFailedEvent;
        if (!FacebookAndroid.isSessionValid())
        {
            FacebookAndroid.loginWithReadPermissions(new[] { "public_profile", "email", "user_friends" });
        }
        else
        {
            sessionOpenedEvent();
        }
    }
    /// <summary>
    /// Only detaches this screen's Facebook event handlers. Nothing in this method ends the
    /// Facebook session.
    /// </summary>
    public void FacebookLogOut()
    {
        Prime31.FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
        Prime31.FacebookManager.loginFailedEvent -= loginFailedEvent;
    }

    private IEnumerator FurtherGPGAuth()
    {
        yield return delay0point9s;
        // Passes the Play Games ID token as the Google credential with a null access token. The
        // wait before it gives the token time to become available.
        Credential credential = GoogleAuthProvider.GetCredential(PlayGamesPlatform.Instance.GetIdToken(), null);
        yield return delayEndOfFrame;
        yield return delayEndOfFrame;
        DesiPlayerPrefs.Instance.auth.SignInWithCredentialAsync(credential).ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                Debug.LogError("SignInWithCredentialAsync was canceled.");
                FullScreenLoaderPhase3();
                CANNOTCONTACTSERVER("MIDDLE");
                return;
            }
            if (task.IsFaulted)
            {
                Debug.LogError("SignInWithCredentialAsync encountered an error: " + task.Exception);
                FullScreenLoaderPhase3();
                CANNOTCONTACTSERVER("MIDDLE");
                return;
            }
            if (task.IsCompleted)
            {
                DesiPlayerPrefs.Instance.user = task.Result;
                // The cast needs Social.localUser to be the Play Games user, which
                // PlayGamesPlatform.Activate in LogInGPG sets up. The profile picture URL is
                // stored in PlayerPrefs for later use.
                DesiPlayerPrefs.Instance.AuthStateChangedDesiLoggedIn(((PlayGamesLocalUser)Social.localUser).Email);
                PlayerPrefs.SetString("ProfilePicURL", PlayGamesPlatform.Instance.GetUserImageUrl());
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void sessionOpenedEvent()
    {

        // Asks the Graph API for id, name and email. On error the loader fades and the server
        // message shows. On success the response goes to DelayFBAuth.
        Facebook.instance.graphRequest("me?fields=id,name,email", (error, obj) =>
        {
            if (error != null)
            {
                ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
                disableEscapebutton = false;
                CANNOTCONTACTSERVER("MIDDLE");
            }
            else
            {
                StartCoroutine(DelayFBAuth(obj));
            }
        });
    }
}
