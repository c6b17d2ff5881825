using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Database;
using UnityEngine;
using UnityEngine.Advertisements;

public partial class HomeScreenFuel : MonoBehaviour
{
    // The game's own config server stands for "the internet": reaching it means online.
    const string ConnectionCheckURL = "https://shop-config.example/aobshopconfig.txt";

    /// <summary>
    /// Joins the parts that live on other objects, builds the level map and the inventory of owned
    /// items (which dresses the pet in the saved outfit), shows the active profile's name (as
    /// SwitchProfile writes it) and starts the intro.
    /// </summary>
    void Start()
    {
        HomeScreenEvlelorTouch = GetComponent<HomeScreenEvlelorTouch>();
        PinchZoom = Camera.GetComponent<PinchZoom>();
        HomeAnim = Home.GetComponent<Animation>();
        SlideSideBars = FindObjectOfType<SlideSideBars>();
        SlideBottomBars = FindObjectOfType<SlideBottomBars>();
        LoaderFamily = LoaderFamilyFirstEnable;
        InitSeasonSelect(false);
        InventorySetter(false);
        ProfileHS.SetText("<sprite=2>" + DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("P1"));
        StartCoroutine(Branding());
    }

    /// <summary>
    /// Tells the action whether the web can be reached.
    /// </summary>
    IEnumerator checkInternetConnection(Action<bool> action)
    {
        WWW www = new WWW(ConnectionCheckURL);
        yield return www;
        action(www.error == null);
    }

    /// <summary>
    /// The intro sound plays while the intro animations run, then fades out and the home screen
    /// takes over. A return to the home screen goes straight to the end.
    /// </summary>
    IEnumerator INTRO()
    {
        if (!Fading.Instance.HomeLoadedNowShort)
        {
            AudioSourceIntro.Play();
            for (int i = 0; i < 5; i++)
            {
                yield return delay0point9s;
            }
            StartCoroutine(VolumeRollOff(AudioSourceIntro));
        }
        StartCoroutine(IntroENDCoroutine());
    }

    /// <summary>
    /// With coins won, the Pegasus celebrates once their popup (three 0.9 s waits) has played.
    /// </summary>
    IEnumerator DelayedPegasusAnim()
    {
        yield return delay0point9s;
        yield return delay0point9s;
        yield return delay0point9s;
        PegasusAnim.Play("PegasusAnimClip");
    }

    /// <summary>
    /// After a rebuild of the level map, once the old panels are gone, the paging starts again
    /// with the new ones.
    /// </summary>
    IEnumerator AfterInitSeasonSelect()
    {
        yield return delayEndOfFrame;
        ScrollSnapRect.StartDelayed();
    }

    public void ShowAd()
    {
        DesiPlayerPrefs.Instance.ShowInterstitial();
    }

    /// <summary>
    /// The gems panel's rewarded video. Its result goes to HandleShowResultGems, which credits the
    /// gems or, when Unity Ads fails, tries the other rewarded video.
    /// </summary>
    public void ShowRewardedAdforGems()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResultGems });
    }

    /// <summary>
    /// Sends the code to the email through the game's server (its VERIFY node, keyed by the email
    /// with '.' as ','), then opens the popup that asks for it.
    /// </summary>
    IEnumerator VerifyEmail(string email, string code)
    {
        Task send = FirebaseDatabase.DefaultInstance.GetReference("VERIFY").Child(email.Replace('.', ','))
            .SetValueAsync(new Dictionary<string, object> { { "EMAIL", email }, { "CODE", code } });
        yield return new WaitUntil(() => send.IsCompleted);
        if (send.IsFaulted || send.IsCanceled)
        {
            CANNOTCONTACTSERVER("MIDDLE");
            yield break;
        }
        Mail.text = email;
        VerificationnPopUp.gameObject.SetActive(true);
        VerificationnPopUp.Play("VerifyPopUp");
    }
}
