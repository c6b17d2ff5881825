/*
 * Drives the home screen's social sign-in, premium unlock effects, screenshot sharing and popup
 * switching. Facebook and Twitter logins turn provider tokens into Firebase credentials and sign
 * in with continuations scheduled back on the Unity main thread, then hand the email to
 * DesiPlayerPrefs; email sign-up does the same after a four-digit code check. Share handlers are
 * removed and then added before each use, so one event reaches each handler once. The success
 * handlers unsubscribe themselves, grant coins and count successes in PlayerPrefs to hide pairs of
 * Sharables. The screenshot file under persistentDataPath is written by ScreenshotShare and read
 * back by the preview and the posting paths, so capture has to come first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Prime31;
using Firebase.Auth;
using System;
using Firebase;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine.Purchasing;
using Spine.Unity;
using UnityEngine.SocialPlatforms;
using System.IO;
using UnityEngine.UI;
using Firebase.Database;
using Firebase.Storage;
using System.Linq;
using Firebase.Analytics;
using System.Threading.Tasks;


public partial class HomeScreenFuel : MonoBehaviour
{
    /// <summary>
    /// Completes a Facebook login, where obj is the profile reply decoded into FacebookMeResult.
    /// The name is stored only when no email is saved yet, or when the saved email equals the
    /// reply's. A reply with no email aborts the login and undoes both sign-ins. With an email, the
    /// Facebook access token becomes a Firebase credential, and the sign-in result sets
    /// DesiPlayerPrefs.Instance.user.
    /// </summary>
    IEnumerator DelayFBAuth(object obj)
    {
        FacebookMeResult me = Json.decodeObject<FacebookMeResult>(obj);
        // No saved "email" tag means no account is recorded yet, so the Facebook name is taken
        // without comparison.
        if(!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("email")){
            if(me.name!=null){
                DesiPlayerPrefs.Instance.es2dataProfiles.Add("name",me.name);
            }
            DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        }else{
            // With a saved email, the name is overwritten only for the same account; a different
            // Facebook email leaves the stored profile untouched and unsaved.
            if(me.email!=null  && DesiPlayerPrefs.Instance.es2dataProfiles.Load<string>("email")==me.email){
                if(me.name!=null){
                    DesiPlayerPrefs.Instance.es2dataProfiles.Add("name",me.name);
                }
                DesiPlayerPrefs.Instance.SaveES2ProfilesData();
            }
        }
        // Without an email the account cannot be keyed. Facebook and Firebase are both signed out,
        // EMAILREQFUNC runs and LoggedIn is cleared before the loader fades and Escape works
        // again.
        if(me.email==null)
        {
            FacebookAndroid.logout();
            DesiPlayerPrefs.Instance.auth.SignOut();
            EMAILREQFUNC();
            PlayerPrefs.DeleteKey("LoggedIn");
            ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
            disableEscapebutton=false;
            yield break;
        }
        
        // The credential is built before the half-second wait, from the token current at that
        // moment.
        Credential credential = FacebookAuthProvider.GetCredential(FacebookAndroid.getAccessToken());

        yield return delay0point5s;
        // The callback calls Unity, so it runs on the main thread.
        DesiPlayerPrefs.Instance.auth.SignInWithCredentialAsync(credential).ContinueWith(task => {
        // Cancel and fault both fade the loader, re-enable Escape and show the server error, then
        // stop before user is assigned.
        if (task.IsCanceled) {
            Debug.LogError("SignInWithCredentialAsync was canceled.");
            ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
            disableEscapebutton=false;
            CANNOTCONTACTSERVER("MIDDLE");
            return;
        }
        if (task.IsFaulted) {
            ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
            disableEscapebutton=false;
            CANNOTCONTACTSERVER("MIDDLE");
            Debug.LogError("SignInWithCredentialAsync encountered an error: " +
                            task.Exception);
          if ((task.Exception.ToString().ToLower()).Contains("already exists"))
          {
           }
            
            return;
        }

        // The user is stored first, then the Facebook email is passed on as the logged-in
        // identity.
        DesiPlayerPrefs.Instance.user = task.Result;
        DesiPlayerPrefs.Instance.AuthStateChangedDesiLoggedIn(me.email);

        if(DesiPlayerPrefs.Instance.user!=null){
            // The Firebase profile takes the Facebook name and a 120 by 120 Graph picture URL
            // built from the Facebook id. A failed update only shows the server error and logs it;
            // the sign-in itself stands.
            UserProfile profile = new UserProfile
            {
                DisplayName = me.name,
                PhotoUrl = new System.Uri("http://graph.facebook.com/"+me.id+"/picture?width=120&height=120")
            };
            DesiPlayerPrefs.Instance.user.UpdateUserProfileAsync(profile).ContinueWith(task2 => {
                if (task2.IsCanceled) 
                {
                  CANNOTCONTACTSERVER("MIDDLE");
                  Debug.LogError("UpdateUserProfileAsync was canceled.");
                  return;
                }
                if (task2.IsFaulted) 
                {
                  CANNOTCONTACTSERVER("MIDDLE");
                  Debug.LogError("UpdateUserProfileAsync encountered an error: " +
                  task2.Exception);
                  return;
                }
            });
        }else{
            ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
            disableEscapebutton=false;
            CANNOTCONTACTSERVER("MIDDLE");
        }

        Debug.LogFormat("User signed in successfully: {0} ({1})",
        DesiPlayerPrefs.Instance.user.DisplayName,DesiPlayerPrefs.Instance.user.Email);
        // The same picture URL is kept in PlayerPrefs under ProfilePicURL.
        PlayerPrefs.SetString("ProfilePicURL", "http://graph.facebook.com/"+me.id+"/picture?width=120&height=120");
      }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Facebook login failure gets the same handling as the failure branches of DelayFBAuth: the
    /// server error shows, Escape is re-enabled and the loader fades out.
    /// </summary>
    void loginFailedEvent(P31Error error)
    {
        CANNOTCONTACTSERVER("MIDDLE");
        disableEscapebutton=false;
        ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
    }

        #region TWITTER

    /// <summary>
    /// Starts a Twitter sign-up that is not a share, so twitterShareAsked is cleared and
    /// loginSucceeded skips posting. Removing each handler before adding it keeps a repeated tap
    /// from subscribing it twice.
    /// </summary>
    public void SignUpWithTwitter()
    {
        FullScreenLoaderShow();
        twitterShareAsked=false;
        TwitterManager.loginSucceededEvent -= loginSucceeded;
        TwitterManager.loginFailedEvent -= loginFailed;
        TwitterManager.loginSucceededEvent += loginSucceeded;
        TwitterManager.loginFailedEvent += loginFailed;
        StartCoroutine(DelayTwitterAuth());
    }

    /// <summary>
    /// Waits half a second after the loader is shown before opening the login dialog.
    /// </summary>
    IEnumerator DelayTwitterAuth()
    {
        yield return delay0point5s;
        TwitterAndroid.showLoginDialog();
    }
    /// <summary>
    /// A successful Twitter login also posts the screenshot, when the login came from its tweet
    /// button, then requests account details with the email included; the reply arrives in
    /// requestDidFinishEvent.
    /// </summary>
    void loginSucceeded(string username)
    {
        if(twitterShareAsked) ScreenshotShareTwitter();
        var dict = new Dictionary<string,string>();
        dict.Add( "skip_status", "true" );
        dict.Add( "include_email", "true" );

        // Removed and then added, so the verify reply reaches this handler once even across
        // repeated logins.
        TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
        TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
        TwitterAndroid.performRequest( "GET", "1.1/account/verify_credentials.json", dict );
    }

    /// <summary>
    /// Shows the server error and nothing else.
    /// </summary>
    public void requestDidFailEvent(string error)
    {
        CANNOTCONTACTSERVER("MIDDLE");
    }
    /// <summary>
    /// Unsubscribes itself first, so it runs once per request. A result that is not a
    /// Dictionary&lt;string, object&gt; becomes null through the as cast, and ContinueTwitterLogin
    /// then only shows the server error.
    /// </summary>
    public void requestDidFinishEvent(object result)
        {       
            TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
            StartCoroutine(ContinueTwitterLogin(result as Dictionary<string, object>));
            
        }
       
    IEnumerator ContinueTwitterLogin(Dictionary<string, object> result)
    {
        if(result!=null)
        {
            // Token and secret come from the Twitter plugin's current session; the 0.9 second wait
            // follows.
            Credential credential = TwitterAuthProvider.GetCredential(TwitterAndroid.getAccessToken(), TwitterAndroid.getTokenSecret());
            yield return delay0point9s;
            DesiPlayerPrefs.Instance.auth.SignInWithCredentialAsync(credential).ContinueWith(task => {
              // Both failure branches fade the loader, re-enable Escape and show the server error,
              // leaving user unchanged.
              if (task.IsCanceled) 
              {
                ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
                disableEscapebutton=false;
                CANNOTCONTACTSERVER("MIDDLE");
                Debug.LogError("SignInWithCredentialAsync was canceled.");
                return;
              }

              if (task.IsFaulted) 
              {
                ImageLoading2.GetComponent<Animation>().Play("LoggingInFadeOut");
                disableEscapebutton=false;
                CANNOTCONTACTSERVER("MIDDLE");
                Debug.LogError("SignInWithCredentialAsync encountered an error: " + task.Exception);
                return;
              }
              // The user is stored even when the reply lacks an email; in that case
              // AuthStateChangedDesiLoggedIn is not called.
              DesiPlayerPrefs.Instance.user = task.Result;

              Debug.LogFormat("User signed in with Twitter successfully: {0} ({1})",
              DesiPlayerPrefs.Instance.user.DisplayName,DesiPlayerPrefs.Instance.user.UserId);
              // With the account's email in the reply the sign-in finishes as the other providers' do.
              if(result.ContainsKey("email"))
              {
                  DesiPlayerPrefs.Instance.AuthStateChangedDesiLoggedIn(result["email"].ToString());
              }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }else{
            CANNOTCONTACTSERVER("MIDDLE");
        }
    }

    void loginFailed(string error)
    {
    }

    #endregion

    /// <summary>
    /// Final step of email sign-up. The trimmed code field must equal VerificationCode exactly, or
    /// the field plays its ENTERCORRECT animation. On a match, the Firebase account is made from
    /// the lowercased trimmed email and the trimmed password, and the continuation runs on the main
    /// thread.
    /// </summary>
    public void VerifyButton()
    {
        if(FOURDIGITCODE.text.Trim()==VerificationCode)
        {
            // The loader shows its account-creation animation, and Escape is blocked while the
            // create request is pending.
            ImageLoading2.SetActive(true);
            ImageLoading2.GetComponent<Animation>().Play("CreatingAcc");
            disableEscapebutton=true;
            DesiPlayerPrefs.Instance.auth.CreateUserWithEmailAndPasswordAsync(ENTEREMAILCREATE.text.ToLower().Trim(), ENTERPASSWORDCREATE.text.Trim()).ContinueWith(task => {
              // Cancel and fault share one path; as on the login paths, the loader fades out and
              // Escape works again.
              if (task.IsCanceled || task.IsFaulted) {
                Debug.LogError("CreateUserWithEmailAndPasswordAsync encountered an error: " + task.Exception);
                FullScreenLoaderPhase3();
                CANNOTCONTACTSERVER("MIDDLE");
                return;
              }

              // Profile data is reloaded from its ES2 file before the name is added, so the name
              // goes onto the file's current contents.
              DesiPlayerPrefs.Instance.es2dataProfiles = ES2.LoadAll("01021995.aob?encrypt=false&password=YOUR_PASSWORD");
              // Both name and P1 get the lowercased trimmed name; for example, a typed " AbC "
              // becomes "abc".
              DesiPlayerPrefs.Instance.es2dataProfiles.Add("name",ENTERNAMECREATE.text.ToLower().Trim());
              DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1",ENTERNAMECREATE.text.ToLower().Trim());
              DesiPlayerPrefs.Instance.SaveES2ProfilesData();
              ProfileHS.SetText("<sprite=2>"+ENTERNAMECREATE.text.ToLower().Trim());
              DisplayName.text=ENTERNAMECREATE.text.ToLower().Trim();
              DesiPlayerPrefs.Instance.user = task.Result;
              
             

              Debug.LogFormat("Firebase user created successfully: {0} ({1})",
              DesiPlayerPrefs.Instance.user.DisplayName,DesiPlayerPrefs.Instance.user.UserId);

              // The same lowercased trimmed email used to create the account is passed on as the
              // logged-in identity.
              DesiPlayerPrefs.Instance.AuthStateChangedDesiLoggedIn(ENTEREMAILCREATE.text.ToLower().Trim());

              Firebase.Auth.FirebaseUser user = DesiPlayerPrefs.Instance.auth.CurrentUser;
              if (user != null) {
                  // The Firebase display name keeps the typed casing, and ProfileHS is reset to
                  // it. For " AbC ", ProfileHS first shows "<sprite=2>abc" and then
                  // "<sprite=2>AbC", while DisplayName.text stays "abc".
                  string DisplayNameCollected = ENTERNAMECREATE.text.Trim();
                  Firebase.Auth.UserProfile profile = new Firebase.Auth.UserProfile {
                    DisplayName = DisplayNameCollected,
                  };
                  ProfileHS.text="<sprite=2>"+DisplayNameCollected;
                  user.UpdateUserProfileAsync(profile).ContinueWith(task3 => {
                    if (task3.IsCanceled) 
                    {
                      CANNOTCONTACTSERVER("MIDDLE");
                      Debug.LogError("UpdateUserProfileAsync was canceled.");
                      return;
                    }
                    if (task3.IsFaulted) 
                    {
                      CANNOTCONTACTSERVER("MIDDLE");
                      Debug.LogError("UpdateUserProfileAsync encountered an error: " +
                      task3.Exception);
                      return;
                    }
                  });
                }
                // Runs whether or not CurrentUser was set: the loader switches to its second
                // animation and the verification popup starts to close.
                ImageLoading2.GetComponent<Animation>().Play("CreatingAcc2");
                disableEscapebutton=true;
                VerificationDone.Play("ProfileCreated");
                StartCoroutine(FinishAccountCreationProcess());

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        else{
            FOURDIGITCODE.GetComponent<Animation>().Play("ENTERCORRECT");
        }
    }

    /// <summary>
    /// Two 0.9 second waits give about 1.8 seconds for the profile-created animation before the
    /// popup closes.
    /// </summary>
    IEnumerator FinishAccountCreationProcess()
    {
        yield return delay0point9s;
        yield return delay0point9s;
        VerificationnPopUp.Play("VerifyPopUpCancel");
    }

    public void verificationPopUpCancel()
    {
        VerificationnPopUp.Play("VerifyPopUpCancel");
    }

    //INTRO
    public IEnumerator Branding()
    {
        // Sets up the intro. The skip control shows, and the skeleton is made fully opaque with
        // three attachments cleared and its bones reset. The intro clip is assigned only when the
        // MUSIC tag is absent.
        SKIPGO.SetActive(true);
        doSauCoinsBG.sprite = Resources.LoadAsync<Sprite>("Images/Shared/DoSauCoinsBG").asset as Sprite;
        INTROEvlelorHSAnimation.skeleton.A=1;
        INTROEvlelorHSAnimation.Skeleton.SetAttachment("Wayferers",null);
        INTROEvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back",null);
        INTROEvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front",null);
        INTROEvlelorHSAnimation.Skeleton.SetBonesToSetupPose();
        if(!DesiPlayerPrefs.Instance.es2data.TagExists("MUSIC"))
        {
            AudioSourceIntro.clip= Resources.Load<AudioClip>("Sounds/introsounddesign");
        }
        // After one 0.05 second wait, INTRO starts and its handle is kept in TempCo2.
        yield return delay0point05s;
        TempCo2 = StartCoroutine(INTRO());
    }


    /// <summary>
    /// Hides PremiumAnnoyLogo when the profile data carries the PREMIUM tag; otherwise it does
    /// nothing.
    /// </summary>
    public void PremiumHaiBhai()
    {
        if(DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")){
            PremiumAnnoyLogo.SetActive(false);
        }
    }
    /// <summary>
    /// Waits six seconds, then starts the coin reward with 500 and 0.
    /// </summary>
    public IEnumerator PremiumPanchSauCoins()
    {
        yield return new WaitForSeconds(6);
        StartCoroutine(dosauCOINSGALORESec(500,0));
    }

    /// <summary>
    /// Tints every entry in Locks with WHITELOCK and hides Container1.
    /// </summary>
    public void PremiumLocks()
    {
        for(int i=0;i<Locks.Count;i++)
        {
            Locks[i].GetComponent<SpriteRenderer>().color=WHITELOCK;
        }
        HomeScreenEvlelorTouch.Container1.SetActive(false);
    }
    /// <summary>
    /// Slides three shop containers down one after another, each for about a second, then places
    /// Container3 and Container4 directly. Lerp reads the y it wrote on the last frame with a
    /// growing t, so the motion eases out: at t = 0.5, the container covers half the remaining gap
    /// in that frame.
    /// </summary>
    IEnumerator ShiftContainerShop()
    {
        Transform ShopContainer=HomeScreenEvlelorTouch.ContainerCoins.transform;
        float elapsedTime = 0f;
        Vector3 Temp=ShopContainer.localPosition;
        
        while (elapsedTime < 1f)
        {
            Temp.y = Mathf.Lerp(Temp.y, -2.62f, (elapsedTime / 1f));
            ShopContainer.localPosition=Temp;
            elapsedTime += Time.deltaTime;         
            yield return delayEndOfFrame;
        }
        // Starts only after the coins container's loop ends, so the slides run in sequence rather
        // than together.
        ShopContainer=HomeScreenEvlelorTouch.ContainerPowerUps.transform;
        elapsedTime = 0f;
        Temp=ShopContainer.localPosition;
        while (elapsedTime < 1f)
        {
            Temp.y = Mathf.Lerp(Temp.y, -5.05f, (elapsedTime / 1f));
            ShopContainer.localPosition=Temp;
            elapsedTime += Time.deltaTime;         
            yield return delayEndOfFrame;
        }
        ShopContainer=HomeScreenEvlelorTouch.Container2Obj1.transform.parent;
        elapsedTime = 0f;
        Temp=ShopContainer.localPosition;
        while (elapsedTime < 1f)
        {
            Temp.y = Mathf.Lerp(Temp.y, -7.8f, (elapsedTime / 1f));
            ShopContainer.localPosition=Temp;
            elapsedTime += Time.deltaTime;         
            yield return delayEndOfFrame;
        }
        // The last two containers are not animated; they jump straight to y -19.75 and -26.5.
        HomeScreenEvlelorTouch.Container3.transform.localPosition=new Vector3(0f,-19.75f,0f);
        HomeScreenEvlelorTouch.Container4.transform.localPosition=new Vector3(0f,-26.5f,0f);
    }

    /// <summary>
    /// Plays the premium celebration, with its sound clip assigned only when SFX is absent. After
    /// three 0.9 second waits, about 2.7 seconds, it slides the shop containers.
    /// </summary>
    public IEnumerator CelebratePremium()
    {
        if(!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            PremiumCelebrate.GetComponent<AudioSource>().clip=Resources.Load<AudioClip>("Sounds/victory-5-7-8-l");
        }
        PremiumCelebrate.transform.localScale=new Vector3(0.9f,0.9f,0f);
        PremiumCelebrate.gameObject.SetActive(true);
        PremiumCelebrate.Play("PREMIUMCeleb");
        yield return delay0point9s;
        yield return delay0point9s;
        yield return delay0point9s;
        StartCoroutine(ShiftContainerShop());
    }



    #region MAINHOME

    /// <summary>
    /// Toggles the zoom of a level panel. Panel "5" is gated: without PREMIUM and with fewer than 5
    /// invites counted in PlayerPrefs, the tap plays sounds and opens the invite popup instead. A
    /// 0.2 second lock drops taps that arrive during the zoom.
    /// </summary>
    public void PanelZoomAnim(Animator inputAnimator)
    {
        if(!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM") && inputAnimator.transform.parent.name=="5" && PlayerPrefs.GetInt("Invite")<5)
        {
            if(!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(LvlClick,1f);
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(Wind,0.25f);
            }
            InviteFriendsToUnlockPopUp();
            return;
        }
        if(!zoomAllowedLVL){
            
            return;
        }
            
        // A null argument keeps the previous animator in qw, so the zoom trigger goes to the last
        // panel zoomed.
        if(inputAnimator!=null)
        {
            qw=inputAnimator;
        }
        zoomAllowedLVL=false;
        StartCoroutine(LVLZoomLimiter());
        ParentMapFX.SetTrigger("Zoom");
        qw.SetTrigger("Zoom");
        
        
         
                
        // zoomedinbool decides the direction. Zoom-in turns off scroll snapping and pinch zoom and
        // stops any pending pinch re-enable, so pinch stays off. Zoom-out turns snapping back on
        // at once and pinch after half a second.
        if(!zoomedinbool)
        {
          
            if(!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            {
                // Pitch 1 on zoom-in and pitch 2 on zoom-out make the two directions sound
                // different.
                PitchShiftedAudios.pitch=1;
                PitchShiftedAudios.PlayOneShot(Wind,1f);
            }
            // lvlzoomin holds the direction as 1 or -1.
            lvlzoomin=1;
            zoomedinbool=true;
            ScrollSnapRect._scrollRectComponent.enabled=false;
            ScrollSnapRect.enabled=false;
            PinchZoom.enabled=false;
            if(pinchReenableCoro!=null)
            {
                StopCoroutine(pinchReenableCoro);
            }
            
            
         }
        else
        {
            
            if(!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            {
                PitchShiftedAudios.pitch=2;
                PitchShiftedAudios.PlayOneShot(Wind,1f);
            }
            lvlzoomin=-1;
            zoomedinbool=false;
            ScrollSnapRect.enabled=true;
            ScrollSnapRect._scrollRectComponent.enabled=true;
            pinchReenableCoro=StartCoroutine(LVLZoomLimiter2());
           }
        
    }

    IEnumerator LVLZoomLimiter()
    {
        yield return delay0point2s;
        zoomAllowedLVL=true;
    }

    /// <summary>
    /// Clears pinchReenableCoro when done, so the zoom-in branch's null check then finds no pending
    /// re-enable.
    /// </summary>
    IEnumerator LVLZoomLimiter2()
    {
        yield return delay0point5s;
        PinchZoom.enabled=true;
        pinchReenableCoro=null;
    }


    
    //HOME
    public void CameraClick()
    {
        // The camera button stays disabled until ShareScreenShotDialogOff re-enables it, so a
        // second capture cannot start partway through.
        if(!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(CamClickSound);
        }
        CameraShareBTN.enabled=false;
        FruitsPanelAnim.Play("StartEnterRev");
        StartCoroutine(TakeScreenShotCoro());
    }
    

    /// <summary>
    /// Undoes CameraClick and the capture: the panel returns, the button is enabled, the popup
    /// closes, and Home shows again with its fade-in and BringInGem.
    /// </summary>
    public void ShareScreenShotDialogOff()
    {
        FruitsPanelAnim.Play("StartEnter");
        CameraShareBTN.enabled=true;
        ShareScreenshotAnim.Play("ShareScreenshotPopupCancel");
        Home.SetActive(true);
        StartCoroutine(BringInGem());
        HomeAnim.Play("homeFadeInRealFast");
        

    }

    /// <summary>
    /// Home is hidden before the capture so it is not in the image. The 0.4 second wait lets the
    /// hide render, and the 0.2 second wait lets ScreenshotShare write screenshot.png before it is
    /// read back.
    /// </summary>
    IEnumerator TakeScreenShotCoro()
    {
        Home.SetActive(false);
        ScreenshotShare screenshotShare=GetComponent<ScreenshotShare>();
        yield return delay0point4s;
        screenshotShare.Screenshot();
        yield return delay0point2s;
        byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/screenshot.png");
        // LoadImage replaces the 1280 by 720 size with the file's own, so the sprite matches the
        // real image size.
        Texture2D texture = new Texture2D(1280, 720, TextureFormat.RGB24, false);
        texture.filterMode=FilterMode.Bilinear;
        texture.LoadImage(bytes);

        // The pivot sits at bottom centre, at one pixel per unit.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f,0), 1);
        SSSIMAGE.sprite=sprite;
        yield return delayEndOfFrame;
        // The popup object is activated if needed, because its animation can only play on an
        // active object.
        if(!ShareScreenshotAnim.gameObject.activeSelf){
            ShareScreenshotAnim.gameObject.SetActive(true);
        }
        
        ShareScreenshotAnim.Play("ShareScreenshotPopUp");

    }

    /// <summary>
    /// Logs the error, or logs the result when there is no error.
    /// </summary>
    void FBcompletionHandler( string error, object result ){
		if( error != null )
			Debug.LogError( error );
        else
            Utils.logObject(result);
	}
    /// <summary>
    /// Posts the saved screenshot bytes to Facebook with the store link; the reply goes to
    /// FBcompletionHandler.
    /// </summary>
    void FBSCREENSHOT()
    {
        
        string path = Application.persistentDataPath + "/screenshot.png";
 		
        //Load screenshot from persistant storage
		byte[] bytes = File.ReadAllBytes( path );

        //Send bytes to Facebook
        Facebook.instance.postImage(bytes,"https://play.google.com/store/apps/details?id=com.quanedex.adventuresofbaki",FBcompletionHandler);
    }
    /// <summary>
    /// Opens the Facebook share dialog with a link, a localized title and description, and a banner
    /// image. Both handlers are removed before being added, so the dialog's outcome reaches each
    /// once.
    /// </summary>
    public void ScreenshotShareFB()
    {
        FacebookManager.shareDialogFailedEvent -= shareDialogFailedEvent;
        FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent;
        FacebookManager.shareDialogFailedEvent += shareDialogFailedEvent;
        FacebookManager.shareDialogSucceededEvent += shareDialogSucceededEvent;
        
        FacebookShareContent facebookShareContent=new FacebookShareContent();
        facebookShareContent.contentURL="https://goo.gl/kaQRvp";
        facebookShareContent.title="#"+LanguageManager.Instance.LMan.getString("AOB");
        facebookShareContent.imageURL="https://game.example/en/mob_banner.jpg";
        facebookShareContent.description=LanguageManager.Instance.LMan.getString("INVITEMESSAGE3");
        FacebookAndroid.showFacebookShareDialog(facebookShareContent);
        

    }

    /// <summary>
    /// A failed share only drops both handlers and gives no reward.
    /// </summary>
    void shareDialogFailedEvent( P31Error error )
    {
        FacebookManager.shareDialogFailedEvent -= shareDialogFailedEvent;
        FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent;
    }
    
    /// <summary>
    /// Opens the app invite dialog, with its own success handler removed and then added so it is
    /// subscribed once.
    /// </summary>
    public void FBInvite()
    {
        FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent2;
        FacebookManager.shareDialogSucceededEvent += shareDialogSucceededEvent2;
        FacebookAndroid.showAppInviteDialog("https://fb.me/YOUR_APP_LINK_ID","https://game.example/en/mob_banner.jpg");
    }

    /// <summary>
    /// One-shot: the handler unsubscribes first. An empty, null or "{}" post id counts as no invite
    /// and gives nothing. Otherwise coins are granted and FBINVITECAM is counted, and from the
    /// second counted invite Sharables 6 and 7 are hidden.
    /// </summary>
    void shareDialogSucceededEvent2(string postId)
    {

        
        FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent2;
        if(postId==string.Empty || postId==null || postId=="{}")
        {
            return;
        }
        StartCoroutine(dosauCOINSGALORESec(5,-1251));//FBINTE
        PlayerPrefs.SetInt("FBINVITECAM",PlayerPrefs.GetInt("FBINVITECAM")+1);
        if(PlayerPrefs.GetInt("FBINVITECAM")>=2)
        {
            Sharables[6].SetActive(false);
            Sharables[7].SetActive(false);
        }
        
    }

    /// <summary>
    /// Follows the same pattern for the screenshot share: both handlers are dropped and the empty
    /// cases give nothing. When FBSHARECAM reaches 2, Sharables 0 and 1 hide; for example, the
    /// first share takes it from 0 to 1 and they stay, and the second makes it 2 and hides them.
    /// </summary>
    void shareDialogSucceededEvent(string postId)
    {

        FacebookManager.shareDialogFailedEvent -= shareDialogFailedEvent;
        FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent;
        if(postId==string.Empty || postId==null || postId=="{}")
        {
            return;
        }
        StartCoroutine(dosauCOINSGALORESec(5,-1251));//FBCAM
        PlayerPrefs.SetInt("FBSHARECAM",PlayerPrefs.GetInt("FBSHARECAM")+1);
        if(PlayerPrefs.GetInt("FBSHARECAM")>=2)
        {
            Sharables[0].SetActive(false);
            Sharables[1].SetActive(false);
        }
        
    }

    /// <summary>
    /// When not logged in, the login dialog opens with twitterShareAsked set, so loginSucceeded
    /// calls this method again after login and the post happens then. When logged in, one-shot
    /// request handlers are subscribed and the screenshot is posted with the store link and a
    /// localized hashtag.
    /// </summary>
    public void ScreenshotShareTwitter()
    {
        if(!TwitterAndroid.isLoggedIn())
        {
            twitterShareAsked=true;
            TwitterManager.loginSucceededEvent -= loginSucceeded;
            TwitterManager.loginFailedEvent -= loginFailed;
            TwitterManager.loginSucceededEvent += loginSucceeded;
            TwitterManager.loginFailedEvent += loginFailed;
            TwitterAndroid.showLoginDialog();
        }
        else{
            TwitterManager.requestDidFinishEvent -= requestDidFinishEvent2;
            TwitterManager.requestDidFailEvent -= requestDidFailEvent2;
            TwitterManager.requestDidFinishEvent += requestDidFinishEvent2;
            TwitterManager.requestDidFailEvent += requestDidFailEvent2;
            string path = Application.persistentDataPath + "/screenshot.png";
            //Load screenshot from persistant storage
            byte[] bytes = File.ReadAllBytes( path );
            TwitterAndroid.postStatusUpdate("https://play.google.com/store/apps/details?id=com.quanedex.adventuresofbaki"+"#"+LanguageManager.Instance.LMan.getString("AOB"),bytes );
            
        }
        
    }

    /// <summary>
    /// A failed post only drops both handlers.
    /// </summary>
    void requestDidFailEvent2( string error )
    {
        
        TwitterManager.requestDidFinishEvent -= requestDidFinishEvent2;
        TwitterManager.requestDidFailEvent -= requestDidFailEvent2;
        
    }

    /// <summary>
    /// A non-null result counts as a posted tweet: coins are granted and TWITSHARECAM is counted,
    /// and from the second post Sharables 2 and 3 are hidden.
    /// </summary>
    void requestDidFinishEvent2( object result )
    {
        
        TwitterManager.requestDidFinishEvent -= requestDidFinishEvent2;
        TwitterManager.requestDidFailEvent -= requestDidFailEvent2;
        if(result!=null)
        {
            Utils.logObject( result );
            StartCoroutine(dosauCOINSGALORESec(5,-1251));//TWITTER
            PlayerPrefs.SetInt("TWITSHARECAM",PlayerPrefs.GetInt("TWITSHARECAM")+1);
            if(PlayerPrefs.GetInt("TWITSHARECAM")>=2)
            {
                Sharables[2].SetActive(false);
                Sharables[3].SetActive(false);
            }
        }
        
    }
    

    /// <summary>
    /// Counts before sharing, and the count is at least 1 after the increment. So Sharables 4 and 5
    /// hide on the first generic share, whatever its outcome.
    /// </summary>
    public void ScreenshotGenericShare()
    {
        ScreenshotShare screenshotShare=GetComponent<ScreenshotShare>();
        PlayerPrefs.SetInt("GENSHARECAM",PlayerPrefs.GetInt("GENSHARECAM")+1);
        if(PlayerPrefs.GetInt("GENSHARECAM")>=1)
        {
            Sharables[4].SetActive(false);
            Sharables[5].SetActive(false);
        }
        screenshotShare.ShareScreenshot();
    }

    


    //FRUITSMAINHUB----------------------->
    public void ShopConfirmPopUp()
    {
        // Only ShopConfirm is left active among the popup objects before the shop popup animation
        // plays.
        NotEnoughCoins.SetActive(false);
        CouponPrompt.SetActive(false);
        FruitsLocked.SetActive(false);
        InviteFriendsToUnlock.SetActive(false);
        ItemAlreadyPurchasedPopUp.SetActive(false);
        WatchAdPrompt.SetActive(false);
        WishContinue.SetActive(false);
        ShopConfirm.SetActive(true);
        PopUpConfirmLevel.SetActive(false);
        FruitsLevelBeginPrompt.SetActive(false);
		PrevLevelFirst.SetActive(false);
        LPremiumConfirm.SetActive(false);
        MainPopUpAnim.Play("LevelSelectPopUpShop2");

    }


    /// <summary>
    /// Swaps the watch-ad prompt for Activate and replays the level-select popup.
    /// </summary>
    public void AfterAdLoadPrompt()
    {
        WatchAdPrompt.SetActive(false);
        Activate.SetActive(true);
        MainPopUpAnim.Play("LevelSelectPopUp");
    }


    /// <summary>
    /// "RIGHT" puts PopUps2 at x 2, and any other value, null included, puts it at x -1258. Only
    /// NotEnoughCoins is then active, and the error sound plays when SFX is absent.
    /// </summary>
    public void NotEnoughCoinsPopUp(string position)
    {
        if(position=="RIGHT")
        {
            PopUps2.localPosition= new Vector3(2f,-7.83f,0f);
        }
        else{
            PopUps2.localPosition=new Vector3(-1258f,-7.83f,0);
        }
        
        NotEnoughCoins.SetActive(true);
        CouponPrompt.SetActive(false);
        FruitsLocked.SetActive(false);
        InviteFriendsToUnlock.SetActive(false);
        ItemAlreadyPurchasedPopUp.SetActive(false);
        WatchAdPrompt.SetActive(false);
        WishContinue.SetActive(false);
        ShopConfirm.SetActive(false);
        PopUpConfirmLevel.SetActive(false);
        FruitsLevelBeginPrompt.SetActive(false);
		PrevLevelFirst.SetActive(false);
        LPremiumConfirm.SetActive(false);
        MainPopUpAnim.Play("LevelSelectPopUpShop2");
        if(!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(ERRORSFX,0.9f);
        }
    }

    /// <summary>
    /// Leaves only CouponPrompt active before the shop popup animation plays.
    /// </summary>
    public void CouponPopUp()
    {
        NotEnoughCoins.SetActive(false);
        CouponPrompt.SetActive(true);
        FruitsLocked.SetActive(false);
        InviteFriendsToUnlock.SetActive(false);
        ItemAlreadyPurchasedPopUp.SetActive(false);
        WatchAdPrompt.SetActive(false);
        WishContinue.SetActive(false);
        ShopConfirm.SetActive(false);
        PopUpConfirmLevel.SetActive(false);
        FruitsLevelBeginPrompt.SetActive(false);
		PrevLevelFirst.SetActive(false);
        LPremiumConfirm.SetActive(false);
        MainPopUpAnim.Play("LevelSelectPopUpShop2");

    }
    

    /// <summary>
    /// Resets PopupContent to the origin and shows FruitsLocked with the level name looked up by
    /// key "L" plus i; for example, i = 3 gives "L3". It plays PopUpHSAnim rather than
    /// MainPopUpAnim.
    /// </summary>
    public void FruitsUnlockedPopUp(int i)
    {
        PopupContent.localPosition=new Vector3(0f,0f,0f);
        LevelNamesFruitsUnlock.SetText(LanguageManager.Instance.LMan.getString("L"+i));
        NotEnoughCoins.SetActive(false);
        CouponPrompt.SetActive(false);
        FruitsLocked.SetActive(true);
        InviteFriendsToUnlock.SetActive(false);
        ItemAlreadyPurchasedPopUp.SetActive(false);
        WatchAdPrompt.SetActive(false);
        WishContinue.SetActive(false);
        ShopConfirm.SetActive(false);
        PopUpConfirmLevel.SetActive(false);
        FruitsLevelBeginPrompt.SetActive(false);
		PrevLevelFirst.SetActive(false);
        LPremiumConfirm.SetActive(false);
        PopUpHSAnim.Play("LevelSelectPopUp");
    }

    /// <summary>
    /// Opens the coupon popup through CouponPopUp.
    /// </summary>
    public void CouponClick()
    {
        CouponPopUp();
    }
    

    /// <summary>
    /// Starts CheckCouponCodeCoro, which does the actual coupon check.
    /// </summary>
    public void CheckCouponCode()
    {
        StartCoroutine(CheckCouponCodeCoro());
    }
    #endregion


}
