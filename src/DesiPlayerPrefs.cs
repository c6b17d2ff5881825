using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GoogleMobileAds.Api;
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

    static void Save(ES2Data data, string file)
    {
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

    /// <summary>
    /// Uploads the saved profile to the cloud; for now it only waits a frame (the cloud upload comes
    /// with the home screen).
    /// </summary>
    public IEnumerator UploadCloudSaves()
    {
        yield return null;
    }

    /// <summary>
    /// Starts the cloud upload of the saved profile.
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

    public void ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            interstitial = null;
        }
    }
}
