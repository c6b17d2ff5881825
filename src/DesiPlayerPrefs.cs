using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Firebase.Auth;
using Firebase.Database;
using GoogleMobileAds.Api;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The persistent manager, kept across scenes on the StartLoader object. It holds the profile store
/// (01021995.aob: NumProfiles, P1..Pn, P<n>Items, P<n>Wearables, ...) and the active profile's game
/// data (P1.aob), the shared sound source, the shop prices and the ads.
/// </summary>
public class DesiPlayerPrefs : MonoBehaviour
{
    public static DesiPlayerPrefs Instance;

    const string ProfilesFile = "01021995.aob?encrypt=false&password=YOUR_PASSWORD";
    const string DataFile = "P1.aob";

    public ES2Data es2data;
    public ES2Data es2dataProfiles;
    public Dictionary<string, string> P1Items;
    public Dictionary<string, string> P1Wearables;
    public Dictionary<string, string> Prices = new Dictionary<string, string>();
    public Dictionary<string, string> PricesOriginal = new Dictionary<string, string>();
    [HideInInspector] public bool FirstTime;
    [HideInInspector] public string ReturningLevel;
    [HideInInspector] public int EvlelorHungerTimer;
    [HideInInspector] public AudioSource UnifiedAudioSource;
    [HideInInspector] public DateTime HungerNotificationAt;
    public string InterstitialAdUnitId = "interstitial";
    [HideInInspector] public HomeScreenFuel HomeScreenFuel;
    [HideInInspector] public HomeScreenEvlelorTouch HomeScreenEvlelorTouch;
    public FirebaseAuth auth;
    public FirebaseUser user;
    public RewardBasedVideoAd rewardBasedVideo;
    public string RewardedAdUnitId = "rewarded";
    [HideInInspector] public float eatduration;
    [HideInInspector] public float tempcountereat;
    [HideInInspector] public bool hungerzero;
    [HideInInspector] public bool introEND;
    [HideInInspector] public int adbool;
    // The reward the rewarded video being shown gives: "Gems" or "Coins".
    string rewardKind;
    bool cloudSaveFound;

    InterstitialAd interstitial;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        UnifiedAudioSource = GetComponent<AudioSource>();
        auth = FirebaseAuth.DefaultInstance;
        user = auth.CurrentUser;
        // user follows the sign-in state: a sign-out clears it.
        auth.StateChanged += (sender, args) => user = auth.CurrentUser;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), RewardedAdUnitId);

        // A first run creates the default profile and its game data; later runs load them.
        FirstTime = !ES2.Exists("01021995.aob");
        if (FirstTime)
        {
            CreateDefaultProfile();
        }
        es2dataProfiles = ES2.LoadAll(ProfilesFile);
        es2data = ES2.LoadAll(DataFile);
        P1Items = ToDictionary(es2dataProfiles.Load<string>("P1Items"));
        P1Wearables = ToDictionary(es2dataProfiles.Load<string>("P1Wearables"));
        // The hunger timer ran on while the app was closed: it is what is left until NextHunger.
        if (es2dataProfiles.TagExists("NextHunger"))
        {
            es2dataProfiles.Add("P1EvlelorHungerTimer", Mathf.Max(0, es2dataProfiles.Load<int>("NextHunger") - (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
        }
        EvlelorHungerTimer = es2dataProfiles.Load<int>("P1EvlelorHungerTimer");
    }

    /// <summary>
    /// The start scene hands over to the home screen: Fading recorded StartLoader as SeasonSelect,
    /// so loading EMPTY goes on there.
    /// </summary>
    IEnumerator Start()
    {
        if (SceneManager.GetActiveScene().name == "StartLoader")
        {
            Fading.Instance.BeginFadeIn("Home");
            yield return new WaitForSeconds(0.6f);
            SceneManager.LoadScene("EMPTY");
        }
    }

    // The placeholder profile that the first real name replaces, with the starting values of
    // HomeScreenFuel's CreateProfileMain.
    void CreateDefaultProfile()
    {
        ES2.Save(1, "01021995.aob?tag=NumProfiles");
        ES2.Save("---defaultprofile---", "01021995.aob?tag=P1");
        ES2.Save(string.Empty, "01021995.aob?tag=email");
        ES2.Save(0, "01021995.aob?tag=P1EvlelorHungerTimer");
        ES2.Save("EvlelorCoins:200; Gems:50; SkillPoints:0; EvlelorEnergy:3; JumpVal:1; VectorJumpVal:0; AttackVal:1; DefenceVal:1; RechargeVal:0; AttractorVal:0; Fruits:0; POWER1:0; POWER2:0; POWER3:0; POWER4:0", "01021995.aob?tag=P1Items");
        ES2.Save("Head:0; Specs:0; Cap:0; Neck:0; Scarf:0; Pack:0", "01021995.aob?tag=P1Wearables");
        ES2.Save("---defaultprofile---", "P1.aob?tag=ProfileName");
        ES2.Save(string.Empty, "P1.aob?tag=email");
        ES2.Save(0, "P1.aob?tag=TotalF");
    }

    static Dictionary<string, string> ToDictionary(string pairs)
    {
        return pairs.Split(';').Select(x => x.Trim().Split(':')).ToDictionary(x => x[0], x => x[1]);
    }

    static string FromDictionary(Dictionary<string, string> pairs)
    {
        return pairs.Aggregate(new StringBuilder(), (sb, kv) => sb.Append("; ").Append(kv.Key).Append(":").Append(kv.Value), sb => sb.Remove(0, 2).ToString());
    }

    // The tags the game removed from data (a setting switched back on, a deleted profile) leave the file too.
    static void Save(ES2Data data, string file)
    {
        foreach (string tag in ES2.LoadAll(file).loadedData.Keys.Where(t => !data.TagExists(t))) ES2.Delete(file + "?tag=" + tag);
        foreach (KeyValuePair<string, object> tag in data.loadedData)
        {
            ES2.Save(tag.Value, file + "?tag=" + tag.Key);
        }
    }

    public void SaveES2Data()
    {
        Save(es2data, DataFile);
    }

    public void SaveES2ProfilesData()
    {
        es2dataProfiles.Add("P1Items", FromDictionary(P1Items));
        es2dataProfiles.Add("P1Wearables", FromDictionary(P1Wearables));
        Save(es2dataProfiles, "01021995.aob");
    }

    // The signed-in user's save on the game's server.
    DatabaseReference UserSave()
    {
        return FirebaseDatabase.DefaultInstance.GetReference("USERS").Child(user.UserId);
    }

    /// <summary>
    /// Saves the profiles and uploads them with every profile's game data to the game's server, as
    /// the signed-in user's save (USERS/<user id>: PROFILES, DATA/P<n>). Nothing without a
    /// signed-in user.
    /// </summary>
    public IEnumerator UploadCloudSaves()
    {
        if (user == null)
        {
            yield break;
        }
        SaveES2ProfilesData();
        Dictionary<string, object> data = new Dictionary<string, object> { { "P1", es2data.loadedData } };
        for (int i = 2; i <= es2dataProfiles.Load<int>("NumProfiles"); i++)
        {
            data.Add("P" + i, ES2.LoadAll("P" + i + ".aob").loadedData);
        }
        Task write = UserSave().SetValueAsync(new Dictionary<string, object> { { "PROFILES", es2dataProfiles.loadedData }, { "DATA", data } });
        yield return new WaitUntil(() => write.IsCompleted);
        LogTaskCompletion(write, "UploadCloudSaves");
    }

    /// <summary>
    /// Brings the signed-in user's save down from the game's server: it replaces the profiles and
    /// each profile's game data, on disk too, and the home screen reloads with it.
    /// </summary>
    public void DownloadCloudSavesShared()
    {
        StartCoroutine(DownloadCloudSaves());
    }

    // cloudSaveFound tells whether the server held a save that replaced the local one.
    IEnumerator DownloadCloudSaves()
    {
        cloudSaveFound = false;
        if (user == null)
        {
            yield break;
        }
        Task<DataSnapshot> read = UserSave().GetValueAsync();
        yield return new WaitUntil(() => read.IsCompleted);
        if (!LogTaskCompletion(read, "DownloadCloudSaves") || !read.Result.HasChild("PROFILES"))
        {
            yield break;
        }
        es2dataProfiles = Restore(read.Result.Child("PROFILES"), "01021995.aob");
        foreach (DataSnapshot data in read.Result.Child("DATA").Children)
        {
            Restore(data, data.Key + ".aob");
        }
        es2data = ES2.LoadAll(DataFile);
        P1Items = ToDictionary(es2dataProfiles.Load<string>("P1Items"));
        P1Wearables = ToDictionary(es2dataProfiles.Load<string>("P1Wearables"));
        EvlelorHungerTimer = es2dataProfiles.Load<int>("P1EvlelorHungerTimer");
        cloudSaveFound = true;
        if (HomeScreenFuel != null)
        {
            StartCoroutine(LanguageManager.Instance.ReloadSceneCoro2());
        }
    }

    // The server keeps whole numbers as long and others as double; the game's are int and float.
    static ES2Data Restore(DataSnapshot saved, string file)
    {
        ES2Data data = new ES2Data();
        foreach (DataSnapshot tag in saved.Children)
        {
            object value = tag.Value;
            if (value is long l) value = (int)l;
            if (value is double d) value = (float)d;
            data.Add(tag.Key, value);
        }
        ES2.Delete(file);
        Save(data, file);
        return data;
    }

    /// <summary>
    /// True when the task completed; a canceled or failed one is logged.
    /// </summary>
    public bool LogTaskCompletion(Task task, string operation)
    {
        if (task.IsCanceled)
        {
            Debug.Log(operation + " canceled.");
            return false;
        }
        if (task.IsFaulted)
        {
            Debug.LogError(operation + " encountered an error: " + task.Exception);
            return false;
        }
        return task.IsCompleted;
    }

    /// <summary>
    /// Finishes a sign-in: the account's email becomes the profile's and the game remembers it is
    /// signed in. On the home screen the user's cloud save is then checked: one found replaces
    /// the local save (the home screen reloads with it); else the local save is uploaded and, when
    /// the home screen waits at its sign-in panel (the pet hidden), it goes on from there.
    /// </summary>
    public void AuthStateChangedDesiLoggedIn(string email)
    {
        user = auth.CurrentUser;
        es2dataProfiles.Add("email", email);
        SaveES2ProfilesData();
        PlayerPrefs.SetInt("LoggedIn", 1);
        if (HomeScreenFuel != null)
        {
            StartCoroutine(LoggedInHome(email));
        }
    }

    IEnumerator LoggedInHome(string email)
    {
        HomeScreenFuel home = HomeScreenFuel;
        home.DisplayEmail.text = email;
        home.FullScreenLoaderPhase2();
        yield return home.delay0point9s;
        yield return StartCoroutine(DownloadCloudSaves());
        if (cloudSaveFound)
        {
            yield break;
        }
        UploadData();
        home.FullScreenLoaderPhase3();
        GameObject pet = home.HomeScreenEvlelorTouch.EvlelorHS;
        if (!pet.activeSelf)
        {
            home.SignInWindowAnim.Play("LevelSelectPopUpCancel");
            pet.SetActive(true);
            home.StartCoroutine(home.CheckedCloudSaveNormalFlowContinue(FirstTime ? 2 : 1));
        }
    }

    /// <summary>
    /// Shows the rewarded video; once watched, the reward of that kind is credited on the home
    /// screen: "Gems" 20 gems, "Coins" 10 coins (what the Unity Ads video gives).
    /// </summary>
    public void RewardedAdShow(string kind)
    {
        rewardKind = kind;
        rewardBasedVideo.Show();
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (rewardKind == "Gems")
        {
            HomeScreenFuel.GemsBuyMoreCancel();
            HomeScreenFuel.StartCoroutine(HomeScreenFuel.dosauGEMSGALORE(20));
        }
        else if (rewardKind == "Coins")
        {
            HomeScreenFuel.StartCoroutine(HomeScreenFuel.dosauCOINSGALORESec(10, -1251f));
        }
        rewardKind = null;
    }

    // The next video loads as soon as one is closed.
    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), RewardedAdUnitId);
    }

    /// <summary>
    /// A moment after the pet appears, a hungry pet (its hunger timer run out) says so: the hungry
    /// bubble replaces the greeting.
    /// </summary>
    public IEnumerator HungrySpeechBubble2()
    {
        yield return new WaitForSeconds(2f);
        if (EvlelorHungerTimer <= 0 && HomeScreenFuel != null)
        {
            hungerzero = true;
            HomeScreenFuel.Hello.gameObject.SetActive(false);
            HomeScreenFuel.EvlelorHungry.gameObject.SetActive(true);
        }
    }

    // Time toward the hunger countdown's next second.
    float hungerSecond;

    /// <summary>
    /// The hunger timer runs down a second at a time (kept in the profile as it goes). Where the
    /// pet is, the fruit it is eating loses as much health and takes a bite every eatduration
    /// seconds; when the timer runs out the last bite ends the fruit and the pet says it is hungry.
    /// </summary>
    void Update()
    {
        if (EvlelorHungerTimer <= 0)
        {
            return;
        }
        hungerSecond += Time.unscaledDeltaTime;
        if (hungerSecond < 1f)
        {
            return;
        }
        hungerSecond -= 1f;
        EvlelorHungerTimer--;
        es2dataProfiles.Add("P1EvlelorHungerTimer", EvlelorHungerTimer);
        if (HomeScreenEvlelorTouch != null && HomeScreenEvlelorTouch.FruitsHealth.Count > 0)
        {
            HomeScreenEvlelorTouch.FruitsHealth[0]--;
            tempcountereat++;
            if (tempcountereat >= eatduration || EvlelorHungerTimer <= 0)
            {
                HomeScreenEvlelorTouch.EatFruitsSpriteReduce();
            }
        }
        if (EvlelorHungerTimer <= 0)
        {
            StartCoroutine(HungrySpeechBubble2());
        }
    }

    /// <summary>
    /// Saves the profiles a frame after a profile switch has reordered them.
    /// </summary>
    public IEnumerator SwicthProfileSave()
    {
        yield return null;
        SaveES2ProfilesData();
    }

    /// <summary>
    /// Starts the cloud upload of the saved profiles and game data.
    /// </summary>
    public void UploadData()
    {
        StartCoroutine(UploadCloudSaves());
    }

    /// <summary>
    /// Drops a level's saved progress (checkpoint, stars, results), so it starts afresh.
    /// </summary>
    public void ResetLevel(string level)
    {
        List<string> tags = new List<string> { level + "cpname", level + "cpx", level + "cpy", level + "Fatalities", level + "Finished", level + "GemCollect", level + "TimTCmp" };
        if (es2data.TagExists(level + "STARLength"))
        {
            for (int i = 0; i < es2data.Load<int>(level + "STARLength"); i++)
            {
                tags.Add(level + "STAR" + i);
            }
        }
        foreach (string tag in tags.Where(es2data.TagExists))
        {
            es2data.loadedData.Remove(tag);
            ES2.Delete(DataFile + "?tag=" + tag);
        }
    }

    public int IntParseFast(string value)
    {
        int result = 0;
        for (int i = 0; i < value.Length; i++)
        {
            result = 10 * result + (value[i] - 48);
        }
        return result;
    }

    /// <summary>
    /// Draws the decimal part of a number smaller, e.g. "12.5" gives "12<size=70%>.5</size>".
    /// </summary>
    public string DecimalSexifier(string number)
    {
        int dot = number.IndexOf('.');
        if (dot < 0)
        {
            return number;
        }
        return number.Substring(0, dot) + "<size=70%>" + number.Substring(dot) + "</size>";
    }

    /// <summary>
    /// Reschedules the "hungry" notification for when the pet's hunger timer runs out.
    /// </summary>
    public void Notify()
    {
        if (es2dataProfiles.TagExists("NextHunger"))
        {
            HungerNotificationAt = DateTimeOffset.FromUnixTimeSeconds(es2dataProfiles.Load<int>("NextHunger")).UtcDateTime;
        }
    }

    public void RequestInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            return;
        }
        interstitial = new InterstitialAd(InterstitialAdUnitId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// Shares the finish screen's result as a link card on Facebook or a post on Twitter (logging in
    /// first when needed); a successful share adds 5 coins, counted up on the finish screen.
    /// </summary>
    public void FacebookShare()
    {
        FacebookManager.shareDialogFailedEvent -= FacebookShareFailed;
        FacebookManager.shareDialogSucceededEvent -= FacebookShareSucceeded;
        FacebookManager.shareDialogFailedEvent += FacebookShareFailed;
        FacebookManager.shareDialogSucceededEvent += FacebookShareSucceeded;
        FacebookShareContent content = new FacebookShareContent();
        content.contentURL = ShareLink;
        content.title = "#" + LanguageManager.Instance.LMan.getString("AOB");
        content.imageURL = "https://game.example/en/mob_banner.jpg";
        content.description = ShareResult();
        FacebookAndroid.showFacebookShareDialog(content);
    }

    void FacebookShareFailed(P31Error error)
    {
        FacebookManager.shareDialogFailedEvent -= FacebookShareFailed;
        FacebookManager.shareDialogSucceededEvent -= FacebookShareSucceeded;
    }

    // An empty, null or "{}" post id means nothing was shared.
    void FacebookShareSucceeded(string postId)
    {
        FacebookShareFailed(null);
        if (!string.IsNullOrEmpty(postId) && postId != "{}")
        {
            ShareReward();
        }
    }

    public void TwitterShare()
    {
        TwitterManager.loginSucceededEvent -= TwitterShareLoggedIn;
        TwitterManager.loginFailedEvent -= TwitterShareFailed;
        TwitterManager.requestDidFinishEvent -= TwitterShareFinished;
        TwitterManager.requestDidFailEvent -= TwitterShareFailed;
        if (!TwitterAndroid.isLoggedIn())
        {
            TwitterManager.loginSucceededEvent += TwitterShareLoggedIn;
            TwitterManager.loginFailedEvent += TwitterShareFailed;
            TwitterAndroid.showLoginDialog();
            return;
        }
        TwitterManager.requestDidFinishEvent += TwitterShareFinished;
        TwitterManager.requestDidFailEvent += TwitterShareFailed;
        TwitterAndroid.postStatusUpdate(ShareResult() + " " + ShareLink + " #" + LanguageManager.Instance.LMan.getString("AOB"), null);
    }

    void TwitterShareLoggedIn(string username)
    {
        TwitterShare();
    }

    void TwitterShareFailed(string error)
    {
        TwitterManager.loginSucceededEvent -= TwitterShareLoggedIn;
        TwitterManager.loginFailedEvent -= TwitterShareFailed;
        TwitterManager.requestDidFinishEvent -= TwitterShareFinished;
        TwitterManager.requestDidFailEvent -= TwitterShareFailed;
    }

    void TwitterShareFinished(object result)
    {
        TwitterShareFailed(null);
        if (result != null)
        {
            ShareReward();
        }
    }

    const string ShareLink = "https://goo.gl/kaQRvp";

    static string ShareResult()
    {
        FinishScreen finish = FindObjectOfType<FinishScreen>();
        return finish.ChapterName.text + ": " + finish.MagicStar.text + ", " + finish.Time.text;
    }

    void ShareReward()
    {
        FinishScreen finish = FindObjectOfType<FinishScreen>();
        if (finish != null)
        {
            finish.StartCoroutine(finish.CountToEvlelorCoinsShare(5));
        }
    }

    public void ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            interstitial = null;
        }
    }
}
