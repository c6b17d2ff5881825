/*
 * Drives the end-of-level results panel. Start localizes the labels, shows each at zero and sets
 * the chapter name, then a chain of coroutines counts the statistics up one after another, each
 * starting the next when its loop ends. Ordinary levels read their numbers from es2data keys
 * prefixed with ReturningLevel and finish with time, skill points and coins. Levels whose name
 * contains MINI read fruit counts from PlayerPrefs and count a fruit total before the coins. The
 * last step plays the medal star animation and, on a high score, the ribbon; Home and Replay leave
 * the scene.
 */
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishScreen : MonoBehaviour
{
    public TextMeshProUGUI MagicStar;
    public TextMeshProUGUI Gems;
    public TextMeshProUGUI Fatality;
    public TextMeshProUGUI Monster;
    public TextMeshProUGUI Time;
    public TextMeshProUGUI SkillPoints;
    public TextMeshProUGUI EvlelorCoins;
    public TextMeshProUGUI ChapterName;
    public TextMeshProUGUI ADVCOMPLETED;
    public Animation StarSystem;
    private AudioSource AudioSource;
    /// <summary>
    /// Each counter loop adds speed to a timer once per frame until it passes duration, so a count
    /// runs at most 81 frames (0 to 4 in steps of 0.05) rather than 4 seconds, and a lower frame
    /// rate makes it slower.
    /// </summary>
    private float duration = 4f;
    private float speed = 0.05f;
    /// <summary>
    /// These hold the value each counter is showing; BAKICOINScountnum is shared by the fruit
    /// total, coin and share counts.
    /// </summary>
    private int scorecountnum;
    private int deathcountnum;
    private int monstercountnum;
    private int gemcountnum;
    private int BAKICOINScountnum;
    private int SKcountnum;
    public Animation Ribbon;
    /// <summary>
    /// The three star sounds have their clips cleared in Start whenever the SFX tag exists.
    /// </summary>
    public AudioSource Star1;
    public AudioSource Star2;
    public AudioSource Star3;
    void Start()
    {
        MagicStar.font = LanguageManager.Instance.FontInUse;
        Gems.font = LanguageManager.Instance.FontInUse;
        Fatality.font = LanguageManager.Instance.FontInUse;
        Monster.font = LanguageManager.Instance.FontInUse;
        Time.font = LanguageManager.Instance.FontInUse;
        SkillPoints.font = LanguageManager.Instance.FontInUse;
        EvlelorCoins.font = LanguageManager.Instance.FontInUse;
        ChapterName.font = LanguageManager.Instance.FontInUse;
        DesiPlayerPrefs.Instance.UploadData();
        AudioSource = GetComponent<AudioSource>();
        
        // The SFX tag being present means sound is off: here it blanks the star clips, and every
        // counter also skips its tick sound while the tag exists.
        if (DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            Star1.clip = null;
            Star2.clip = null;
            Star3.clip = null;
        }

        // Every label starts at zero, and the coroutines overwrite it as they count.
        EvlelorCoins.SetText(LanguageManager.Instance.LMan.getString("BAKICOINS") + ": 0");
        SkillPoints.SetText(LanguageManager.Instance.LMan.getString("SKPOINTS") + ": 0");

        // Levels whose name contains MINI relabel the five statistic rows as fruit names, and the
        // same test picks the data source in each counter.
        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            MagicStar.SetText(LanguageManager.Instance.LMan.getString("ORANGE") + "+" + LanguageManager.Instance.LMan.getString("APPLE") + ": 0");
        }
        else
        {
            // The star total is read here before CountToStar deletes the key.
            MagicStar.SetText(LanguageManager.Instance.LMan.getString("MAGICSTAR") + ": 0/" + PlayerPrefs.GetInt("TotalStarsInReturningLvl"));
        }

        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            Gems.SetText(LanguageManager.Instance.LMan.getString("MELONS") + ": 0");
        }
        else
        {
            Gems.SetText(LanguageManager.Instance.LMan.getString("GEMS") + ": 0");
        }

        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            Fatality.SetText(LanguageManager.Instance.LMan.getString("PERSIMMON") + ": 0");
        }
        else
        {
            Fatality.SetText(LanguageManager.Instance.LMan.getString("FATALITY") + ": 0");
        }

        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            Monster.SetText(LanguageManager.Instance.LMan.getString("BLACKBERRY") + ": 0");
        }
        else
        {
            Monster.SetText(LanguageManager.Instance.LMan.getString("MONSTER") + ": 0");
        }

        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            Time.SetText(LanguageManager.Instance.LMan.getString("TOTAL") + ": 0");
        }
        else
        {
            Time.SetText(LanguageManager.Instance.LMan.getString("TIME") + ": 0");
        }

        // Maps each story level to its chapter string, two chapters per number: L1 gives CHAP1,
        // L1a gives CHAP2, and L5a gives CHAP10. A name that matches none of these and lacks MINI
        // leaves ChapterName unchanged.
        if (DesiPlayerPrefs.Instance.ReturningLevel == "L1")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP1"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L1a")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP2"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L2")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP3"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L2a")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP4"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L3")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP5"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L3a")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP6"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L4")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP7"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L4a")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP8"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L5")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP9"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L5a")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP10"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L6")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP11"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L6a")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP12"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L7")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP13"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L7a")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP14"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L8")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP15"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L8a")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP16"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L9")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP17"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel == "L9a")
        {
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("CHAP18"));
        }
        else if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            // The key is "L" plus the text between the first 'L' and any next one, so a name such
            // as MINIL2 gives L2; the name must contain an 'L' or the index fails.
            ChapterName.SetText(LanguageManager.Instance.LMan.getString("L" + DesiPlayerPrefs.Instance.ReturningLevel.Split('L')[1]));
            ADVCOMPLETED.SetText(LanguageManager.Instance.LMan.getString("QUESTDETAILS"));
        }
        // Starts the counting chain, and each coroutine starts the next one after its loop.
        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            StartCoroutine(CountToStar(PlayerPrefs.GetInt("ORANGE") + PlayerPrefs.GetInt("APPLE")));
        }
        else
        {
            StartCoroutine(CountToStar(DesiPlayerPrefs.Instance.es2data.Load<int>(DesiPlayerPrefs.Instance.ReturningLevel + "StarsCaught")));
        }
    }
    IEnumerator CountToStar(int target)
    {
        int start = 0;
        // The count aims 50 past the target so the lerp passes it and breaks, writing the exact
        // target. Example: target 10 lerps toward 60 in steps of 0.75, shows 0, 0, 1, 2 and so on
        // up to 10, and on the 16th frame reaches 11, breaks and writes 10. A target of 0 breaks
        // on the third frame.
        int targetlong = target + 50;
        int totalstars = PlayerPrefs.GetInt("TotalStarsInReturningLvl");
        // The total is consumed here, so a later visit reads 0 unless the key is set again.
        PlayerPrefs.DeleteKey("TotalStarsInReturningLvl");
        string LMANtxt = LanguageManager.Instance.LMan.getString("MAGICSTAR") + ": ";
        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            LMANtxt = LanguageManager.Instance.LMan.getString("ORANGE") + "+" + LanguageManager.Instance.LMan.getString("APPLE") + ": ";
        }
        for (var timer = 0f; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
            scorecountnum = (int)Mathf.Lerp(start, targetlong, progress);
            if (scorecountnum <= target)
            {
                MagicStar.SetText($"{LMANtxt}{scorecountnum}{'/'}{totalstars}");
            }
            else
            {
                MagicStar.SetText($"{LMANtxt}{target}{'/'}{totalstars}");
                break;
            }
            // A tick sound plays once per counted frame unless the SFX tag exists.
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) { AudioSource.PlayOneShot(AudioSource.clip, 0.35F); }
            yield return null;
        }
        // Mini levels count WATERMELON plus GAIAMELON, and other levels load the level's
        // GemCollect key.
        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            StartCoroutine(CountToGem(PlayerPrefs.GetInt("WATERMELON") + PlayerPrefs.GetInt("GAIAMELON")));
        }
        else
        {
            StartCoroutine(CountToGem(DesiPlayerPrefs.Instance.es2data.Load<int>(DesiPlayerPrefs.Instance.ReturningLevel + "GemCollect")));
        }
    }
    IEnumerator CountToGem(int target)
    {
        int start = 0;
        int targetlong = target + 50;
        string LMANtxt = LanguageManager.Instance.LMan.getString("GEMS") + ": ";
        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            LMANtxt = LanguageManager.Instance.LMan.getString("MELONS") + ": ";
        }
        for (var timer = 0f; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
            gemcountnum = (int)Mathf.Lerp(start, targetlong, progress);
            if (gemcountnum <= target)
            {
                Gems.SetText($"{LMANtxt}{gemcountnum}");
            }
            else
            {
                Gems.SetText($"{LMANtxt}{target}");
                break;
            }
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) { AudioSource.PlayOneShot(AudioSource.clip, 0.35F); }
            yield return null;
        }
        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            StartCoroutine(CountToDeath(PlayerPrefs.GetInt("PERSIMMON")));
        }
        else
        {
            StartCoroutine(CountToDeath(DesiPlayerPrefs.Instance.es2data.Load<int>(DesiPlayerPrefs.Instance.ReturningLevel + "Fatalities")));
        }
    }
    IEnumerator CountToDeath(int target)
    {
        int start = 0;
        int targetlong = target + 50;
        string LMANtxt = LanguageManager.Instance.LMan.getString("FATALITY") + ": ";
        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            LMANtxt = LanguageManager.Instance.LMan.getString("PERSIMMON") + ": ";
        }
        for (var timer = 0f; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
           deathcountnum = (int)Mathf.Lerp(start, targetlong, progress);
            if (deathcountnum <= target)
            {
                Fatality.SetText($"{LMANtxt}{deathcountnum}");
            }
            else
            {
                Fatality.SetText($"{LMANtxt}{target}");
                break;
            }
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) { AudioSource.PlayOneShot(AudioSource.clip, 0.35F); }
            yield return null;
        }
        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            StartCoroutine(CountToMonster(PlayerPrefs.GetInt("BLACKBERRY")));
        }
        else
        {
            StartCoroutine(CountToMonster(DesiPlayerPrefs.Instance.es2data.Load<int>(DesiPlayerPrefs.Instance.ReturningLevel + "MonsterKills")));
        }
    }
    IEnumerator CountToMonster(int target)
    {
        int start = 0;
        int targetlong = target + 50;
        string LMANtxt = LanguageManager.Instance.LMan.getString("MONSTER") + ": ";
        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            LMANtxt = LanguageManager.Instance.LMan.getString("BLACKBERRY") + ": ";
        }
        for (var timer = 0f; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
            monstercountnum = (int)Mathf.Lerp(start, targetlong, progress);
            if (monstercountnum <= target)
            {
                Monster.SetText($"{LMANtxt}{monstercountnum}");
            }
            else
            {
                Monster.SetText($"{LMANtxt}{target}");
                break;
            }
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) { AudioSource.PlayOneShot(AudioSource.clip, 0.35F); }
            yield return null;
        }
        // Mini levels branch to the fruit total, log it to Firebase and then clear all seven fruit
        // keys. The values were already passed into the coroutine, so deleting them does not
        // change the count. This path skips the time and skill-point steps.
        if (DesiPlayerPrefs.Instance.ReturningLevel.Contains("MINI"))
        {
            StartCoroutine(CountToTotalFruits(PlayerPrefs.GetInt("TOTALFRUITS")));
            FirebaseAnalytics.LogEvent(DesiPlayerPrefs.Instance.ReturningLevel + "TotalFruits", DesiPlayerPrefs.Instance.ReturningLevel + "TotalFruits", PlayerPrefs.GetInt("TOTALFRUITS"));
            PlayerPrefs.DeleteKey("ORANGE");
            PlayerPrefs.DeleteKey("PERSIMMON");
            PlayerPrefs.DeleteKey("BLACKBERRY");
            PlayerPrefs.DeleteKey("APPLE");
            PlayerPrefs.DeleteKey("WATERMELON");
            PlayerPrefs.DeleteKey("GAIAMELON");
            PlayerPrefs.DeleteKey("TOTALFRUITS");
        }
        else
        {
            // Completion time is stored in whole seconds; for example, 125 is split into 2 minutes
            // and 5 seconds.
            int timetocompleteinsec = DesiPlayerPrefs.Instance.es2data.Load<int>(DesiPlayerPrefs.Instance.ReturningLevel + "TimTCmp");
            CountToTime(timetocompleteinsec / 60, timetocompleteinsec % 60);
        }
    }
    /// <summary>
    /// Counts the fruit total into the Time row, which mini levels relabel as the total, and then
    /// moves on to coins.
    /// </summary>
    IEnumerator CountToTotalFruits(int target)
    {
        int start = 0;
        int targetlong = target + 50;
        string LMANtxt = LanguageManager.Instance.LMan.getString("TOTAL") + ": ";
        for (var timer = 0f; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
           BAKICOINScountnum = (int)Mathf.Lerp(start, targetlong, progress);
            if (BAKICOINScountnum <= target)
            {
                Time.SetText($"{LMANtxt}{BAKICOINScountnum}");
            }
            else
            {
                Time.SetText($"{LMANtxt}{target}");
                break;
            }
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) { AudioSource.PlayOneShot(AudioSource.clip, 0.35F); }
            yield return null;
        }
        StartCoroutine(CountToEvlelorCoins(PlayerPrefs.GetInt("EvlelorCoinsGained")));
    }
    /// <summary>
    /// Not a coroutine: it shows the time at once, plays a single tick, then starts the skill-point
    /// count.
    /// </summary>
    void CountToTime(int targetmin, int targetsec)
    {
        // The time is logged without zero padding, so 2 minutes 5 seconds is sent as 2:5.
        FirebaseAnalytics.LogEvent(DesiPlayerPrefs.Instance.ReturningLevel + "Time", DesiPlayerPrefs.Instance.ReturningLevel + "Time", targetmin + ":" + targetsec);
        string LMANtxt = LanguageManager.Instance.LMan.getString("TIME") + ": ";
        // A stored time of zero is displayed as 10 sec.
        if (targetmin == 0 && targetsec == 0)
        {
            targetsec = 3;
            Time.SetText($"{LMANtxt}10 sec");
        }
        else if (targetmin == 0)
        {
            Time.SetText($"{LMANtxt}{targetsec} sec");
        }
        else if (targetmin > 60)
        {
            Time.SetText($"{LMANtxt}{targetmin / 60} hour {targetmin % 60} min {targetsec} sec");
        }
        else
        {
            Time.SetText($"{LMANtxt}{targetmin} min {targetsec} sec");
        }
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) { AudioSource.PlayOneShot(AudioSource.clip, 0.35F); }
        StartCoroutine(CountToSK(PlayerPrefs.GetInt("SKATEND")));
    }
    IEnumerator CountToSK(int target)
    {
        // SKATEND is cleared once its value has been passed in by CountToTime.
        PlayerPrefs.DeleteKey("SKATEND");
        int start = 0;
        int targetlong = target + 50;
        string LMANtxt = LanguageManager.Instance.LMan.getString("SKPOINTS") + ": +";
        for (var timer = 0f; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
          SKcountnum = (int)Mathf.Lerp(start, targetlong, progress);
            if (SKcountnum <= target)
            {
                SkillPoints.SetText($"{LMANtxt}{SKcountnum}");
            }
            else
            {
                SkillPoints.SetText($"{LMANtxt}{target}");
                break;
            }
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) { AudioSource.PlayOneShot(AudioSource.clip, 0.35F); }
            yield return null;
        }
        StartCoroutine(CountToEvlelorCoins(PlayerPrefs.GetInt("EvlelorCoinsGained")));
    }
    /// <summary>
    /// This is the final counter of both paths; it reads EvlelorCoinsGained without deleting it.
    /// </summary>
    IEnumerator CountToEvlelorCoins(int target)
    {
        int start = 0;
        int targetlong = target + 50;
        // The label ends with "+", and CountToEvlelorCoinsShare reads the number after that '+' back
        // out of the text.
        string LMANtxt = LanguageManager.Instance.LMan.getString("BAKICOINS") + ": +";
        for (var timer = 0f; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
         BAKICOINScountnum = (int)Mathf.Lerp(start, targetlong, progress);
            if (BAKICOINScountnum <= target)
            {
                EvlelorCoins.SetText($"{LMANtxt}{BAKICOINScountnum}");
            }
            else
            {
                EvlelorCoins.SetText($"{LMANtxt}{target}");
                break;
            }
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) { AudioSource.PlayOneShot(AudioSource.clip, 0.35F); }
            yield return null;
        }
        // Plays the animation named by the level's MEDAL number followed by STAR, so a medal value
        // of 3 plays 3STAR, only after the coins finish counting.
        StarSystem.Play(DesiPlayerPrefs.Instance.es2data.Load<int>(DesiPlayerPrefs.Instance.ReturningLevel + "MEDAL") + "STAR");
        // HIGHSCORE acts as a one-time flag that is consumed here to show the ribbon.
        if (PlayerPrefs.HasKey("HIGHSCORE"))
        {
            PlayerPrefs.DeleteKey("HIGHSCORE");
            Ribbon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the fade toward Home and, alongside it, the delayed load of SeasonSelect.
    /// </summary>
    public void Home()
    {
        Fading.Instance.BeginFadeIn("Home");
        StartCoroutine(HomeLevelDelay());
    }
    IEnumerator HomeLevelDelay()
    {
        // Profiles without the PREMIUM tag get an interstitial before the 0.6 second wait, then
        // unused assets and garbage are released before the scene loads.
        if (!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) { DesiPlayerPrefs.Instance.ShowInterstitial(); }
        yield return new WaitForSeconds(0.6f);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        SceneManager.LoadScene("SeasonSelect");
    }
    public void Replay()
    {
        // Unlike Home, the interstitial is requested before the fade starts, and the fade gets an
        // empty scene name.
        if (!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM")) { DesiPlayerPrefs.Instance.ShowInterstitial(); }
        Fading.Instance.BeginFadeIn(string.Empty);
        StartCoroutine(ReplayLevelDelay());
    }
    IEnumerator ReplayLevelDelay()
    {
        yield return new WaitForSeconds(0.6f);
        // The level's saved state is reset after the fade delay, with a further 0.1 s wait before
        // loading.
        DesiPlayerPrefs.Instance.ResetLevel(DesiPlayerPrefs.Instance.ReturningLevel);
        yield return new WaitForSeconds(0.1f);
        // The level to restart is stored on Fading, and then the EMPTY scene is loaded instead of
        // the level itself.
        Fading.Instance.SceneName = DesiPlayerPrefs.Instance.ReturningLevel;
        SceneManager.LoadScene("EMPTY");
    }
    public IEnumerator CountToEvlelorCoinsShare(int gain)
    {
        // The coroutine adds gain on top of the number already shown by parsing the text after
        // '+', so the label must be in the form CountToEvlelorCoins writes. The zero label from
        // Start has no '+' and would fail the index.
        int start = DesiPlayerPrefs.Instance.IntParseFast(EvlelorCoins.text.Split('+')[1]);
        int targetlong = start + gain + 50;
        // The profile balance is raised and saved before the animation starts, so the stored coins
        // do not depend on the count finishing.
        DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"] = (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]) + gain).ToString();
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        string LMANtxt = LanguageManager.Instance.LMan.getString("BAKICOINS") + ": +";
        for (var timer = 0f; timer <= duration; timer += speed)
        {
            float progress = timer / duration;
            BAKICOINScountnum = (int)Mathf.Lerp(start, targetlong, progress);
            // Example: with 120 shown and gain 30, it lerps from 120 toward 200 and stops once
            // past 150, writing 150.
            if (BAKICOINScountnum <= start+gain)
            {
                EvlelorCoins.SetText($"{LMANtxt}{BAKICOINScountnum}");
            }
            else
            {
                EvlelorCoins.SetText($"{LMANtxt}{start+gain}");
                break;
            }
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) { AudioSource.PlayOneShot(AudioSource.clip, 0.35F); }
            yield return null;
        }
    }
    /// <summary>
    /// Both share buttons hand the work to DesiPlayerPrefs.
    /// </summary>
    public void FacebookShare()
    {
        DesiPlayerPrefs.Instance.FacebookShare();
    }
    public void TwitterShare()
    {
        DesiPlayerPrefs.Instance.TwitterShare();
    }
}
